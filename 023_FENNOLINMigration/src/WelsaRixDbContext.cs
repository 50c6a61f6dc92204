/*
 * An Entity Framework 6 context built on ASP.NET Identity's IdentityDbContext, with custom user,
 * role, login, user-role and claim types and a set for each domain entity. OnModelCreating applies
 * the base Identity mapping first and removes table-name pluralizing. It then passes one
 * DbModelBuilder through a fixed chain of Build and Seed methods. Each method configures the
 * builder and returns the same instance. Several Build methods rename tables and columns, so the
 * tables they map can differ from the names the classes would give by convention.
 */
using System.Data.Entity;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Fax;
using Microsoft.AspNet.Identity.EntityFramework;
using System.Data.Entity.ModelConfiguration.Conventions;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Purge;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Job;
using Render = FENNOLIN.Entity.Job.Render;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Log;
using FENNOLIN.Entity.Smtp;
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.SignalR;
using FENNOLIN.Entity.Permission;

namespace FENNOLIN.Migration
{
    public partial class WelsaRixDbContext:IdentityDbContext<UserIdentity,Role,string,UserLogin,UserRole,UserClaim>
    {
        #region Properties

        /// <summary>
        /// EF assigns a DbSet to every public settable DbSet property when the context is
        /// constructed, so these need no initialisation; virtual lets test doubles or proxies
        /// replace them.
        /// </summary>
        public virtual DbSet<ActionLog> ActionLogs { get; set; }
        public virtual DbSet<AddrBook> AddrBooks { get; set; }
        public virtual DbSet<AgentCustomRule> AgentCustomRules { get; set; }
        public virtual DbSet<Approval> Approvals { get; set; }
        public virtual DbSet<BarCode> BarCodes { get; set; }
        public virtual DbSet<BlackListEntry> BlackListEntries { get; set; }
        public virtual DbSet<BlackListPub> BlackListPubs { get; set; }
        public virtual DbSet<BlackListSub> BlackListSubs { get; set; }
        public virtual DbSet<Component> Components { get; set; }
        public virtual DbSet<Contact> Contacts { get; set; }
        public virtual DbSet<ContactAddress> ContactAddresses { get; set; }
        public virtual DbSet<DelgAssign> DelgAssigns { get; set; }
        public virtual DbSet<DelgProfile> DelgProfiles { get; set; }
        public virtual DbSet<DocStore> DocStores { get; set; }
        public virtual DbSet<Document> Documents { get; set; }
        public virtual DbSet<Domain> Domains { get; set; }
        public virtual DbSet<DomainConfig> DomainConfigs { get; set; }
        public virtual DbSet<DomainCustomRule> DomainCustomRules { get; set; }
        public virtual DbSet<EmailMap> EmailMaps { get; set; }
        public virtual DbSet<ExtProfile> ExtProfiles { get; set; }
        public virtual DbSet<FaxAgent> FaxAgents { get; set; }
        public virtual DbSet<FaxAgentGroup> FaxAgentGroups { get; set; }
        public virtual DbSet<FaxChannel> FaxChannels { get; set; }
        public virtual DbSet<FaxChannelGroup> FaxChannelGroups { get; set; }
        public virtual DbSet<Folder> Folders { get; set; }
        public virtual DbSet<IBRoute> IBRoutes { get; set; }
        public virtual DbSet<License> Licenses { get; set; }
        public virtual DbSet<Message> Messages { get; set; }
        public virtual DbSet<MessagesTransactsType> MessagesTransactsTypes { get; set; }
        public virtual DbSet<OBRoute> OBRoutes { get; set; }
        public virtual DbSet<OBRouteAttempt> OBRouteAttempts { get; set; }
        public virtual DbSet<Owner> Owners { get; set; }
        public virtual DbSet<Printer> Printers { get; set; }
        public virtual DbSet<PurgeLog> PurgeLogs { get; set; }
        public virtual DbSet<PurgeProfile> PurgeProfiles { get; set; }
        public virtual DbSet<PurgeRecList> PurgeRecLists { get; set; }
        public virtual DbSet<RawComponent> RawComponents { get; set; }
        /// <summary>
        /// Render here is the alias declared among the usings, so this set holds
        /// FENNOLIN.Entity.Job.Render and not any other type named Render.
        /// </summary>
        public virtual DbSet<Render> Renders { get; set; }
        public virtual DbSet<RenderDocJob> RenderDocJobs { get; set; }
        public virtual DbSet<SyncMap> SyncMaps { get; set; }
        public virtual DbSet<SyncProvider> SyncProviders { get; set; }
        public virtual DbSet<SysSerial> SysSerials { get; set; }
        public virtual DbSet<SysVer> SysVers { get; set; }
        public virtual DbSet<Template> Templates { get; set; }
        public virtual DbSet<TrackCfg> TrackCfgs { get; set; }
        public virtual DbSet<TrackDict> TrackDicts { get; set; }
        public virtual DbSet<TrackDictValue> TrackDictValues { get; set; }
        public virtual DbSet<Transact> Transacts { get; set; }
        /// <summary>
        /// IdentityDbContext already exposes a Users set typed to UserIdentity, so this set for the
        /// separate User entity carries a different name.
        /// </summary>
        public virtual DbSet<User> FxUsers { get; set; }
        public virtual DbSet<UserConfig> UserConfigs { get; set; }
        public virtual DbSet<UserGroupEntry> UserGroupEntries { get; set; }
        /// <summary>
        /// These three sets expose the Identity login, user-role and claim tables directly; the
        /// base class on its own exposes only Users and Roles.
        /// </summary>
        public virtual DbSet<UserLogin> UserLogins { get; set; }
        public virtual DbSet<UserRole> UserRoles { get; set; }
        public virtual DbSet<UserClaim> UserClaims { get; set; }
        public virtual DbSet<ErrorLog> ErrorLogs { get; set; }
        public virtual DbSet<UserConnection> UserConnections { get; set; }
        public virtual DbSet<ProfileItem> PermissionProfileItems { get; set; }
        public virtual DbSet<ProfileUser> PermissionUserProfile { get; set; }
        public virtual DbSet<Profile> PermissionProfile { get; set; }
        public virtual DbSet<SmtpAuthSetting> SmtpAuthSettings { get; set; }

