/*
 * Maps five entity classes onto existing database tables through Entity Framework's fluent API.
 * Each private method configures one entity's table name and the column name of each property it
 * lists. Every method receives a DbModelBuilder, changes it in place and hands back the same
 * instance, so the calls can be chained or applied in any order against one builder. The column
 * names are literal strings, so renaming a column in the database needs a matching edit here. The
 * configuration only counts if these methods run while the model is still being built, before the
 * context first uses it.
 */
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.Log;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using Microsoft.AspNet.Identity.EntityFramework;
using System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace FENNOLIN.Migration
{
    public partial class WelsaRixDbContext : IdentityDbContext<UserIdentity, Role, string, UserLogin, UserRole, UserClaim>
    {
        /// <summary>
        /// Each Entity&lt;FaxChannel&gt;() call returns the configuration EF keeps for that type,
        /// so the repeated calls below all add to one configuration rather than replacing earlier
        /// ones. No key is declared here, unlike in SeedLicense, so the key for FaxChannel is left
        /// to EF's conventions or to attributes on the entity.
        /// </summary>
        private DbModelBuilder SeedFaxChannel(DbModelBuilder modelBuilder)
        {
            // The bare throw in the catch keeps the original stack trace. Any exception from the
            // fluent calls, such as one raised for an unusable property expression, reaches the
            // caller unchanged, and no builder is returned.
            try
            {
                //fxtb_Agents_Channels table
                modelBuilder.Entity<FaxChannel>().ToTable("fxtb_Agents_Channels");
                // AgentID and ChannelGrpID also appear on FaxChannelGroup with the same column
                // names, but this method configures no relationship between the two entities.
                modelBuilder.Entity<FaxChannel>().Property(x => x.AgentID).HasColumnName("xAgentID");
                modelBuilder.Entity<FaxChannel>().Property(x => x.AnswerRings).HasColumnName("xAnswerRings");
                modelBuilder.Entity<FaxChannel>().Property(x => x.ChannelGrpID).HasColumnName("xChannelGrpID");
                modelBuilder.Entity<FaxChannel>().Property(x => x.ChannelID).HasColumnName("xChannelID");
                modelBuilder.Entity<FaxChannel>().Property(x => x.ChannelLic).HasColumnName("xChannelLic");
                modelBuilder.Entity<FaxChannel>().Property(x => x.ConnectSpeed).HasColumnName("xConnectSpeed");
                modelBuilder.Entity<FaxChannel>().Property(x => x.ConnectTime).HasColumnName("xConnectTime");
                modelBuilder.Entity<FaxChannel>().Property(x => x.CurrentPage).HasColumnName("xCurrentPage");
                modelBuilder.Entity<FaxChannel>().Property(x => x.CustomDialPrefix).HasColumnName("xCustomDialPrefix");
                modelBuilder.Entity<FaxChannel>().Property(x => x.CustomDialSuffix).HasColumnName("xCustomDialSuffix");
                modelBuilder.Entity<FaxChannel>().Property(x => x.DialTimeOut).HasColumnName("xDialTimeOut");
                modelBuilder.Entity<FaxChannel>().Property(x => x.DIDDigit).HasColumnName("xDIDDigit");
                modelBuilder.Entity<FaxChannel>().Property(x => x.DomsDialPrefix).HasColumnName("xDomsDialPrefix");
                modelBuilder.Entity<FaxChannel>().Property(x => x.DomsDialSuffix).HasColumnName("xDomsDialSuffix");
                modelBuilder.Entity<FaxChannel>().Property(x => x.DTMFDigit).HasColumnName("xDTMFDigit");
                modelBuilder.Entity<FaxChannel>().Property(x => x.DTMFTimeOut).HasColumnName("xDTMFTimeOut");
                // Enabled, IsActive, SendEnabled and ReceiveEnabled each map to a separate column;
                // nothing in the mapping ties their values together.
                modelBuilder.Entity<FaxChannel>().Property(x => x.Enabled).HasColumnName("xEnabled");
                modelBuilder.Entity<FaxChannel>().Property(x => x.GreetingType).HasColumnName("xGreetingType");
                modelBuilder.Entity<FaxChannel>().Property(x => x.GreetingWavFile).HasColumnName("xGreetingWavFile");
                modelBuilder.Entity<FaxChannel>().Property(x => x.HeaderCustomStr).HasColumnName("xHeaderCustomStr");
                modelBuilder.Entity<FaxChannel>().Property(x => x.HeaderStyle).HasColumnName("xHeaderStyle");
                modelBuilder.Entity<FaxChannel>().Property(x => x.IbLastUsedDate).HasColumnName("xIbLastUsedDate");
                modelBuilder.Entity<FaxChannel>().Property(x => x.IntlDialPrefix).HasColumnName("xIntlDialPrefix");
                modelBuilder.Entity<FaxChannel>().Property(x => x.IntlDialSuffix).HasColumnName("xIntlDialSuffix");
                modelBuilder.Entity<FaxChannel>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<FaxChannel>().Property(x => x.LocalCSID).HasColumnName("xLocalCSID");
                modelBuilder.Entity<FaxChannel>().Property(x => x.ModuleNo).HasColumnName("xModuleNo");
                modelBuilder.Entity<FaxChannel>().Property(x => x.ObLastUsedDate).HasColumnName("xObLastUsedDate");
                modelBuilder.Entity<FaxChannel>().Property(x => x.PortNo).HasColumnName("xPortNo");
                modelBuilder.Entity<FaxChannel>().Property(x => x.PortStatus).HasColumnName("xPortStatus");
                modelBuilder.Entity<FaxChannel>().Property(x => x.RawDialPrefix).HasColumnName("xRawDialPrefix");
                modelBuilder.Entity<FaxChannel>().Property(x => x.RawDialSuffix).HasColumnName("xRawDialSuffix");
                modelBuilder.Entity<FaxChannel>().Property(x => x.ReceiveEnabled).HasColumnName("xReceiveEnabled");
                modelBuilder.Entity<FaxChannel>().Property(x => x.Remarks).HasColumnName("xRemarks");
                modelBuilder.Entity<FaxChannel>().Property(x => x.RemoteCSID).HasColumnName("xRemoteCSID");
                modelBuilder.Entity<FaxChannel>().Property(x => x.SendEnabled).HasColumnName("xSendEnabled");
                modelBuilder.Entity<FaxChannel>().Property(x => x.ToneDetectDigits).HasColumnName("xToneDetectDigits");
                modelBuilder.Entity<FaxChannel>().Property(x => x.ToneDetectEnabled).HasColumnName("xToneDetectEnabled");
                modelBuilder.Entity<FaxChannel>().Property(x => x.ToneWaitTimeOut).HasColumnName("xToneWaitTimeOut");

                // The returned instance is the same one passed in, so the caller can reassign it
                // or feed it straight into the next mapping method.
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Only four properties are mapped here. Any other property on FaxChannelGroup keeps its
        /// own name as its column name under EF's default convention.
        /// </summary>
        private DbModelBuilder SeedFaxChannelGroup(DbModelBuilder modelBuilder)
        {
            try
            {
                //fxtb_Agents_Channels_Groups table
                modelBuilder.Entity<FaxChannelGroup>().ToTable("fxtb_Agents_Channels_Groups");
                modelBuilder.Entity<FaxChannelGroup>().Property(x => x.AgentID).HasColumnName("xAgentID");
                modelBuilder.Entity<FaxChannelGroup>().Property(x => x.ChannelGrpDesc).HasColumnName("xChannelGrpDesc");
                modelBuilder.Entity<FaxChannelGroup>().Property(x => x.ChannelGrpID).HasColumnName("xChannelGrpID");
                modelBuilder.Entity<FaxChannelGroup>().Property(x => x.ChannelGrpName).HasColumnName("xChannelGrpName");
                

                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        
        /// <summary>
        /// Like the other methods, this one sets only the table and column names and leaves keys
        /// and relationships to conventions.
        /// </summary>
        private DbModelBuilder SeedFolder(DbModelBuilder modelBuilder)
        {
            try
            {
                //fxtb_PersonalFolder table
                modelBuilder.Entity<Folder>().ToTable("fxtb_PersonalFolder");
                // CrDate maps to xFolderCrDate, not xCrDate as it does on IBRoute, so the same
                // property name leads to a different column per entity.
                modelBuilder.Entity<Folder>().Property(x => x.CrDate).HasColumnName("xFolderCrDate");
                modelBuilder.Entity<Folder>().Property(x => x.FolderID).HasColumnName("xFolderID");
                modelBuilder.Entity<Folder>().Property(x => x.FolderName).HasColumnName("xFolderName");
                modelBuilder.Entity<Folder>().Property(x => x.IsEditable).HasColumnName("xIsEditable");
                modelBuilder.Entity<Folder>().Property(x => x.ParentFolderID).HasColumnName("xParentFolderID");
                modelBuilder.Entity<Folder>().Property(x => x.UserID).HasColumnName("xUserID");
                
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        /// <summary>
        /// For IBRoute, most columns are the property name with an x prefix, but one mapping below
        /// breaks that pattern.
        /// </summary>
        private DbModelBuilder SeedIBRoute(DbModelBuilder modelBuilder)
        {
            try
            {
                //fxtb_Route_IB_Rules table
                modelBuilder.Entity<IBRoute>().ToTable("fxtb_Route_IB_Rules");
                modelBuilder.Entity<IBRoute>().Property(x => x.AllowLoopBack).HasColumnName("xAllowLoopBack");
                modelBuilder.Entity<IBRoute>().Property(x => x.CrDate).HasColumnName("xCrDate");
                // The column is xDestExpr without the ID suffix the property carries, so the
                // column name cannot be derived from the property name by adding the prefix.
                modelBuilder.Entity<IBRoute>().Property(x => x.DestExprID).HasColumnName("xDestExpr");
                modelBuilder.Entity<IBRoute>().Property(x => x.DestTypeID).HasColumnName("xDestTypeID");
                modelBuilder.Entity<IBRoute>().Property(x => x.IBRouteID).HasColumnName("xIBRouteID");
                modelBuilder.Entity<IBRoute>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<IBRoute>().Property(x => x.IsRestrict).HasColumnName("xIsRestrict");
                modelBuilder.Entity<IBRoute>().Property(x => x.Priority).HasColumnName("xPriority");
                modelBuilder.Entity<IBRoute>().Property(x => x.RouteByString).HasColumnName("xRouteByString");
                modelBuilder.Entity<IBRoute>().Property(x => x.SyncObjectID).HasColumnName("xSyncObjectID");
                modelBuilder.Entity<IBRoute>().Property(x => x.ValidBeginTime).HasColumnName("xValidBeginTime");
                modelBuilder.Entity<IBRoute>().Property(x => x.ValidDay).HasColumnName("xValidDay");
                modelBuilder.Entity<IBRoute>().Property(x => x.ValidEndTime).HasColumnName("xValidEndTime");
                
                // As in the other methods, the builder that comes back is the argument itself, now
                // holding the IBRoute mapping.
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// License differs from the other entities in that its property names already carry the x
        /// prefix and its key is set explicitly.
        /// </summary>
        private DbModelBuilder SeedLicense(DbModelBuilder modelBuilder)
        {
            try
            {
                //fxtb_System_Lic table
                modelBuilder.Entity<License>().ToTable("fxtb_System_Lic").HasKey(x => x.xLicID);
                // Each HasColumnName below repeats the property name exactly, so it states
                // outright the column EF would choose by default anyway.
                modelBuilder.Entity<License>().Property(x => x.xCrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<License>().Property(x => x.xLastUpdateDate).HasColumnName("xLastUpdateDate");
                modelBuilder.Entity<License>().Property(x => x.xLicCode).HasColumnName("xLicCode");
                modelBuilder.Entity<License>().Property(x => x.xLicEvalInfo).HasColumnName("xLicEvalInfo");
                // The key's column is named after HasKey has run. This order works because both
                // calls update the same accumulated configuration for License.
                modelBuilder.Entity<License>().Property(x => x.xLicID).HasColumnName("xLicID");
                modelBuilder.Entity<License>().Property(x => x.xLicModuleInfo).HasColumnName("xLicModuleInfo");
                modelBuilder.Entity<License>().Property(x => x.xLicSourceID).HasColumnName("xLicSourceID");
                modelBuilder.Entity<License>().Property(x => x.xLicStatus).HasColumnName("xLicStatus");
                modelBuilder.Entity<License>().Property(x => x.xLicType).HasColumnName("xLicType");
                       

                // The returned builder now carries the License table, key and column mappings
                // alongside whatever was configured on it before.
                return modelBuilder;
            }
            catch (Exception)
            {
                // Rethrowing here has the same effect as in the other methods: the caller sees the
                // original exception from the fluent calls.
                throw;
            }
        }
    }
}
