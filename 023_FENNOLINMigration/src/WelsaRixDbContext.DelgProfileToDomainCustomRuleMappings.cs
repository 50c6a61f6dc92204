 /*
  * Maps entity classes onto existing database tables for an Entity Framework 6 context that is
  * also an ASP.NET Identity context. Each private method takes the DbModelBuilder, sets the table
  * name for one entity type, pins each property to a column with an x prefix, excludes any
  * properties with no column, and returns the same builder. The methods share no state except the
  * builder, so they can run in any order. They must all run before the model is built, because
  * Entity Framework reads the configuration only once.
  */
 using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using System;
using System.Data.Entity;



namespace FENNOLIN.Migration
{
    using FENNOLIN.Entity.Dir;
    using FENNOLIN.Entity.Doc;
    using FENNOLIN.Entity.Fax;
    using System;
    using System.Data.Entity;
    using System.Data.Entity.ModelConfiguration.Conventions;
    using System.Security.Principal;
    using FENNOLIN.Entity.Cfg;
    using FENNOLIN.Entity.Identity;
    using Microsoft.AspNet.Identity.EntityFramework;

   

    public partial class WelsaRixDbContext : IdentityDbContext<UserIdentity, Role, string, UserLogin, UserRole, UserClaim>
    {
        /// <summary>
        /// Points DelgProfile at its configuration table. Each Entity&lt;DelgProfile&gt;() call
        /// returns the same configuration object, so the repeated calls below add up rather than
        /// replace one another. No HasKey is given here, so the key must come from the entity class
        /// or from Entity Framework's naming conventions.
        /// </summary>
        private DbModelBuilder SeedDelgProfile(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<DelgProfile>().ToTable("fxtb_Delg_Profile_Cfg");

                // The string passed to HasColumnName must match the real column exactly. Renaming
                // a C# property is harmless, but changing one of these strings points the property
                // at a different column.
                modelBuilder.Entity<DelgProfile>().Property(x => x.AllowApproval).HasColumnName("xApproval");
                modelBuilder.Entity<DelgProfile>().Property(x => x.AllowAssign).HasColumnName("xAssign");
                modelBuilder.Entity<DelgProfile>().Property(x => x.AllowDelete).HasColumnName("xDelete");
                modelBuilder.Entity<DelgProfile>().Property(x => x.AllowForwardToFax).HasColumnName("xForwardToFax");
                modelBuilder.Entity<DelgProfile>().Property(x => x.AllowForwardToUser).HasColumnName("xForwardToUser");
                modelBuilder.Entity<DelgProfile>().Property(x => x.AllowMoveToTrash).HasColumnName("xMoveToTrash");
                modelBuilder.Entity<DelgProfile>().Property(x => x.AllowPrint).HasColumnName("xPrint");
                modelBuilder.Entity<DelgProfile>().Property(x => x.AllowResendMsg).HasColumnName("xResendMsg");
                modelBuilder.Entity<DelgProfile>().Property(x => x.AllowSend).HasColumnName("xSend");
                modelBuilder.Entity<DelgProfile>().Property(x => x.AllowTracking).HasColumnName("xTracking");
                modelBuilder.Entity<DelgProfile>().Property(x => x.AllowRetryFailed).HasColumnName("xRetryFailed");
                modelBuilder.Entity<DelgProfile>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<DelgProfile>().Property(x => x.Desc).HasColumnName("xDesc");
                modelBuilder.Entity<DelgProfile>().Property(x => x.LastUpdateDate).HasColumnName("xLastUpdateDate");
                modelBuilder.Entity<DelgProfile>().Property(x => x.Name).HasColumnName("xName");
                modelBuilder.Entity<DelgProfile>().Property(x => x.ProfileID).HasColumnName("xProfileID");
                modelBuilder.Entity<DelgProfile>().Property(x => x.UserID).HasColumnName("xUserID");

                // Ignored properties get no column and are never loaded or saved. Without these
                // lines, Entity Framework would expect columns such as DelegatorName, and queries
                // or model checks would fail against this table. AllowPersonalFolder is ignored,
                // while every other Allow flag above is mapped.
                modelBuilder.Entity<DelgProfile>().Ignore(x => x.DelegatorName);
                modelBuilder.Entity<DelgProfile>().Ignore(x => x.DelgDisplayName);
                modelBuilder.Entity<DelgProfile>().Ignore(x => x.DelgUserName);
                modelBuilder.Entity<DelgProfile>().Ignore(x => x.AllowPersonalFolder);
                return modelBuilder;

            }
            catch (Exception)
            {
                // The bare throw rethrows the original exception with its stack trace unchanged,
                // so a bad mapping surfaces to the caller as if there were no try block.
                throw;
            }
        }