        #endregion
        /// <summary>
        /// With no argument, EF derives the connection string name by convention from the context
        /// type's name.
        /// </summary>
        public WelsaRixDbContext()
        { }
        public WelsaRixDbContext(string nameOrConnectionString):base(nameOrConnectionString)
        { }
        /// <summary>
        /// When a DbCompiledModel is supplied, EF uses that model as given and does not call
        /// OnModelCreating, so none of the mapping below applies to contexts built this way.
        /// </summary>
        public WelsaRixDbContext(System.Data.Entity.Infrastructure.DbCompiledModel model):base(model)
        { }
        public WelsaRixDbContext(string nameOrConnectionString, System.Data.Entity.Infrastructure.DbCompiledModel model):base(nameOrConnectionString, model)
        { }
        /// <summary>
        /// With contextOwnsConnection set to true, disposing the context also disposes
        /// existingConnection; with false, the caller must close and dispose it.
        /// </summary>
        public WelsaRixDbContext(System.Data.Common.DbConnection existingConnection, bool contextOwnsConnection):base(existingConnection, contextOwnsConnection)
        { }
        public WelsaRixDbContext(System.Data.Common.DbConnection existingConnection, System.Data.Entity.Infrastructure.DbCompiledModel model, bool contextOwnsConnection):base(existingConnection, model, contextOwnsConnection)
        { }
        /// <summary>
        /// EF normally builds the model once per context type and caches it, so changes here take
        /// effect only for a newly built model, not for contexts already running.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The base call must run first, because it maps the Identity types to their default
            // tables and keys; the ToTable calls in BuildIdentityTables override those names only
            // because they run afterwards.
            base.OnModelCreating(modelBuilder);
            // Without the pluralizing convention, unmapped entities take their singular class name
            // as the table name; explicit ToTable calls are not affected either way.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();

            // Each step returns the same builder it received, so the reassignments keep one
            // instance throughout; swapping the order of two steps that configure the same entity
            // would change which setting wins.
            modelBuilder = BuildPermissionTables(modelBuilder);

            modelBuilder = BuildIdentityTables(modelBuilder);
            modelBuilder = BuildSignalRTable(modelBuilder);

