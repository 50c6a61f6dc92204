/*
 * Maps four entity types of the Entity Framework 6 model to named database tables through the
 * fluent DbModelBuilder API, inside a context that also carries ASP.NET Identity tables keyed by
 * string. Each private method takes the builder, names the table for one entity type, and binds
 * that type's properties to column names that mostly add an "x" prefix to the property name. Each
 * method then hands back the same builder instance it received. The four methods configure
 * separate entity types, so none of them overrides the settings made by another, and the order in
 * which a caller runs them does not change the result.
 */
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.Msg;
using Microsoft.AspNet.Identity.EntityFramework;
using System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Configuration;

namespace FENNOLIN.Migration
{
    public partial class WelsaRixDbContext : IdentityDbContext<UserIdentity, Role, string, UserLogin, UserRole, UserClaim>
    {
        /// <summary>
        /// Configures Message against fxtb_Messages and returns the builder it was given. Each
        /// modelBuilder.Entity&lt;Message&gt;() call reaches the one configuration EF keeps for
        /// that type, so the table and column settings add up rather than replace one another.
        /// </summary>
        private DbModelBuilder SeedMessages(DbModelBuilder modelBuilder)
        {
            // Any exception raised by the fluent calls reaches the caller unchanged, because the
            // catch block rethrows with throw;, which keeps the original stack trace.
            try
            {
                // ToTable sets only the table name; no schema is passed, so the model's default
                // schema applies.
                modelBuilder.Entity<Message>().ToTable("fxtb_Messages");
                modelBuilder.Entity<Message>().Property(x => x.AttachStoragePath).HasColumnName("xAttachStoragePath");
                modelBuilder.Entity<Message>().Property(x => x.BillingCode).HasColumnName("xBillingCode");
                modelBuilder.Entity<Message>().Property(x => x.CompleteDate).HasColumnName("xCompleteDate");
                modelBuilder.Entity<Message>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<Message>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<Message>().Property(x => x.ExchRefCode).HasColumnName("xExchRefCode");
                modelBuilder.Entity<Message>().Property(x => x.FolderID).HasColumnName("xFolderID");
                modelBuilder.Entity<Message>().Property(x => x.IsPause).HasColumnName("xIsPause");
                modelBuilder.Entity<Message>().Property(x => x.IsPurge).HasColumnName("xIsPurge");
                modelBuilder.Entity<Message>().Property(x => x.IsViewable).HasColumnName("xIsViewable");
                modelBuilder.Entity<Message>().Property(x => x.MessageID).HasColumnName("xMessageID");
                modelBuilder.Entity<Message>().Property(x => x.MID).HasColumnName("xMID");
                // A column name is not always the property name with a prefix: MessageNo is stored
                // in xMsgNo, not xMessageNo, so renaming either side means editing this line by
                // hand.
                modelBuilder.Entity<Message>().Property(x => x.MessageNo).HasColumnName("xMsgNo");
                modelBuilder.Entity<Message>().Property(x => x.MsgTypeID).HasColumnName("xMsgTypeID");
                modelBuilder.Entity<Message>().Property(x => x.Note).HasColumnName("xNote");
                modelBuilder.Entity<Message>().Property(x => x.OverflowNote).HasColumnName("xOverflowNote");
                modelBuilder.Entity<Message>().Property(x => x.Priority).HasColumnName("xPriority");
                modelBuilder.Entity<Message>().Property(x => x.ScheduleDate).HasColumnName("xScheduleDate");
                modelBuilder.Entity<Message>().Property(x => x.SenderCompName).HasColumnName("xSenderCompName");
                modelBuilder.Entity<Message>().Property(x => x.SenderName).HasColumnName("xSenderName");
                modelBuilder.Entity<Message>().Property(x => x.SourceMessageID).HasColumnName("xSourceMessageID");
                modelBuilder.Entity<Message>().Property(x => x.StorageID).HasColumnName("xStorageID");
                modelBuilder.Entity<Message>().Property(x => x.Subject).HasColumnName("xSubject");
                modelBuilder.Entity<Message>().Property(x => x.UserID).HasColumnName("xUserID");
                modelBuilder.Entity<Message>().Property(x => x.WithMergeDoc).HasColumnName("xWithMergeDoc");
                // Properties whose names already begin with x map to a column of the same name, so
                // xExtDownloadCount goes to xExtDownloadCount with no second prefix. The explicit
                // call keeps that column name fixed even if the property is renamed.
                modelBuilder.Entity<Message>().Property(x => x.xExtDownloadCount).HasColumnName("xExtDownloadCount");
                modelBuilder.Entity<Message>().Property(x => x.xMsgRefNo).HasColumnName("xMsgRefNo");
                modelBuilder.Entity<Message>().Property(x => x.xPreSetAgentID).HasColumnName("xPreSetAgentID");
                modelBuilder.Entity<Message>().Property(x => x.xPreSetType).HasColumnName("xPreSetType");
                modelBuilder.Entity<Message>().Property(x => x.xPreSetValue).HasColumnName("xPreSetValue");
                return modelBuilder;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps MessagesTransactsType to fxtb_Messages_Transacts_Types with three prefixed columns.
        /// It uses the same return-the-builder pattern as SeedMessages.
        /// </summary>
        private DbModelBuilder SeedMessagesTransactsTypes(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<MessagesTransactsType>().ToTable("fxtb_Messages_Transacts_Types");
                modelBuilder.Entity<MessagesTransactsType>().Property(x => x.TransactAsTypeDesc).HasColumnName("xTransactAsTypeDesc");
                modelBuilder.Entity<MessagesTransactsType>().Property(x => x.TransactAsTypeID).HasColumnName("xTransactAsTypeID");
                modelBuilder.Entity<MessagesTransactsType>().Property(x => x.TransactAsTypeName).HasColumnName("xTransactAsTypeName");
                return modelBuilder;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps OBRoute to fxtb_Route_OB_Rules, binding each stored property to its column and
        /// keeping one property out of the table.
        /// </summary>
        private DbModelBuilder SeedOBRoute(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<OBRoute>().ToTable("fxtb_Route_OB_Rules");
                modelBuilder.Entity<OBRoute>().Property(x => x.AgentID).HasColumnName("xAgentID");
                modelBuilder.Entity<OBRoute>().Property(x => x.BoardID).HasColumnName("xBoardID");
                modelBuilder.Entity<OBRoute>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<OBRoute>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<OBRoute>().Property(x => x.IsRestrict).HasColumnName("xIsRestrict");
                modelBuilder.Entity<OBRoute>().Property(x => x.OBRouteID).HasColumnName("xOBRouteID");
                modelBuilder.Entity<OBRoute>().Property(x => x.OverridePriority).HasColumnName("xOverridePriority");
                modelBuilder.Entity<OBRoute>().Property(x => x.OverridePriorityEnable).HasColumnName("xOverridePriorityEnable");
                modelBuilder.Entity<OBRoute>().Property(x => x.PortAssignMethod).HasColumnName("xPortAssignMethod");
                modelBuilder.Entity<OBRoute>().Property(x => x.PortID).HasColumnName("xPortID");
                modelBuilder.Entity<OBRoute>().Property(x => x.Priority).HasColumnName("xPriority");
                // The credential properties use shortened column names: RemotePassword1 goes to
                // xRmtPwd1 and RemoteUsername1 to xRmtUsn1, and the second pair follows the same
                // form.
                modelBuilder.Entity<OBRoute>().Property(x => x.RemotePassword1).HasColumnName("xRmtPwd1");
                modelBuilder.Entity<OBRoute>().Property(x => x.RemotePassword2).HasColumnName("xRmtPwd2");
                modelBuilder.Entity<OBRoute>().Property(x => x.RemoteUsername1).HasColumnName("xRmtUsn1");
                modelBuilder.Entity<OBRoute>().Property(x => x.RemoteUsername2).HasColumnName("xRmtUsn2");
                modelBuilder.Entity<OBRoute>().Property(x => x.RouteByString).HasColumnName("xRouteByString");
                modelBuilder.Entity<OBRoute>().Property(x => x.ServerIP).HasColumnName("xServerIP");
                modelBuilder.Entity<OBRoute>().Property(x => x.ServerType).HasColumnName("xServerType");
                modelBuilder.Entity<OBRoute>().Property(x => x.ValidBeginTime).HasColumnName("xValidBeginTime");
                modelBuilder.Entity<OBRoute>().Property(x => x.ValidDay).HasColumnName("xValidDay");
                modelBuilder.Entity<OBRoute>().Property(x => x.ValidEndTime).HasColumnName("xValidEndTime");
                // DialString is excluded from the model, so EF neither reads nor writes it.
                // Without this call, EF convention could try to map it to a column named
                // DialString, and no mapping here provides one.
                modelBuilder.Entity<OBRoute>().Ignore(x => x.DialString);
                return modelBuilder;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps OBRouteAttempt to fxtb_Route_OB_Rules_Attempts. Many of its column names, such as
        /// xAgentID and xPortID, match those of OBRoute, which causes no clash because each entity
        /// has its own table.
        /// </summary>
        private DbModelBuilder SeedOBRouteAttempt(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<OBRouteAttempt>().ToTable("fxtb_Route_OB_Rules_Attempts");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.AgentID).HasColumnName("xAgentID");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.AttemptID).HasColumnName("xAttemptID");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.AttemptNo).HasColumnName("xAttemptNo");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.BoardID).HasColumnName("xBoardID");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.LastUpdDate).HasColumnName("xLastUpdDate");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.LastUsedDate).HasColumnName("xLastUsedDate");
                // xOBRouteID is the same column name that OBRoute.OBRouteID uses in
                // fxtb_Route_OB_Rules. This line sets only the column name and configures no
                // relationship between the two types.
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.OBRouteID).HasColumnName("xOBRouteID");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.PortAssignMethod).HasColumnName("xPortAssignMethod");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.PortID).HasColumnName("xPortID");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.RemotePassword1).HasColumnName("xRmtPwd1");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.RemotePassword2).HasColumnName("xRmtPwd2");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.RemoteUsername1).HasColumnName("xRmtUsn1");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.RemoteUsername2).HasColumnName("xRmtUsn2");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.ServerIP).HasColumnName("xServerIP");
                modelBuilder.Entity<OBRouteAttempt>().Property(x => x.ServerType).HasColumnName("xServerType");
                return modelBuilder;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