        /// <summary>
        /// Maps DocStore onto the storage table. The property names do not always match the column
        /// names: Description is stored in xDesc.
        /// </summary>
        private DbModelBuilder SeedDocStore(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<DocStore>().ToTable("fxtb_Storage");
                modelBuilder.Entity<DocStore>().Property(x => x.AddrMaskPath).HasColumnName("xAddrMaskPath");
                modelBuilder.Entity<DocStore>().Property(x => x.AddrRootPath).HasColumnName("xAddrRootPath");
                modelBuilder.Entity<DocStore>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<DocStore>().Property(x => x.Description).HasColumnName("xDesc");
                modelBuilder.Entity<DocStore>().Property(x => x.IsEditable).HasColumnName("xIsEditable");
                modelBuilder.Entity<DocStore>().Property(x => x.IsEncrypted).HasColumnName("xIsEncrypted");
                modelBuilder.Entity<DocStore>().Property(x => x.IsSystem).HasColumnName("xIsSystem");
                modelBuilder.Entity<DocStore>().Property(x => x.Label).HasColumnName("xLabel");
                modelBuilder.Entity<DocStore>().Property(x => x.LoginName).HasColumnName("xLoginName");
                // LoginPwd is mapped like any other column, so whatever value the entity holds is
                // written to xLoginPwd as it stands.
                modelBuilder.Entity<DocStore>().Property(x => x.LoginPwd).HasColumnName("xLoginPwd");
                modelBuilder.Entity<DocStore>().Property(x => x.Name).HasColumnName("xName");
                modelBuilder.Entity<DocStore>().Property(x => x.StorageID).HasColumnName("xStorageID");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Maps Document onto the documents table. FolderID is stored in xDocFolderID, and the
        /// property xIsDomainDoc keeps the column's x prefix in its own name.
        /// </summary>
        private DbModelBuilder SeedDocument(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Document>().ToTable("fxtb_Documents");
                modelBuilder.Entity<Document>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<Document>().Property(x => x.Desc).HasColumnName("xDesc");
                modelBuilder.Entity<Document>().Property(x => x.DocFileExt).HasColumnName("xDocFileExt");
                modelBuilder.Entity<Document>().Property(x => x.FolderID).HasColumnName("xDocFolderID");
                modelBuilder.Entity<Document>().Property(x => x.DocName).HasColumnName("xDocName");
                modelBuilder.Entity<Document>().Property(x => x.DocTypeID).HasColumnName("xDocTypeID");
                modelBuilder.Entity<Document>().Property(x => x.DocumentID).HasColumnName("xDocumentID");
                modelBuilder.Entity<Document>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<Document>().Property(x => x.xIsDomainDoc).HasColumnName("xIsDomainDoc");
                modelBuilder.Entity<Document>().Property(x => x.IsMerge).HasColumnName("xIsMerge");
                modelBuilder.Entity<Document>().Property(x => x.SizeBytes).HasColumnName("xSizeBytes");
                modelBuilder.Entity<Document>().Property(x => x.StorageID).HasColumnName("xStorageID");
                modelBuilder.Entity<Document>().Property(x => x.UploadPath).HasColumnName("xUploadPath");
                modelBuilder.Entity<Document>().Property(x => x.UserID).HasColumnName("xUserID");
                modelBuilder.Entity<Document>().Property(x => x.VisibilityID).HasColumnName("xVisibilityID");
                // FileBytes is left out of the table, so a Document loaded through this context
                // always has whatever FileBytes the class gives it by default. Any file content
                // has to be filled in and saved by other means.
                modelBuilder.Entity<Document>().Ignore(x => x.FileBytes);
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Maps Domain onto the domains table. Here the dates and the description carry a Domain
        /// infix in their column names: UpdDate goes to xDomainChgDate, CrDate to xDomainCrDate and
        /// Description to xDomainDesc.
        /// </summary>
        private DbModelBuilder SeedDomain(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Domain>().ToTable("fxtb_Domains");
                modelBuilder.Entity<Domain>().Property(x => x.UpdDate).HasColumnName("xDomainChgDate");
                modelBuilder.Entity<Domain>().Property(x => x.CrDate).HasColumnName("xDomainCrDate");
                modelBuilder.Entity<Domain>().Property(x => x.Description).HasColumnName("xDomainDesc");
                modelBuilder.Entity<Domain>().Property(x => x.DID).HasColumnName("xDID");
                modelBuilder.Entity<Domain>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<Domain>().Property(x => x.DomainName).HasColumnName("xDomainName");
                modelBuilder.Entity<Domain>().Property(x => x.IsActive).HasColumnName("xIsActive");
                // ParentDomainID is only a scalar column here. No relationship to a parent Domain
                // is configured in this method.
                modelBuilder.Entity<Domain>().Property(x => x.ParentDomainID).HasColumnName("xParentDomainID");
                modelBuilder.Entity<Domain>().Property(x => x.SyncObjectID).HasColumnName("xSyncObjectID");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Maps DomainConfig onto the domain configuration table. ConfigValue is stored in the
        /// shorter column xValue.
        /// </summary>
        private DbModelBuilder SeedDomainConfig(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<DomainConfig>().ToTable("fxtb_Domains_Cfg");
                modelBuilder.Entity<DomainConfig>().Property(x => x.ConfigCatgID).HasColumnName("xConfigCatgID");
                modelBuilder.Entity<DomainConfig>().Property(x => x.ConfigID).HasColumnName("xConfigID");
                modelBuilder.Entity<DomainConfig>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<DomainConfig>().Property(x => x.IsDomainOverWrite).HasColumnName("xIsDomainOverWrite");
                modelBuilder.Entity<DomainConfig>().Property(x => x.IsSet).HasColumnName("xIsSet");
                modelBuilder.Entity<DomainConfig>().Property(x => x.ConfigValue).HasColumnName("xValue");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Maps DomainCustomRule onto the custom rules table. This is the only method here that
        /// sets the key explicitly.
        /// </summary>
        private DbModelBuilder SeedDomainCustomRule(DbModelBuilder modelBuilder)
        {
            try
            {
                // ToTable returns the entity configuration, so HasKey chains onto it and makes
                // CustomID the primary key. The key's column name is set a few lines later. That
                // order works because all configuration is gathered before the model is built.
                modelBuilder.Entity<DomainCustomRule>().ToTable("fxtb_Domains_Cust_Rules").HasKey(x => x.CustomID);
                modelBuilder.Entity<DomainCustomRule>().Property(x => x.AppendWith).HasColumnName("xAppendWith");
                modelBuilder.Entity<DomainCustomRule>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<DomainCustomRule>().Property(x => x.CustomID).HasColumnName("xCustomID");
                modelBuilder.Entity<DomainCustomRule>().Property(x => x.DialString).HasColumnName("xDialString");
                modelBuilder.Entity<DomainCustomRule>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<DomainCustomRule>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<DomainCustomRule>().Property(x => x.LastChgDate).HasColumnName("xLastChgDate");
                modelBuilder.Entity<DomainCustomRule>().Property(x => x.ReplaceWith).HasColumnName("xReplaceWith");
                // Seq is mapped as a plain column. Nothing in this mapping orders or limits the
                // rules by it, so any ordering is up to the queries that read them.
                modelBuilder.Entity<DomainCustomRule>().Property(x => x.Seq).HasColumnName("xSeq");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

}