            // This chain calls one method per entity set, plus SeedTemplateRaw, which has no
            // matching set among the properties above.
            modelBuilder = SeedActionLog(modelBuilder);
            modelBuilder = SeedErrorLog(modelBuilder);
            modelBuilder = SeedAddrBook(modelBuilder);
            modelBuilder = SeedAgentCustomRule(modelBuilder);
            modelBuilder = SeedApproval(modelBuilder);
            modelBuilder = SeedBarCode(modelBuilder);
            modelBuilder = SeedBlackListEntry(modelBuilder);
            modelBuilder = SeedBlackListPub(modelBuilder);
            modelBuilder = SeedBlackListSub(modelBuilder);
            modelBuilder = SeedComponent(modelBuilder);
            modelBuilder = SeedContact(modelBuilder);
            modelBuilder = SeedContactAddress(modelBuilder);
            modelBuilder = SeedDelAssign(modelBuilder);
            modelBuilder = SeedDelgProfile(modelBuilder);
            modelBuilder = SeedDocStore(modelBuilder);
            modelBuilder = SeedDocument(modelBuilder);
            modelBuilder = SeedDomain(modelBuilder);
            modelBuilder = SeedDomainConfig(modelBuilder);
            modelBuilder = SeedDomainCustomRule(modelBuilder);
            modelBuilder = SeedEmailMap(modelBuilder);
            modelBuilder = SeedExtProfile(modelBuilder);
            modelBuilder = SeedFaxAgent(modelBuilder);
            modelBuilder = SeedFaxAgentGroup(modelBuilder);
            modelBuilder = SeedFaxChannel(modelBuilder);
            modelBuilder = SeedFaxChannelGroup(modelBuilder);
            modelBuilder = SeedFolder(modelBuilder);
            modelBuilder = SeedIBRoute(modelBuilder);
            modelBuilder = SeedLicense(modelBuilder);
            modelBuilder = SeedOBRoute(modelBuilder);
            modelBuilder = SeedOBRouteAttempt(modelBuilder);
            modelBuilder = SeedMessages(modelBuilder);
            modelBuilder = SeedMessagesTransactsTypes(modelBuilder);
            modelBuilder = SeedOwner(modelBuilder);
            modelBuilder = SeedPrinter(modelBuilder);
            modelBuilder = SeedPurgeLog(modelBuilder);
            modelBuilder = SeedPurgeProfile(modelBuilder);
            modelBuilder = SeedPurgeRecList(modelBuilder);
            modelBuilder = SeedRender(modelBuilder);
            modelBuilder = SeedRenderDocJob(modelBuilder);
            modelBuilder = SeedSyncMap(modelBuilder);
            modelBuilder = SeedSyncProvider(modelBuilder);
            modelBuilder = SeedSysSerial(modelBuilder);
            modelBuilder = SeedSysVer(modelBuilder);
            modelBuilder = SeedTemplate(modelBuilder);
            modelBuilder = SeedTemplateRaw(modelBuilder);
            modelBuilder = SeedTrackCfg(modelBuilder);
            modelBuilder = SeedTrackDict(modelBuilder);
            modelBuilder = SeedTrackDictValue(modelBuilder);
            modelBuilder = SeedTransact(modelBuilder);
            modelBuilder = SeedUser(modelBuilder);
            modelBuilder = SeedUserConfig(modelBuilder);
            modelBuilder = SeedUserGroupEntry(modelBuilder);
            // BuildSmtpAuthTable runs last, after every Seed call, so its mapping of
            // SmtpAuthSetting is applied at the end of the chain.
            modelBuilder = BuildSmtpAuthTable(modelBuilder);
        }

        /// <summary>
        /// Maps SmtpAuthSetting to fxtb_SmtpAuth and gives its columns an x prefix, for example
        /// DomainId becomes xDomainId; Id is the key and is not renamed, so it keeps the column
        /// name Id.
        /// </summary>
        private DbModelBuilder BuildSmtpAuthTable(DbModelBuilder modelBuilder)
        {
            // Entity<T>() returns the same configuration object on every call, so repeating it for
            // each property works the same as one chained call.
            modelBuilder.Entity<SmtpAuthSetting>()
                .ToTable("fxtb_SmtpAuth")
                .HasKey(key => key.Id);
            modelBuilder.Entity<SmtpAuthSetting>()
                .Property(p => p.Type).HasColumnName("xType");
            modelBuilder.Entity<SmtpAuthSetting>()
                .Property(p => p.DomainId).HasColumnName("xDomainId");
            modelBuilder.Entity<SmtpAuthSetting>()
                .Property(p => p.CreateDate).HasColumnName("xCreateDate");
            modelBuilder.Entity<SmtpAuthSetting>()
                .Property(p => p.CreatedBy).HasColumnName("xCreatedBy");
            modelBuilder.Entity<SmtpAuthSetting>()
                .Property(p => p.LastModifiedBy).HasColumnName("xLastModifiedBy");
            modelBuilder.Entity<SmtpAuthSetting>()
                .Property(p => p.LastModifiedDate).HasColumnName("xLastModifiedDate");
            modelBuilder.Entity<SmtpAuthSetting>()
                .Property(p => p.UserId).HasColumnName("xUserId");
            modelBuilder.Entity<SmtpAuthSetting>()
                .Property(p => p.OauthSettings).HasColumnName("xOauthSettings");

            return modelBuilder;
        }

