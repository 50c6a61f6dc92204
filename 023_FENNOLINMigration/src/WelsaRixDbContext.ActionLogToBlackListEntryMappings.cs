/*
 * Maps Entity Framework 6 Code First entity types for log, address book, fax agent rule, approval,
 * barcode and blacklist data onto database tables whose column names carry an "x" prefix. Each
 * private Seed method takes the DbModelBuilder, maps one entity type to a fixed table name, gives
 * each listed property an explicit column name, and for some types drops properties from the model
 * with Ignore. Each method configures a different entity and returns the builder it received, so
 * their relative order does not matter. Their settings only count if they run on the builder that
 * is used while the model is being created.
 */
using Microsoft.AspNet.Identity.EntityFramework;
using System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.Log;
using FENNOLIN.Entity.Msg;
using System.Data.Entity.ModelConfiguration;

namespace FENNOLIN.Migration
{
    public partial class WelsaRixDbContext : IdentityDbContext<UserIdentity, Role, string, UserLogin, UserRole, UserClaim>
    {
        /// <summary>
        /// Configures ActionLog against the action trail table. Repeated Entity&lt;ActionLog&gt;()
        /// calls return the configuration for the same type, so the column names and Ignore calls
        /// below add up to one mapping.
        /// </summary>
        private DbModelBuilder SeedActionLog(DbModelBuilder modelBuilder)
        {
            try
            {
         modelBuilder.Entity<ActionLog>().ToTable("fxtb_ActionTrail_Logs");

                // The column names must match the existing table exactly. A property that is not
                // listed keeps its property name as its column name by convention.
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Property(x => x.ActionDate).HasColumnName("xActionDate");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Property(x => x.ActionID).HasColumnName("xActionID");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Property(x => x.LogID).HasColumnName("xLogID");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Property(x => x.PriUserID).HasColumnName("xPriUserID");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Property(x => x.ActionSourceID).HasColumnName("xActionSourceID");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Property(x => x.SecUserID).HasColumnName("xSecUserID");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Property(x => x.ActionIPAddr).HasColumnName("xActionIPAddr");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Property(x => x.ExtraComment).HasColumnName("xExtraComment");


                // Ignored properties are left out of the model, so they are neither read from nor
                // written to the table and hold only in-memory values.
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Ignore(x => x.Description);
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Ignore(x => x.IsError);
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Ignore(x => x.Group);
                // Because Id is excluded, EF's convention of choosing a property named Id as the
                // key cannot pick it for this entity.
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Ignore(x => x.Id);
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Ignore(x => x.Message);
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Ignore(x => x.PriUser);
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Ignore(x => x.SecUser);
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Ignore(x => x.SourceContent);
                modelBuilder.Entity<FENNOLIN.Entity.Log.ActionLog>().Ignore(x => x.Title);

                // Returns the builder it was given, so the caller can keep using the same
                // instance.
                return modelBuilder;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so any configuration exception reaches the caller with its
                // original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Configures ErrorLog against the error log table with one explicit column per property
        /// and no ignored properties, so every other public property is mapped by convention.
        /// </summary>
        private DbModelBuilder SeedErrorLog(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<ErrorLog>().ToTable("fxtb_Errlog");

                modelBuilder.Entity<FENNOLIN.Entity.Log.ErrorLog>().Property(x => x.RecUID).HasColumnName("xRecUID");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ErrorLog>().Property(x => x.CrDate).HasColumnName("xCrDate");
                // Not every column is the property name with an "x" prefix: ErrorMsg maps to
                // xErrMsg and ErrorDetail to xErrDetail. A new property therefore needs its exact
                // column name checked against the table.
                modelBuilder.Entity<FENNOLIN.Entity.Log.ErrorLog>().Property(x => x.ErrorMsg).HasColumnName("xErrMsg");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ErrorLog>().Property(x => x.ErrorDetail).HasColumnName("xErrDetail");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ErrorLog>().Property(x => x.ErrorGroup).HasColumnName("xErrGroup");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ErrorLog>().Property(x => x.ErrorLevel).HasColumnName("xErrLevel");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ErrorLog>().Property(x => x.SourceFile).HasColumnName("xSourceFile");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ErrorLog>().Property(x => x.StackTrace).HasColumnName("xStackTrace");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ErrorLog>().Property(x => x.Username).HasColumnName("xUsername");
                modelBuilder.Entity<FENNOLIN.Entity.Log.ErrorLog>().Property(x => x.RequestIp).HasColumnName("xRequestIp");

                return modelBuilder;
            }
            catch (Exception)
             {
                throw;
            }
        }

        /// <summary>
        /// Configures AddrBook against the contact address book table, renaming twelve properties
        /// and removing six from the model.
        /// </summary>
        private DbModelBuilder SeedAddrBook(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<AddrBook>().ToTable("fxtb_Contact_AddrBooks");

                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Property(x => x.ConnectionString).HasColumnName("xAddrBookConnString");
                // ConnectionType is stored in a column whose name ends in TypeID, and
                // QueryExpression below is stored in xQueryExpr. These shortened names must be
                // kept as written.
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Property(x => x.ConnectionType).HasColumnName("xAddrBookConnTypeID");
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Property(x => x.Desc).HasColumnName("xAddrBookDesc");
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Property(x => x.AddrBookID).HasColumnName("xAddrBookID");
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Property(x => x.AddrBookName).HasColumnName("xAddrBookName");
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Property(x => x.IsAddrBookExt).HasColumnName("xIsAddrBookExt");
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Property(x => x.IsDomainAddrBook).HasColumnName("xIsDomainAddrBook");
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Property(x => x.QueryExpression).HasColumnName("xQueryExpr");
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Property(x => x.UserID).HasColumnName("xUserID");
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Property(x => x.VisibilityID).HasColumnName("xVisibilityID");

                // The server address, form-based login flag and login domain, user and password
                // properties are ignored, so none of them is loaded from or saved to this table.
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Ignore(x => x.ServerAddress);
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Ignore(x => x.FBAEnabled);
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Ignore(x => x.LoginDomain);
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Ignore(x => x.LoginPassword);
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Ignore(x => x.LoginUserID);
                modelBuilder.Entity<FENNOLIN.Entity.Dir.AddrBook>().Ignore(x => x.PublicAddressBook);

                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Configures AgentCustomRule against the custom agent channel table and sets its key
        /// explicitly.
        /// </summary>
        private DbModelBuilder SeedAgentCustomRule(DbModelBuilder modelBuilder)
        {
            try
            {
                // CustomID does not match EF's key conventions, which look for Id or the type name
                // followed by Id. For that reason it is set as the primary key here; its column
                // name is given on the lines below.
                modelBuilder.Entity<AgentCustomRule>().ToTable("fxtb_Agents_Channels_Cust").HasKey(x => x.CustomID);

                modelBuilder.Entity<FENNOLIN.Entity.Fax.AgentCustomRule>().Property(x => x.AgentID).HasColumnName("xAgentID");
                modelBuilder.Entity<FENNOLIN.Entity.Fax.AgentCustomRule>().Property(x => x.AppendWith).HasColumnName("xAppendWith");
                modelBuilder.Entity<FENNOLIN.Entity.Fax.AgentCustomRule>().Property(x => x.ChannelID).HasColumnName("xChannelID");
                modelBuilder.Entity<FENNOLIN.Entity.Fax.AgentCustomRule>().Property(x => x.CustomID).HasColumnName("xCustomID");
                modelBuilder.Entity<FENNOLIN.Entity.Fax.AgentCustomRule>().Property(x => x.DialString).HasColumnName("xDialString");
                modelBuilder.Entity<FENNOLIN.Entity.Fax.AgentCustomRule>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<FENNOLIN.Entity.Fax.AgentCustomRule>().Property(x => x.ReplaceWith).HasColumnName("xReplaceWith");
                modelBuilder.Entity<FENNOLIN.Entity.Fax.AgentCustomRule>().Property(x => x.Seq).HasColumnName("xSeq");

                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Configures Approval against the approval request list table with nine explicitly named
        /// columns.
        /// </summary>
        private DbModelBuilder SeedApproval(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Approval>().ToTable("fxtb_ApprovalReqList");

                modelBuilder.Entity<FENNOLIN.Entity.Msg.Approval>().Property(x => x.ApprovalReqID).HasColumnName("xApprovalReqID");
                modelBuilder.Entity<FENNOLIN.Entity.Msg.Approval>().Property(x => x.ApprovedDate).HasColumnName("xApprovedDate");
                modelBuilder.Entity<FENNOLIN.Entity.Msg.Approval>().Property(x => x.AssignToUserID).HasColumnName("xAssignToUserID");
                modelBuilder.Entity<FENNOLIN.Entity.Msg.Approval>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<FENNOLIN.Entity.Msg.Approval>().Property(x => x.Desc).HasColumnName("xDesc");
                modelBuilder.Entity<FENNOLIN.Entity.Msg.Approval>().Property(x => x.FromUserID).HasColumnName("xFromUserID");
                modelBuilder.Entity<FENNOLIN.Entity.Msg.Approval>().Property(x => x.MessageID).HasColumnName("xMessageID");
                modelBuilder.Entity<FENNOLIN.Entity.Msg.Approval>().Property(x => x.Reply).HasColumnName("xReply");
                // Status is not stored as xStatus but as xReqStatus, so queries and migrations
                // against the table must use that name.
                modelBuilder.Entity<FENNOLIN.Entity.Msg.Approval>().Property(x => x.Status).HasColumnName("xReqStatus");

                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Configures BarCode against the message barcode table.
        /// </summary>
        private DbModelBuilder SeedBarCode(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<BarCode>().ToTable("fxtb_Messages_BarCodes");

                modelBuilder.Entity<FENNOLIN.Entity.Msg.BarCode>().Property(x => x.AppearInPage).HasColumnName("xAppearInPage");
                // BarCodeID matches EF's case-insensitive convention of the type name followed by
                // Id, so it can serve as the key by convention. Its column, however, is
                // xMsgBarCodeID rather than xBarCodeID.
                modelBuilder.Entity<FENNOLIN.Entity.Msg.BarCode>().Property(x => x.BarCodeID).HasColumnName("xMsgBarCodeID");
                modelBuilder.Entity<FENNOLIN.Entity.Msg.BarCode>().Property(x => x.BarCodeType).HasColumnName("xBarCodeType");
                modelBuilder.Entity<FENNOLIN.Entity.Msg.BarCode>().Property(x => x.BarCodeValue).HasColumnName("xBarCodeValue");
                modelBuilder.Entity<FENNOLIN.Entity.Msg.BarCode>().Property(x => x.MessageID).HasColumnName("xMessageID");

                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Configures BlackListEntry against the blacklist entries table, mapping six properties
        /// with no ignores. BLeID and BLpID keep their mixed-case spelling inside the column names.
        /// </summary>
        private DbModelBuilder SeedBlackListEntry(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<BlackListEntry>().ToTable("fxtb_BlackList_Entries");

                modelBuilder.Entity<FENNOLIN.Entity.Cfg.BlackListEntry>().Property(x => x.BLeID).HasColumnName("xBLeID");
                modelBuilder.Entity<FENNOLIN.Entity.Cfg.BlackListEntry>().Property(x => x.BLpID).HasColumnName("xBLpID");
                modelBuilder.Entity<FENNOLIN.Entity.Cfg.BlackListEntry>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<FENNOLIN.Entity.Cfg.BlackListEntry>().Property(x => x.DialString).HasColumnName("xDialString");
                modelBuilder.Entity<FENNOLIN.Entity.Cfg.BlackListEntry>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<FENNOLIN.Entity.Cfg.BlackListEntry>().Property(x => x.LastChgDate).HasColumnName("xLastChgDate");

                return modelBuilder;
            }
            catch (Exception)
            {
                // As in the other Seed methods, the catch only rethrows, so a failure surfaces to
                // the caller exactly as the builder raised it.
                throw;
            }
        }
    }
}
