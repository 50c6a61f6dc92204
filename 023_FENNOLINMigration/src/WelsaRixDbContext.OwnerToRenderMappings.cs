/*
 * Maps six entity types onto existing tables for Entity Framework 6 code-first, mostly onto
 * x-prefixed column names. Each private method takes the DbModelBuilder and names the table with
 * ToTable. It then renames each property it lists with HasColumnName and returns the same builder
 * instance, so one method's result can be passed straight into the next. The methods share no
 * state other than that builder, and each configures a different entity type, so none depends on
 * another having run first. Each catch block uses a bare throw, which rethrows the original
 * exception with its stack trace intact.
 */
#nullable disable
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.Job;
using Render = FENNOLIN.Entity.Job.Render;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Purge;
using Microsoft.AspNet.Identity.EntityFramework;
using System.Data.Entity;

namespace FENNOLIN.Migration
{
    public partial class WelsaRixDbContext : IdentityDbContext<UserIdentity, Role, string, UserLogin, UserRole, UserClaim>
    {
        /// <summary>
        /// Maps Owner to fxtb_Messages_Owners. Each Entity&lt;Owner&gt;() call returns the
        /// builder's single configuration for that type, so the repeated calls add up to one
        /// mapping rather than replacing each other. A property not listed here keeps the column
        /// name EF derives from the property name.
        /// </summary>
        private DbModelBuilder SeedOwner(DbModelBuilder modelBuilder)
        {
            try
            {
                // ToTable is called with only a table name, so the table is placed in the
                // builder's default schema.
                modelBuilder.Entity<Owner>()
                    .ToTable("fxtb_Messages_Owners");

                // HasColumnName changes only the column name; the column type, nullability and key
                // still come from EF conventions or other configuration.
                modelBuilder.Entity<Owner>()
                    .Property(x => x.CrDate).HasColumnName("xCrDate");

                modelBuilder.Entity<Owner>()
                    .Property(x => x.DomainID).HasColumnName("xDomainID");

                modelBuilder.Entity<Owner>()
                    .Property(x => x.FolderID).HasColumnName("xFolderID");

                modelBuilder.Entity<Owner>()
                    .Property(x => x.GrantByUserID).HasColumnName("xGrantByUserID");

                modelBuilder.Entity<Owner>()
                    .Property(x => x.GrantOwnerType).HasColumnName("xGrantOwnerType");

                modelBuilder.Entity<Owner>()
                    .Property(x => x.IsDeleted).HasColumnName("xIsDeleted");

                modelBuilder.Entity<Owner>()
                    .Property(x => x.IsForwarded).HasColumnName("xIsForwarded");

                modelBuilder.Entity<Owner>()
                    .Property(x => x.IsPrinted).HasColumnName("xIsPrinted");

                modelBuilder.Entity<Owner>()
                    .Property(x => x.IsSave).HasColumnName("xIsSave");

                modelBuilder.Entity<Owner>()
                    .Property(x => x.MessageID).HasColumnName("xMessageID");

                modelBuilder.Entity<Owner>()
                    .Property(x => x.ProcessSignID).HasColumnName("xProcessSignID");

                modelBuilder.Entity<Owner>()
                    .Property(x => x.UserID).HasColumnName("xUserID");

                modelBuilder.Entity<Owner>()
                    .Property(x => x.UserMsgID).HasColumnName("xUserMsgID");

                // The builder returned is the same object that was passed in, already carrying the
                // Owner configuration.
                return modelBuilder;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps Printer to fxtb_Printers. Unlike Owner, several property names here differ from
        /// their columns by more than the x prefix, so the column name cannot be worked out from
        /// the property name alone.
        /// </summary>
        private DbModelBuilder SeedPrinter(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Printer>()
                    .ToTable("fxtb_Printers");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.AllowBannerPage).HasColumnName("xAllowBannerPage");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.BannerPageValue).HasColumnName("xBannerPageValue");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.CrDate).HasColumnName("xCrDate");