        /// <summary>
        /// Maps the three permission entities to fxtb_Permission_ tables, each keyed on Id. The
        /// bare Property calls add no setting beyond what conventions already give, so column names
        /// match the property names.
        /// </summary>
        private DbModelBuilder BuildPermissionTables(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Profile>().ToTable("fxtb_Permission_Profiles").HasKey(key => key.Id);
            modelBuilder.Entity<Profile>().Property(p => p.Description);
            modelBuilder.Entity<Profile>().Property(p => p.DomainId);
            modelBuilder.Entity<Profile>().Property(p => p.Name);

            // ProfileId and ItemId get no relationship here; whether EF links them to other
            // entities depends on conventions and on the entity classes.
            modelBuilder.Entity<ProfileItem>().ToTable("fxtb_Permission_Items").HasKey(key => key.Id);
            modelBuilder.Entity<ProfileItem>().Property(p => p.CanRead);
            modelBuilder.Entity<ProfileItem>().Property(p => p.CanWrite);
            modelBuilder.Entity<ProfileItem>().Property(p => p.ProfileId);
            modelBuilder.Entity<ProfileItem>().Property(p => p.ItemId);

            // Links users to permission profiles through ProfileId and UserId, under its own Id
            // key.
            modelBuilder.Entity<ProfileUser>().ToTable("fxtb_Permission_UserProfiles").HasKey(key => key.Id);
            modelBuilder.Entity<ProfileUser>().Property(p => p.ProfileId);
            modelBuilder.Entity<ProfileUser>().Property(p => p.UserId);

            return modelBuilder;
        }

        /// <summary>
        /// Stores connections per user in fxtb_iDUserConns; the table carries both UserId and
        /// FxUserId, with DomainId beside them.
        /// </summary>
        private DbModelBuilder BuildSignalRTable(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<UserConnection>().ToTable("fxtb_iDUserConns").HasKey(key => key.Id);
            modelBuilder.Entity<UserConnection>().Property(p => p.UserId);
            modelBuilder.Entity<UserConnection>().Property(p => p.FxUserId);
            modelBuilder.Entity<UserConnection>().Property(p => p.DomainId);

            return modelBuilder;
        }

        /// <summary>
        /// Moves the Identity tables to fxtb_iD names. For logins and roles only the table is
        /// renamed, so their keys and columns come from the base configuration.
        /// </summary>
        private DbModelBuilder BuildIdentityTables(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<UserLogin>().ToTable("fxtb_iDUserLogins");    
            modelBuilder.Entity<Role>().ToTable("fxtb_iDRoles");            

            // Restates Id as the key and lists the standard Identity user columns, which keep
            // their property names as column names.
            modelBuilder.Entity<UserIdentity>().ToTable("fxtb_iDUsers").HasKey(key => key.Id);
            modelBuilder.Entity<UserIdentity>().Property(p => p.AccessFailedCount);
            modelBuilder.Entity<UserIdentity>().Property(p => p.Email);
            modelBuilder.Entity<UserIdentity>().Property(p => p.EmailConfirmed);
            modelBuilder.Entity<UserIdentity>().Property(p => p.PasswordHash);
            modelBuilder.Entity<UserIdentity>().Property(p => p.PhoneNumber);
            modelBuilder.Entity<UserIdentity>().Property(p => p.PhoneNumberConfirmed);
            modelBuilder.Entity<UserIdentity>().Property(p => p.TwoFactorEnabled);
            modelBuilder.Entity<UserIdentity>().Property(p => p.SecurityStamp);
            modelBuilder.Entity<UserIdentity>().Property(p => p.LockoutEnabled);
            modelBuilder.Entity<UserIdentity>().Property(p => p.LockoutEndDateUtc);
            modelBuilder.Entity<UserIdentity>().Property(p => p.UserName);

            // Logins and claims are set up as optional relationships on UserId, which get no
            // cascade delete by convention; deleting a user therefore does not remove these rows
            // in the database.
            modelBuilder.Entity<UserIdentity>()
                .HasMany(c => c.Logins).WithOptional().HasForeignKey(c => c.UserId);
            modelBuilder.Entity<UserIdentity>()
                .HasMany(c => c.Claims).WithOptional().HasForeignKey(c => c.UserId);
            // Roles is required, so by EF convention the relationship gets cascade delete;
            // deleting a user removes that user's rows in fxtb_iDUserRoles.
            modelBuilder.Entity<UserIdentity>()
                .HasMany(c => c.Roles).WithRequired().HasForeignKey(c => c.UserId);
            // Only the table names change for user roles and claims; their keys stay as the base
            // configuration set them.
            modelBuilder.Entity<UserRole>().ToTable("fxtb_iDUserRoles");
            modelBuilder.Entity<UserClaim>().ToTable("fxtb_iDUserClaims");

            return modelBuilder;
        }

    }
}
