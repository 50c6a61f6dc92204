/*
 * Builds Entity Framework code-first mappings for users, per-user config values and user group
 * entries in the Identity context class. Each method sets a table name and column names on the
 * shared model builder and returns that same builder for chaining. Properties that are not listed
 * keep convention-named columns.
 */
using System;
using System.Data.Entity;
using Microsoft.AspNet.Identity.EntityFramework;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Identity;

namespace FENNOLIN.Migration
{
    public partial class WelsaRixDbContext : IdentityDbContext<UserIdentity, Role, string, UserLogin, UserRole, UserClaim>
    {
        /// <summary>
        /// Maps User to fxtb_Users. Each column is the property name with an x prefix, except
        /// CrDate, Description and Password, which map to xUserCrDate, xDesc and xUserPwd.
        /// </summary>
        private DbModelBuilder SeedUser(DbModelBuilder modelBuilder)
        {
            try
            {
                // Repeated Entity<User>() calls return the configuration for the same entity, so
                // each line adds to one mapping rather than replacing it.
                modelBuilder.Entity<User>().ToTable("fxtb_Users");
                modelBuilder.Entity<User>().Property(x => x.CrDate).HasColumnName("xUserCrDate");
                modelBuilder.Entity<User>().Property(x => x.Description).HasColumnName("xDesc");
                modelBuilder.Entity<User>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<User>().Property(x => x.IsExternalAuth).HasColumnName("xIsExternalAuth");
                modelBuilder.Entity<User>().Property(x => x.IsMultipleLogin).HasColumnName("xIsMultipleLogin");
                modelBuilder.Entity<User>().Property(x => x.IsUserActive).HasColumnName("xIsUserActive");
                modelBuilder.Entity<User>().Property(x => x.LastLoginDate).HasColumnName("xLastLoginDate");
                modelBuilder.Entity<User>().Property(x => x.LastSyncDate).HasColumnName("xLastSyncDate");
                modelBuilder.Entity<User>().Property(x => x.LastUpdateDate).HasColumnName("xLastUpdateDate");
                modelBuilder.Entity<User>().Property(x => x.Password).HasColumnName("xUserPwd");
                modelBuilder.Entity<User>().Property(x => x.RoleID).HasColumnName("xRoleID");
                modelBuilder.Entity<User>().Property(x => x.SyncObjectID).HasColumnName("xSyncObjectID");
                modelBuilder.Entity<User>().Property(x => x.SyncUserName).HasColumnName("xSyncUserName");
                modelBuilder.Entity<User>().Property(x => x.UID).HasColumnName("xUID");
                modelBuilder.Entity<User>().Property(x => x.UserID).HasColumnName("xUserID");
                modelBuilder.Entity<User>().Property(x => x.UserName).HasColumnName("xUserName");
                modelBuilder.Entity<User>().Property(x => x.UserTypeID).HasColumnName("xUserTypeID");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps UserConfig to fxtb_Users_Cfg. ConfigValue is the only property here whose column is
        /// not its own name with an x prefix; it maps to xValue.
        /// </summary>
        private DbModelBuilder SeedUserConfig(DbModelBuilder modelBuilder)
        {
            try
            {
                // The composite key orders UserID before ConfigID, so each user and config pair is
                // one row, and a second row for the same pair is rejected as a duplicate key.
                modelBuilder.Entity<UserConfig>().ToTable("fxtb_Users_Cfg").HasKey(x => new { x.UserID, x.ConfigID });
                modelBuilder.Entity<UserConfig>().Property(x => x.ConfigID).HasColumnName("xConfigID");
                modelBuilder.Entity<UserConfig>().Property(x => x.IsSet).HasColumnName("xIsSet");
                modelBuilder.Entity<UserConfig>().Property(x => x.UserID).HasColumnName("xUserID");
                modelBuilder.Entity<UserConfig>().Property(x => x.ConfigValue).HasColumnName("xValue");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps UserGroupEntry to fxtb_Users_Group_Entrys, with each listed property mapped to its
        /// own name prefixed by x.
        /// </summary>
        private DbModelBuilder SeedUserGroupEntry(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<UserGroupEntry>().ToTable("fxtb_Users_Group_Entrys");
                modelBuilder.Entity<UserGroupEntry>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<UserGroupEntry>().Property(x => x.GroupID).HasColumnName("xGroupID");
                modelBuilder.Entity<UserGroupEntry>().Property(x => x.RecUID).HasColumnName("xRecUID");
                modelBuilder.Entity<UserGroupEntry>().Property(x => x.UserID).HasColumnName("xUserID");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
