/*
 * Configures how four entity types are stored by Entity Framework 6. Each private method takes a
 * DbModelBuilder, points one entity at its table, and renames that entity's properties to the
 * table's x-prefixed columns. It then returns the same builder instance, so the calls can be
 * chained. The methods share no state besides the builder passed in, and each touches a different
 * entity, so they can be applied in any order. Properties not named here keep whatever column name
 * EF convention or other configuration gives them.
 */
using System;
using Microsoft.AspNet.Identity.EntityFramework;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration;

using System.Security.Claims;
using Microsoft.AspNet.Identity;
using FENNOLIN.Entity.Identity;
using System.Security;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Fax;

namespace FENNOLIN.Migration
{
    public partial class WelsaRixDbContext : IdentityDbContext<UserIdentity, Role, string, UserLogin, UserRole, UserClaim>
    {
        /// <summary>
        /// Maps EmailMap onto its table and columns, renaming every listed property and excluding
        /// AnonymousUser from the model. It returns the builder it was given, so a caller can feed
        /// the result straight into the next mapping method.
        /// </summary>
        private DbModelBuilder SeedEmailMap(DbModelBuilder modelBuilder)
        {
            try
            {
                // ToTable must name the table as it exists in the database. Without it, EF would
                // derive the table name from the entity or the DbSet, and queries would target a
                // table that does not match.
                modelBuilder.Entity<EmailMap>().ToTable("fxtb_Domains_Email_Maps");
                modelBuilder.Entity<EmailMap>().Property(x => x.AnonymousUserID).HasColumnName("xAnonymousUserID");
                modelBuilder.Entity<EmailMap>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<EmailMap>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<EmailMap>().Property(x => x.ExtDomain).HasColumnName("xExtDomain");
                // The column stem differs from the property name ("Srch" rather than "Search").
                // Renaming either side requires updating this string to keep reads and writes on
                // the same column.
                modelBuilder.Entity<EmailMap>().Property(x => x.ExtDomainSearch).HasColumnName("xExtDomainSrch");
                modelBuilder.Entity<EmailMap>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<EmailMap>().Property(x => x.IsAllowAnonymousUser).HasColumnName("xIsAllowAnonymousUser");
                modelBuilder.Entity<EmailMap>().Property(x => x.IsAllowSubDomainSearch).HasColumnName("xIsAllowSubDomainSrch");
                modelBuilder.Entity<EmailMap>().Property(x => x.MapID).HasColumnName("xMapID");
                // AnonymousUser is removed from the model, so EF creates no column or relationship
                // for it and never loads or saves it. The link to the anonymous user is stored
                // only through the AnonymousUserID scalar mapped above. Anything that needs the
                // AnonymousUser object must fill it in outside EF.
                modelBuilder.Entity<EmailMap>().Ignore(x => x.AnonymousUser);
                return modelBuilder;
            }
            catch(Exception)
            {
                // A bare throw rethrows the caught exception with its original stack trace. The
                // try/catch therefore changes nothing about which error the caller sees or where
                // it appears to come from.
                throw;
            }
        }
        /// <summary>
        /// Maps ExtProfile to its table. Every property listed is given an explicit column, because
        /// most names differ from the property names by an x prefix, an "ExtAuth" stem or an
        /// abbreviation.
        /// </summary>
        private DbModelBuilder SeedExtProfile(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<ExtProfile>().ToTable("fxtb_Domains_ExtAuth_Profiles");
                modelBuilder.Entity<ExtProfile>().Property(x => x.AutoSyncLastDate).HasColumnName("xAutoSyncLastDate");
                modelBuilder.Entity<ExtProfile>().Property(x => x.AutoSyncNextDate).HasColumnName("xAutoSyncNextDate");
                modelBuilder.Entity<ExtProfile>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<ExtProfile>().Property(x => x.CustomAttribute).HasColumnName("xCustomAttr");
                modelBuilder.Entity<ExtProfile>().Property(x => x.DefaultPreferAddrTypeID).HasColumnName("xDefaultPreferAddrTypeID");
                modelBuilder.Entity<ExtProfile>().Property(x => x.DefaultUserPassword).HasColumnName("xDefaultUserPwd");
                modelBuilder.Entity<ExtProfile>().Property(x => x.DeleteDomainHandle).HasColumnName("xDelDomainHandle");
                modelBuilder.Entity<ExtProfile>().Property(x => x.DeleteUserHandle).HasColumnName("xDelUserHandle");
                modelBuilder.Entity<ExtProfile>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<ExtProfile>().Property(x => x.ExchangeServer).HasColumnName("xExchangeServer");
                modelBuilder.Entity<ExtProfile>().Property(x => x.ExchangeVersion).HasColumnName("xExchangeVersion");
                modelBuilder.Entity<ExtProfile>().Property(x => x.ExistUserInboundRouteHandle).HasColumnName("xExistUserIBRHandle");
                // Several properties take columns whose names carry an "ExtAuth" stem that the
                // property names lack, for example Domain to xExtAuthDomain and Password to
                // xExtAuthPwd. The mapping is by the string only, so a typo here silently targets
                // a nonexistent column and fails at query time, not at compile time.
                modelBuilder.Entity<ExtProfile>().Property(x => x.Domain).HasColumnName("xExtAuthDomain");
                modelBuilder.Entity<ExtProfile>().Property(x => x.Filter).HasColumnName("xExtAuthFilter");
                modelBuilder.Entity<ExtProfile>().Property(x => x.OrganizationUnit).HasColumnName("xExtAuthOrgUnit");
                modelBuilder.Entity<ExtProfile>().Property(x => x.Provider).HasColumnName("xExtAuthProvider");
                modelBuilder.Entity<ExtProfile>().Property(x => x.Password).HasColumnName("xExtAuthPwd");
                modelBuilder.Entity<ExtProfile>().Property(x => x.SecurityGroup).HasColumnName("xExtAuthSecGroup");
                modelBuilder.Entity<ExtProfile>().Property(x => x.Server).HasColumnName("xExtAuthServer");
                modelBuilder.Entity<ExtProfile>().Property(x => x.AuthType).HasColumnName("xExtAuthType");
                modelBuilder.Entity<ExtProfile>().Property(x => x.UserName).HasColumnName("xExtAuthUserName");
                // The column spelling ("xFbaEnable") differs in case and suffix from the property
                // (FBAEnabled). The string must match the database column exactly as written.
                modelBuilder.Entity<ExtProfile>().Property(x => x.FBAEnabled).HasColumnName("xFbaEnable");
                modelBuilder.Entity<ExtProfile>().Property(x => x.IntervalType).HasColumnName("xIntervalType");
                modelBuilder.Entity<ExtProfile>().Property(x => x.IntervalValue).HasColumnName("xIntervalValue");
                modelBuilder.Entity<ExtProfile>().Property(x => x.IsAutoSyncActive).HasColumnName("xIsAutoSyncActive");
                modelBuilder.Entity<ExtProfile>().Property(x => x.IsExtAuthOn).HasColumnName("xIsExtAuthOn");
                modelBuilder.Entity<ExtProfile>().Property(x => x.IsIncludeSubDomain).HasColumnName("xIsIncludeSubDomain");
                modelBuilder.Entity<ExtProfile>().Property(x => x.MaxLength).HasColumnName("xMaxLength");
                modelBuilder.Entity<ExtProfile>().Property(x => x.NewUserInboundRouteHandle).HasColumnName("xNewUserIBRHandle");
                modelBuilder.Entity<ExtProfile>().Property(x => x.PrefixAppend).HasColumnName("xPrefixAppend");
                modelBuilder.Entity<ExtProfile>().Property(x => x.Priority).HasColumnName("xPriority");
                modelBuilder.Entity<ExtProfile>().Property(x => x.SyncMode).HasColumnName("xSyncMode");
                modelBuilder.Entity<ExtProfile>().Property(x => x.SyncType).HasColumnName("xSyncType");
                modelBuilder.Entity<ExtProfile>().Property(x => x.UserNameFormat).HasColumnName("xUserNameFormat");
                return modelBuilder;
            }
            catch (Exception)
            {
                // As in the other methods, this rethrow passes any mapping exception up unchanged.
                throw;
            }
        }
        /// <summary>
        /// Maps FaxAgent to its table. Like the other methods, it only renames columns and sets the
        /// table; keys, types and relationships are left to convention or to configuration
        /// elsewhere.
        /// </summary>
        private DbModelBuilder SeedFaxAgent(DbModelBuilder modelBuilder)
        {
            try
            {
                // Pins FaxAgent to its table name; without this, EF would choose a name by
                // convention.
                modelBuilder.Entity<FaxAgent>().ToTable("fxtb_Agents");
                modelBuilder.Entity<FaxAgent>().Property(x => x.ActiveChannels).HasColumnName("xActiveChannels");
                modelBuilder.Entity<FaxAgent>().Property(x => x.AgentID).HasColumnName("xAgentID");
                modelBuilder.Entity<FaxAgent>().Property(x => x.AreaCode).HasColumnName("xAreaCode");
                modelBuilder.Entity<FaxAgent>().Property(x => x.AutoScan).HasColumnName("xAutoScan");
                modelBuilder.Entity<FaxAgent>().Property(x => x.ConfigurationPath).HasColumnName("xConfigurationPath");
                modelBuilder.Entity<FaxAgent>().Property(x => x.CountryCode).HasColumnName("xCountryCode");
                modelBuilder.Entity<FaxAgent>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<FaxAgent>().Property(x => x.EFDR).HasColumnName("xEFDR");
                modelBuilder.Entity<FaxAgent>().Property(x => x.FaxDriverType).HasColumnName("xFaxDriverType");
                modelBuilder.Entity<FaxAgent>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<FaxAgent>().Property(x => x.IsFaxPoolingOn).HasColumnName("xIsFaxPoolingOn");
                modelBuilder.Entity<FaxAgent>().Property(x => x.LastUpdateDate).HasColumnName("xLastUpdateDate");
                modelBuilder.Entity<FaxAgent>().Property(x => x.MaxBarCodeAllow).HasColumnName("xMaxBarCodeAllow");
                modelBuilder.Entity<FaxAgent>().Property(x => x.NumPorts).HasColumnName("xNumPorts");
                // PLK and EFDR are kept as they stand. Their columns are the same names with the x
                // prefix.
                modelBuilder.Entity<FaxAgent>().Property(x => x.PLK).HasColumnName("xPLK");
                modelBuilder.Entity<FaxAgent>().Property(x => x.ServerIP).HasColumnName("xServerIP");
                modelBuilder.Entity<FaxAgent>().Property(x => x.ServerLabel).HasColumnName("xServerLabel");
                modelBuilder.Entity<FaxAgent>().Property(x => x.ServerName).HasColumnName("xServerName");
                modelBuilder.Entity<FaxAgent>().Property(x => x.ServerPort).HasColumnName("xServerPort");
                modelBuilder.Entity<FaxAgent>().Property(x => x.ServicePath).HasColumnName("xServicePath");
                modelBuilder.Entity<FaxAgent>().Property(x => x.Utilization).HasColumnName("xUtilization");
                return modelBuilder;
            }
            catch (Exception)
            {
                // Rethrows the original exception without wrapping it.
                throw;
            }
        }
        /// <summary>
        /// Maps FaxAgentGroup, whose rows pair an AgentID with a PartnerAgentID. Both are mapped
        /// here only as plain scalar columns; no relationship or foreign key to FaxAgent is
        /// declared by this method.
        /// </summary>
        private DbModelBuilder SeedFaxAgentGroup(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<FaxAgentGroup>().ToTable("fxtb_Agents_Groups");
                modelBuilder.Entity<FaxAgentGroup>().Property(x => x.AgentID).HasColumnName("xAgentID");
                modelBuilder.Entity<FaxAgentGroup>().Property(x => x.IsActive).HasColumnName("xIsActive");
                // PartnerAgentID sits in its own column next to AgentID. Because no association is
                // configured here, EF does not check that either value refers to an existing
                // agent.
                modelBuilder.Entity<FaxAgentGroup>().Property(x => x.PartnerAgentID).HasColumnName("xPartnerAgentID");
                modelBuilder.Entity<FaxAgentGroup>().Property(x => x.UniqRecID).HasColumnName("xUniqRecID");
                return modelBuilder;
            }
            catch (Exception)
            {
                // Same unchanged rethrow as the other mapping methods.
                throw;
            }
        }
    }
}