                // Description is stored in xDesc, a shortened name. Renaming the property needs no
                // schema change as long as this mapping stays.
                modelBuilder.Entity<Printer>()
                    .Property(x => x.Description).HasColumnName("xDesc");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.DomainID).HasColumnName("xDomainID");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.FontName).HasColumnName("xFontName");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.FontSize).HasColumnName("xFontSize");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.FontWeight).HasColumnName("xFontWeight");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.HorizontalMargin).HasColumnName("xHorizontalMargin");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.IsActive).HasColumnName("xIsActive");

                // The three Network properties map to columns spelled with Net rather than
                // Network, for example NetworkDomain to xNetDomainName.
                modelBuilder.Entity<Printer>()
                    .Property(x => x.NetworkDomain).HasColumnName("xNetDomainName");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.NetworkUserName).HasColumnName("xNetUserName");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.NetworkUserPwd).HasColumnName("xNetUserPwd");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.PageSize).HasColumnName("xPageSize");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.PrintDuplex).HasColumnName("xPrintDuplex");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.PrinterID).HasColumnName("xPrinterID");

                // Label and Name map to xPrinterLabel and xPrinterName. The Printer part exists
                // only in the column names.
                modelBuilder.Entity<Printer>()
                    .Property(x => x.Label).HasColumnName("xPrinterLabel");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.Name).HasColumnName("xPrinterName");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.ServerName).HasColumnName("xServerName");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.VerticalMargin).HasColumnName("xVerticalMargin");

                modelBuilder.Entity<Printer>()
                    .Property(x => x.VisibilityID).HasColumnName("xVisibilityID");

                // All twenty Printer properties listed above are now mapped, and the builder is
                // handed back for further configuration.
                return modelBuilder;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps PurgeLog to its table and four columns. Each name follows the plain rule of
        /// prefixing x to the property name, for example LogID to xLogID.
        /// </summary>
        private DbModelBuilder SeedPurgeLog(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<PurgeLog>()
                    .ToTable("[fxtb_Purge_Logs]");

                modelBuilder.Entity<PurgeLog>()
                    .Property(x => x.CrDate).HasColumnName("xCrDate");

                modelBuilder.Entity<PurgeLog>()
                    .Property(x => x.LogID).HasColumnName("xLogID");

                // PurgeCtlDate keeps its property name exactly after the prefix, so the column is
                // xPurgeCtlDate.
                modelBuilder.Entity<PurgeLog>()
                    .Property(x => x.PurgeCtlDate).HasColumnName("xPurgeCtlDate");

                modelBuilder.Entity<PurgeLog>()
                    .Property(x => x.PurgeID).HasColumnName("xPurgeID");

                return modelBuilder;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps PurgeProfile to fxtb_Purge_Profiles. The ten column names follow the x-prefix rule
        /// with no shortening, so a new property mapped here would normally follow the same
        /// pattern.
        /// </summary>
        private DbModelBuilder SeedPurgeProfile(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<PurgeProfile>()
                    .ToTable("fxtb_Purge_Profiles");

                modelBuilder.Entity<PurgeProfile>()
                    .Property(x => x.DomainID).HasColumnName("xDomainID");

                modelBuilder.Entity<PurgeProfile>()
                    .Property(x => x.IsActive).HasColumnName("xIsActive");

                // The three date properties, LastPurgeDate, NextIntPurgeDate and
                // NextMaskPurgeDate, each map to their own column. EF treats them as independent
                // values and keeps no link between them.
                modelBuilder.Entity<PurgeProfile>()
                    .Property(x => x.LastPurgeDate).HasColumnName("xLastPurgeDate");

                modelBuilder.Entity<PurgeProfile>()
                    .Property(x => x.NextIntPurgeDate).HasColumnName("xNextIntPurgeDate");

                modelBuilder.Entity<PurgeProfile>()
                    .Property(x => x.NextMaskPurgeDate).HasColumnName("xNextMaskPurgeDate");

                modelBuilder.Entity<PurgeProfile>()
                    .Property(x => x.PurgeDay).HasColumnName("xPurgeDay");

                modelBuilder.Entity<PurgeProfile>()
                    .Property(x => x.PurgeDownloadOption).HasColumnName("xPurgeDownloadOption");

                modelBuilder.Entity<PurgeProfile>()
                    .Property(x => x.PurgeID).HasColumnName("xPurgeID");

                modelBuilder.Entity<PurgeProfile>()
                    .Property(x => x.PurgeTime).HasColumnName("xPurgeTime");

                modelBuilder.Entity<PurgeProfile>()
                    .Property(x => x.PurgeType).HasColumnName("xPurgeType");

                return modelBuilder;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps PurgeRecList to fxtb_Purge_RecList. Its mapping is the only one in this set with a
        /// column name that lacks the x prefix.
        /// </summary>
        private DbModelBuilder SeedPurgeRecList(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<PurgeRecList>()
                    .ToTable("fxtb_Purge_RecList");

                // BatchDate maps to a column also named BatchDate, with no x, while every other
                // property in this method gets the prefix. Changing the string to xBatchDate would
                // point EF at a different column.
                modelBuilder.Entity<PurgeRecList>()
                    .Property(x => x.BatchDate).HasColumnName("BatchDate");

                modelBuilder.Entity<PurgeRecList>()
                    .Property(x => x.BatchNo).HasColumnName("xBatchNo");

                modelBuilder.Entity<PurgeRecList>()
                    .Property(x => x.DomainID).HasColumnName("xDomainID");

                modelBuilder.Entity<PurgeRecList>()
                    .Property(x => x.ExtraCount).HasColumnName("xExtraCount");

                modelBuilder.Entity<PurgeRecList>()
                    .Property(x => x.MaskPurgeFolderName).HasColumnName("xMaskPurgeFolderName");

                modelBuilder.Entity<PurgeRecList>()
                    .Property(x => x.MessageID).HasColumnName("xMessageID");

                modelBuilder.Entity<PurgeRecList>()
                    .Property(x => x.PurgeID).HasColumnName("xPurgeID");

                modelBuilder.Entity<PurgeRecList>()
                    .Property(x => x.PurgeType).HasColumnName("xPurgeType");

                // RecCrBatchNo maps to xRecCrBatchNo and BatchNo to xBatchNo. The two are separate
                // columns, and EF keeps nothing that ties their values together.
                modelBuilder.Entity<PurgeRecList>()
                    .Property(x => x.RecCrBatchNo).HasColumnName("xRecCrBatchNo");

                return modelBuilder;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps Render to fxtb_WF_Render. Render names the FENNOLIN.Entity.Job.Render type through
        /// a using alias, and in C# an alias wins over types brought in by the namespace usings in
        /// the same file, so these generic calls bind to that type. Here the property names already
        /// carry the x prefix, so each column name equals its property name.
        /// </summary>
        private DbModelBuilder SeedRender(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Render>()
                    .ToTable("fxtb_WF_Render");

                // The explicit mapping ties the column to the current name. If the xCrDate
                // property is later renamed, the column stays xCrDate rather than following the
                // new property name.
                modelBuilder.Entity<Render>()
                    .Property(x => x.xCrDate).HasColumnName("xCrDate");

                modelBuilder.Entity<Render>()
                    .Property(x => x.xErrorInfo).HasColumnName("xErrorInfo");

                modelBuilder.Entity<Render>()
                    .Property(x => x.xFullPath).HasColumnName("xFullPath");

                modelBuilder.Entity<Render>()
                    .Property(x => x.xOpFileExt).HasColumnName("xOpFileExt");

                modelBuilder.Entity<Render>()
                    .Property(x => x.xOpFileName).HasColumnName("xOpFileName");

                modelBuilder.Entity<Render>()
                    .Property(x => x.xOpSizeBytes).HasColumnName("xOpSizeBytes");

                modelBuilder.Entity<Render>()
                    .Property(x => x.xPageCount).HasColumnName("xPageCount");

                // xRenderingID, xRenderJobID, xSourceID and xStorageID are mapped only by column
                // name. No key or relationship is set up for them in this method, so those come
                // from conventions or other configuration.
                modelBuilder.Entity<Render>()
                    .Property(x => x.xRenderingID).HasColumnName("xRenderingID");

                modelBuilder.Entity<Render>()
                    .Property(x => x.xRenderJobID).HasColumnName("xRenderJobID");

                modelBuilder.Entity<Render>()
                    .Property(x => x.xRenderStatus).HasColumnName("xRenderStatus");

                modelBuilder.Entity<Render>()
                    .Property(x => x.xSourceID).HasColumnName("xSourceID");

                modelBuilder.Entity<Render>()
                    .Property(x => x.xSourceTypeID).HasColumnName("xSourceTypeID");

                modelBuilder.Entity<Render>()
                    .Property(x => x.xStorageID).HasColumnName("xStorageID");

                // The builder is returned with all thirteen Render columns named. Like the other
                // methods, it adds configuration only and reads nothing back from the builder.
                return modelBuilder;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
