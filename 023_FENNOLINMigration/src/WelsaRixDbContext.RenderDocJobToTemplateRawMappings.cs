/*
 * Sets up Entity Framework 6 table and column mappings on a shared DbModelBuilder for job, sync,
 * system and template entities. Each private method takes the builder and maps one entity type to
 * its table. It gives each listed property a column name that carries an "x" prefix, then returns
 * the same builder, so the calls can be chained in any order. The methods share no state other
 * than the builder. Their mappings take effect only if they run while the context's model is being
 * built, before Entity Framework caches that model.
 */
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.Job;
using Microsoft.AspNet.Identity.EntityFramework;
using System.Data.Entity;
using System;

namespace FENNOLIN.Migration
{
    public partial class WelsaRixDbContext : IdentityDbContext<UserIdentity, Role, string, UserLogin, UserRole, UserClaim>
    {
        /// <summary>
        /// Maps RenderDocJob with RenderJobID as the primary key; each column is the property name
        /// with "x" in front, so CrDate is stored as xCrDate and XmlJobFilePath as xXmlJobFilePath.
        /// </summary>
        private DbModelBuilder SeedRenderDocJob(DbModelBuilder modelBuilder)
        {
            // The catch block rethrows with a bare throw, so a mapping exception reaches the
            // caller unchanged, with its original stack trace; every method in this class follows
            // the same pattern.
            try
            {
                // Entity<T>() can be called again and again for the same type, and the table, key
                // and column settings made through those calls build up on one configuration.
                modelBuilder.Entity<RenderDocJob>().ToTable("fxtb_WF_Render_Jobs").HasKey(x => x.RenderJobID);
                modelBuilder.Entity<RenderDocJob>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.DitherMode).HasColumnName("xDitherMode");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.EndDate).HasColumnName("xEndDate");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.ErrorInfo).HasColumnName("xErrorInfo");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.IsPause).HasColumnName("xIsPause");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.OutputFileType).HasColumnName("xOutputFileType");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.OutputReso).HasColumnName("xOutputReso");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.PageType).HasColumnName("xPageType");
                // HasKey above refers to the property, not the column, so renaming the key's
                // column to xRenderJobID leaves the key definition intact.
                modelBuilder.Entity<RenderDocJob>().Property(x => x.RenderJobID).HasColumnName("xRenderJobID");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.RenderStatus).HasColumnName("xRenderStatus");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.SourceID).HasColumnName("xSourceID");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.SourceTypeID).HasColumnName("xSourceTypeID");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.StartDate).HasColumnName("xStartDate");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.StorageID).HasColumnName("xStorageID");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.UniqueStamp).HasColumnName("xUniqueStamp");
                modelBuilder.Entity<RenderDocJob>().Property(x => x.XmlJobFilePath).HasColumnName("xXmlJobFilePath");

                // The builder handed back is the same instance that came in, now carrying these
                // mappings.
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps SyncMap to fxtb_Sync_Maps without a HasKey call, so its primary key has to come
        /// from Entity Framework's naming conventions or from attributes on the class.
        /// </summary>
        private DbModelBuilder SeedSyncMap(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<SyncMap>().ToTable("fxtb_Sync_Maps");
                modelBuilder.Entity<SyncMap>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<SyncMap>().Property(x => x.ProviderType).HasColumnName("xProviderType");
                // SyncMapID is only given a column name here; whether it serves as the key depends
                // on the convention mentioned above.
                modelBuilder.Entity<SyncMap>().Property(x => x.SyncMapID).HasColumnName("xSyncMapID");
                modelBuilder.Entity<SyncMap>().Property(x => x.SyncMapLabel).HasColumnName("xSyncMapLabel");
                modelBuilder.Entity<SyncMap>().Property(x => x.SyncMapName).HasColumnName("xSyncMapName");
                modelBuilder.Entity<SyncMap>().Property(x => x.SyncMapValue).HasColumnName("xSyncMapValue");
                modelBuilder.Entity<SyncMap>().Property(x => x.UsageRef).HasColumnName("xUsageRef");

                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps SyncProvider the same way and configures no key, so the same key rule applies as
        /// for SyncMap.
        /// </summary>
        private DbModelBuilder SeedSyncProvider(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<SyncProvider>().ToTable("fxtb_Sync_Providers");
                modelBuilder.Entity<SyncProvider>().Property(x => x.Desc).HasColumnName("xDesc");
                modelBuilder.Entity<SyncProvider>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<SyncProvider>().Property(x => x.ProviderHeaderRef).HasColumnName("xProviderHeaderRef");
                modelBuilder.Entity<SyncProvider>().Property(x => x.ProviderLabel).HasColumnName("xProviderLabel");
                modelBuilder.Entity<SyncProvider>().Property(x => x.ProviderSubRef).HasColumnName("xProviderSubRef");
                modelBuilder.Entity<SyncProvider>().Property(x => x.ProviderType).HasColumnName("xProviderType");
                // Seq is stored as xSeq; nothing here sets an ordering or an index on it.
                modelBuilder.Entity<SyncProvider>().Property(x => x.Seq).HasColumnName("xSeq");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The SysSerial properties already begin with "x", so each HasColumnName repeats the
        /// property name and fixes the column name rather than changing it.
        /// </summary>
        private DbModelBuilder SeedSysSerial(DbModelBuilder modelBuilder)
        {

            try
            {
                // The key must be declared explicitly because xUniqueID matches neither the Id nor
                // the SysSerialId naming convention that Entity Framework would otherwise look
                // for.
                modelBuilder.Entity<SysSerial>().ToTable("fxtb_System_Ser").HasKey(x => x.xUniqueID);
                modelBuilder.Entity<SysSerial>().Property(x => x.xActivatedCode).HasColumnName("xActivatedCode");
                modelBuilder.Entity<SysSerial>().Property(x => x.xInstallDate).HasColumnName("xInstallDate");
                modelBuilder.Entity<SysSerial>().Property(x => x.xRequestCode).HasColumnName("xRequestCode");
                modelBuilder.Entity<SysSerial>().Property(x => x.xSerialCode).HasColumnName("xSerialCode");
                modelBuilder.Entity<SysSerial>().Property(x => x.xSerialName).HasColumnName("xSerialName");
                modelBuilder.Entity<SysSerial>().Property(x => x.xSerialType).HasColumnName("xSerialType");
                modelBuilder.Entity<SysSerial>().Property(x => x.xUniqueID).HasColumnName("xUniqueID");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps SysVer to fxtb_System_Ver with prefixed column names and no explicit key.
        /// </summary>
        private DbModelBuilder SeedSysVer(DbModelBuilder modelBuilder)
        {

            try
            {
                modelBuilder.Entity<SysVer>().ToTable("fxtb_System_Ver");
                modelBuilder.Entity<SysVer>().Property(x => x.InstallDate).HasColumnName("xInstallDate");
                modelBuilder.Entity<SysVer>().Property(x => x.LastUpdateDate).HasColumnName("xLastUpdateDate");
                modelBuilder.Entity<SysVer>().Property(x => x.VersionName).HasColumnName("xVersionName");
                modelBuilder.Entity<SysVer>().Property(x => x.VersionNo).HasColumnName("xVersionNo");
                modelBuilder.Entity<SysVer>().Property(x => x.VerUniqueID).HasColumnName("xVerUniqueID");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps Template; two of its properties take column names that differ by more than the
        /// prefix.
        /// </summary>
        private DbModelBuilder SeedTemplate(DbModelBuilder modelBuilder)
        {

            try
            {
                modelBuilder.Entity<Template>().ToTable("fxtb_Templates");
                modelBuilder.Entity<Template>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<Template>().Property(x => x.DomainID).HasColumnName("xDomainID");
                // Desc is stored as xTemplateDesc and Name as xTemplateName, so SQL written
                // against the table must use these column names, not the property names.
                modelBuilder.Entity<Template>().Property(x => x.Desc).HasColumnName("xTemplateDesc");
                modelBuilder.Entity<Template>().Property(x => x.TemplateID).HasColumnName("xTemplateID");
                modelBuilder.Entity<Template>().Property(x => x.Name).HasColumnName("xTemplateName");
                modelBuilder.Entity<Template>().Property(x => x.VisibilityID).HasColumnName("xVisibilityID");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps RawComponent rows, declaring ComponentID as the key even though its column has a
        /// different name.
        /// </summary>
        private DbModelBuilder SeedTemplateRaw(DbModelBuilder modelBuilder)
        {
            try
            {
                // ComponentID does not follow the RawComponentId convention, so without this
                // HasKey Entity Framework would find no key for the type.
                modelBuilder.Entity<RawComponent>().ToTable("fxtb_Templates_Raw_Compts").HasKey(x => x.ComponentID);
                modelBuilder.Entity<RawComponent>().Property(x => x.AddressTypeID).HasColumnName("xAddressTypeID");
                modelBuilder.Entity<RawComponent>().Property(x => x.ComptSeq).HasColumnName("xComptSeq");
                modelBuilder.Entity<RawComponent>().Property(x => x.Data).HasColumnName("xData");
                modelBuilder.Entity<RawComponent>().Property(x => x.FileExtension).HasColumnName("xFileExtension");
                modelBuilder.Entity<RawComponent>().Property(x => x.Flag).HasColumnName("xFlag");
                // The key property is stored in xTemplateComptID, not in xComponentID as the
                // prefix rule alone would give.
                modelBuilder.Entity<RawComponent>().Property(x => x.ComponentID).HasColumnName("xTemplateComptID");
                // TemplateID uses the same column name, xTemplateID, that Template uses for its
                // own TemplateID, but this method configures no relationship between the two
                // entities.
                modelBuilder.Entity<RawComponent>().Property(x => x.TemplateID).HasColumnName("xTemplateID");
                modelBuilder.Entity<RawComponent>().Property(x => x.UsageRef).HasColumnName("xUsageRef");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
