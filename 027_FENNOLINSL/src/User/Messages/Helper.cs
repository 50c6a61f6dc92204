/*
 * Turns a details request for an entry in a message tree into either one display record or a list
 * of child tree nodes, choosing by the request's numeric category. GetDetails picks the path: it
 * calls InitDetails, which loads transaction or transmission details through the passed
 * IObjRetrieval and copies them into string fields, or it calls GetTvNode, which loads node lists
 * from an XML retrieval built per node ID. Dates are converted from UTC into the time zone stored
 * in the user context under CULTURE.TIME.ZONE. InitNotificationTransactionDetails repeats the
 * transaction mapping for details the caller already holds, and AppCode reads one application
 * setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using WelsaRix.Web.Localization;
using Global = WelsaRix.Web.Localization.Global;
using FENNOLIN.BL.Data;
using FENNOLIN.BL.UT.Val;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Uti;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Retr;

namespace FENNOLIN.SL.User.Messages
{
    /// <summary>
    /// Holds only static members and keeps no state between calls; each method gets its retrieval
    /// and user context as arguments or builds the retrieval it needs itself.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Gets the details(depends into category)
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="objRetrieval">The object retrieval.</param>
        /// <param name="authUserContext">The authentication user context.</param>
        /// <returns></returns>
        public static Object GetDetails(MessageViewer.DetailsQuery request, IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
        {
            var id = request.Id;
            var addr = request.Addr;
            var category = (int)request.Category;
            var cat = category.ToString();
            var isNotify = request.IsNotify;
            Object result = null;
            // Only the Info label changes anything: for category 1 or 2 with IsNotify false, the
            // address is replaced by request.Info; category 0 and every other case keep
            // request.Addr.
            switch (category == 0 ? "0" : (category == 1 || category == 2) && !isNotify ? "Info" : "AddrType")
            {
                case "Info":
                    // For category 2 this value later reaches InitDetails, where TRANSMIT parses
                    // it with Convert.ToInt32, so it must hold a whole number.
                    addr = request.Info;
                    break;
            }
            // Categories other than 0, 1, 2 and 4 match no branch and return null, as does
            // category 0, because InitDetails has no case for the MESSAGE control name.
            if (cat.Equals("0", StringComparison.InvariantCultureIgnoreCase))
                result = InitDetails("MESSAGE", id, addr, isNotify, objRetrieval, authUserContext);
            else if (cat.Equals("1", StringComparison.InvariantCultureIgnoreCase))
            {
                // Loads the transmission list for this ID, since GetTvNode treats category 1 as
                // the message category and filters the list by the integer value of
                // MVNodesType.Message unless that value is 0.
                var node = GetTvNode(id, cat, MessageViewer.MVNodesType.Message);
                if (node.Any())
                {
                    var notifycat = 4;
                    // Keeps only entries whose Category string is 4; the first such entry becomes
                    // the parent whose notification list is returned.
                    var parent = node.Where(a => a.Category.Equals(notifycat.ToString())).ToList();
                    if (parent.Any())
                    {
                        result = new List<TvNode>();
                        var nn = parent[0];
                        // Reads the IsNotify attribute of the chosen entry; the indexer lookup
                        // expects that attribute to be present on the node.
                        var nIsNotify = nn.Attributes["IsNotify"].ToBoolean();
                        var nRequest = new MessageViewer.DetailsQuery(nn.Value, nIsNotify, MessageViewer.MVNodesType.Transaction);
                        // Passing the entry's own Category, which is 4 after the filter above,
                        // makes GetTvNode return that entry's notification list rather than a
                        // transmission list.
                        result = GetTvNode(nn.Value, nn.Category, MessageViewer.MVNodesType.Message);
                    }
                }
            }
            else if (cat.Equals("2", StringComparison.InvariantCultureIgnoreCase))
            {
                // Returns an Attempt.Record built from the transmission identified by the ID and
                // the address, where the address is request.Info when IsNotify is false.
                result = InitDetails("TRANSMIT", id, addr, isNotify, objRetrieval, authUserContext);
                var node = GetTvNode(id, cat, MessageViewer.MVNodesType.Message);
            }
            else if (cat.Equals("4", StringComparison.InvariantCultureIgnoreCase))
            {
                var initStat = 1;
                // Category 4 looks up the transmission list under category 1, because GetTvNode
                // returns transmission entries only for categories 1 and 5.
                var node = GetTvNode(id, initStat.ConvertToString(), MessageViewer.MVNodesType.Message);
                if (node.Any())
                {
                    var notifycat = 4;
                    var parent = node.Where(a => a.Category.Equals(notifycat.ToString())).ToList();
                    if (parent.Any())
                    {
                        result = new List<TvNode>();
                        var nn = parent[0];
                        var nIsNotify = nn.Attributes["IsNotify"].ToBoolean();
                        var nRequest = new MessageViewer.DetailsQuery(nn.Value, nIsNotify, MessageViewer.MVNodesType.Transaction);
                        result = GetTvNode(nn.Value, nn.Category, MessageViewer.MVNodesType.Message);
                    }
                    else
                    {
                        // With no category 4 entry in the list, the transaction itself is shown as
                        // a Notification.Record built from the ID; an empty node list leaves the
                        // result null.
                        result = new Notification.Model();
                        result = InitDetails("TRANSACT", id, addr, isNotify, objRetrieval, authUserContext);
                    }
                }
            }
            // Callers receive a List of TvNode, a Notification.Record, an Attempt.Record or null,
            // so they must check the runtime type.
            return result;
        }

        /// <summary>
        /// Gets the details of message
        /// </summary>
        /// <param name="ctrl">The control.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="addr">The addr.</param>
        /// <param name="isNotify">if set to <c>true</c> [is notify].</param>
        /// <returns></returns>
        private static Object InitDetails(string ctrl, string id, string addr, bool isNotify, IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
        {
            Object result = null;
            var txtTransactStatus = string.Empty;
            var txtAddrTypeDef = string.Empty;
            var txtMsgType = string.Empty;
            // The user's time zone comes from the context key CULTURE.TIME.ZONE, and every date
            // written below is converted from UTC into it.
            var timezone = authUserContext["CULTURE.TIME.ZONE"].GetTimeZoneInfo();
            // Only TRANSACT and TRANSMIT are handled, so any other control name returns null.
            switch (ctrl)
            {
                case "TRANSACT":
                    result = new Notification.Record();
                    // The ID must parse as a 64 bit integer; Convert.ToInt64 throws a
                    // FormatException for non-numeric text.
                    var model = objRetrieval.GetTransactDetails(Convert.ToInt64(id));
                    // The status text is derived from the numeric status together with the trimmed
                    // stored status definition.
                    txtTransactStatus = model.TransactStatus.MessageStatus(model.TransactStatusDef.Trim());
                    txtAddrTypeDef = model.AddressTypeID.AddressType();
                    txtMsgType = model.MessageTypeID.MessageType();
                    ((Notification.Record)(result)).TxtAddrTypeDef = txtAddrTypeDef;
                    // DateTime.MinValue marks a transaction with no completion date yet, and in
                    // that case TxtCompDate is left unset instead of showing a converted minimum
                    // date.
                    if (model.CompleteDate != DateTime.MinValue)
                        ((Notification.Record)(result)).TxtCompDate = TimeZoneInfo.ConvertTimeFromUtc(model.CompleteDate, timezone).ToString();
                    ((Notification.Record)(result)).TxtCrDate = TimeZoneInfo.ConvertTimeFromUtc(model.CreateDate, timezone).ToString();
                    ((Notification.Record)(result)).TxtLocalCSID = model.LocalCSID;
                    ((Notification.Record)(result)).TxtMSgDisAddr = model.DisplayAddress.HidePassword("pwd");
                    ((Notification.Record)(result)).TxtMsgID = model.MessageID.ToString();
                    ((Notification.Record)(result)).TxtMsgNo = model.MessageNo.ToString();
                    ((Notification.Record)(result)).TxtMsgType = txtMsgType;
                    ((Notification.Record)(result)).TxtPageCount = model.InitPageCount.ToString();
                    ((Notification.Record)(result)).TxtPageSent = model.SentPageCount.ToString();
                    ((Notification.Record)(result)).TxtRecpCompName = model.RecpCompName;
                    ((Notification.Record)(result)).TxtRecpName = model.RecpName;
                    ((Notification.Record)(result)).TxtRemoteCSID = model.RemoteCSID;
                    ((Notification.Record)(result)).TxtTotalTransmitTime = model.TransmitTimeTotal.ToString();
                    ((Notification.Record)(result)).TxtTracking = model.TrackValue;
                    ((Notification.Record)(result)).TxtTransactID = model.TransactID.ToString();
                    ((Notification.Record)(result)).TxtTransactSeq = model.Sequence.ToString();
                    ((Notification.Record)(result)).TxtTransmitErrID = model.TransmitErrorID.ToString();
                    // Error details are first looked up by the error ID as text; if that finds
                    // nothing, the stored error text is tried, and if both fail an empty
                    // MsgErrorInfo is stored so the record never carries null error info.
                    var errInfo = DataRetrieval.GetMsgErrorInfo(model.TransmitErrorID.ToString());
                    if (errInfo == null)
                        errInfo = DataRetrieval.GetMsgErrorInfo(model.TransmitErrorInfo);
                    ((Notification.Record)(result)).MsgErrorInfo = (errInfo ?? new FENNOLIN.Entity.Msg.MsgErrorInfo());
                    ((Notification.Record)(result)).TxtTransmitSpeed = model.TransmitSpeed.ToString();
                    ((Notification.Record)(result)).TxtTransactTypeDef = model.TransactAsTypeDef;
                    ((Notification.Record)(result)).TxtTransactTypeID = model.TransactAsTypeID.ToString();
                    ((Notification.Record)(result)).TxtStatus = model.TransactStatus.ToString();
                    ((Notification.Record)(result)).TxtStatusDef = txtTransactStatus;
                    ((Notification.Record)(result)).TxtFaxDialString = model.FaxDialString.ToString();
                    // Only notification requests show the parent transaction row, filled with the
                    // parent transaction ID.
                    if (isNotify) 
                    {
                        ((Notification.Record)(result)).ShowRowParentXsact = true;
                        ((Notification.Record)(result)).TxtParentXsact = model.ParentTransactID.ToString();
                    }
                    break;
                case "TRANSMIT":
                    result = new Attempt.Record();
                    // The transmission is identified by the 64 bit ID together with the address
                    // parsed as a 32 bit integer.
                    var model1 = objRetrieval.GetTransmitDetails(Convert.ToInt64(id), Convert.ToInt32(addr));
                    txtTransactStatus = model1.TransmitStatus.MessageStatus();
                    ((Attempt.Record)(result)).TxtAgentID = model1.AgentID.ToString();
                    ((Attempt.Record)(result)).TxtAgentName = model1.AgentName.ToString();
                    ((Attempt.Record)(result)).TxtAttemptNo = model1.AttemptNo.ToString();
                    ((Attempt.Record)(result)).TxtBoardID = model1.BoardID;
                    ((Attempt.Record)(result)).TxtCallDuration = (model1.CallDuration.ToString() + " " + (Global.Common.IntervalSeconds));
                    ((Attempt.Record)(result)).TxtCalledNo = model1.CalledNumber;
                    ((Attempt.Record)(result)).TxtCallingNo = model1.CallingNumber;
                    // As in the transaction branch, an unfinished transmission keeps TxtCompDate
                    // unset, while the creation and schedule dates are always converted.
                    if(model1.CompleteDate != DateTime.MinValue)
                        ((Attempt.Record)(result)).TxtCompDate = TimeZoneInfo.ConvertTimeFromUtc(model1.CompleteDate, timezone).ToString();
                    ((Attempt.Record)(result)).TxtCompMode = model1.CompressionMode;
                    ((Attempt.Record)(result)).TxtCrDate = TimeZoneInfo.ConvertTimeFromUtc(model1.CrDate, timezone).ToString();
                    ((Attempt.Record)(result)).TxtErrID = model1.ErrorID.ToString();
                    // Uses the same fallback as the transaction branch: first the error ID, then
                    // the raw error text, then an empty MsgErrorInfo.
                    var errInfo1 = DataRetrieval.GetMsgErrorInfo(model1.ErrorID.ToString());
                    if (errInfo1 == null)
                        errInfo1 = DataRetrieval.GetMsgErrorInfo(model1.ErrorInfo);
                    ((Attempt.Record)(result)).MsgErrorInfo = (errInfo1 ?? new FENNOLIN.Entity.Msg.MsgErrorInfo());
                    ((Attempt.Record)(result)).TxtErrInfo = model1.ErrorInfo;
                    ((Attempt.Record)(result)).TxtMaxAttemptNo = model1.AttemptMaxNo.ToString();
                    ((Attempt.Record)(result)).TxtPageCount = model1.PageCountInit.ToString();
                    ((Attempt.Record)(result)).TxtPageSent = model1.PageCountSent.ToString();
                    ((Attempt.Record)(result)).TxtPortNo = model1.PortNo.ToString();
                    ((Attempt.Record)(result)).TxtProtocol = model1.FaxProtocol;
                    ((Attempt.Record)(result)).TxtRemoteCSID = model1.RemoteCSID;
                    ((Attempt.Record)(result)).TxtResolution = model1.FaxResolution;
                    ((Attempt.Record)(result)).TxtRouteInfo = model1.RoutingInfo;
                    ((Attempt.Record)(result)).TxtSchDate = TimeZoneInfo.ConvertTimeFromUtc(model1.ScheduleDate, timezone).ToString();
                    ((Attempt.Record)(result)).TxtServerIP = model1.ServerIP;
                    ((Attempt.Record)(result)).TxtStartPageNo = model1.StartPageNo.ToString();
                    ((Attempt.Record)(result)).TxtTranmissionID = model1.TransmitID.ToString();
                    ((Attempt.Record)(result)).TxtTranmissionStat = model1.TransmitStatus.ToString();
                    ((Attempt.Record)(result)).TxtTransactID = model1.TransactID.ToString();
                    ((Attempt.Record)(result)).TxtTransmissionStatDef = txtTransactStatus;
                    ((Attempt.Record)(result)).TxtTrSpeed = model1.TransmitSpeed.ToString();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Initializes the notification transaction details.
        /// </summary>
        /// <param name="transactDetail">The transact detail.</param>
        /// <param name="authUserContext">The authentication user context.</param>
        /// <returns></returns>
        public static Notification.Record InitNotificationTransactionDetails(XsactDetails transactDetail, IAuthUserContext authUserContext)
        {
            // Fills the same Notification.Record fields as the TRANSACT branch of InitDetails, but
            // from details the caller already loaded, and never sets the parent transaction row.
            var result = new Notification.Record();
            var txtTransactStatus = string.Empty;
            var txtAddrTypeDef = string.Empty;
            var txtMsgType = string.Empty;
            // Dates are converted from UTC into the time zone read from the user context key
            // CULTURE.TIME.ZONE.
            var timezone = authUserContext["CULTURE.TIME.ZONE"].GetTimeZoneInfo();
            txtTransactStatus = transactDetail.TransactStatus.MessageStatus(transactDetail.TransactStatusDef.Trim());
            txtAddrTypeDef = transactDetail.AddressTypeID.AddressType();
            txtMsgType = transactDetail.MessageTypeID.MessageType();
            result.TxtAddrTypeDef = txtAddrTypeDef;
            // A completion date equal to DateTime.MinValue means not completed, so TxtCompDate
            // stays unset.
            if (transactDetail.CompleteDate != DateTime.MinValue)
                result.TxtCompDate = TimeZoneInfo.ConvertTimeFromUtc(transactDetail.CompleteDate, timezone).ToString();
            result.TxtCrDate = TimeZoneInfo.ConvertTimeFromUtc(transactDetail.CreateDate, timezone).ToString();
            result.TxtLocalCSID = transactDetail.LocalCSID;
            result.TxtMSgDisAddr = transactDetail.DisplayAddress.HidePassword("pwd");
            result.TxtMsgID = transactDetail.MessageID.ToString();
            result.TxtMsgNo = transactDetail.MessageNo.ToString();
            result.TxtMsgType = txtMsgType;
            result.TxtPageCount = transactDetail.InitPageCount.ToString();
            result.TxtPageSent = transactDetail.SentPageCount.ToString();
            result.TxtRecpCompName = transactDetail.RecpCompName;
            result.TxtRecpName = transactDetail.RecpName;
            result.TxtRemoteCSID = transactDetail.RemoteCSID;
            result.TxtTotalTransmitTime = transactDetail.TransmitTimeTotal.ToString();
            result.TxtTracking = transactDetail.TrackValue;
            result.TxtTransactID = transactDetail.TransactID.ToString();
            result.TxtTransactSeq = transactDetail.Sequence.ToString();
            result.TxtTransmitErrID = transactDetail.TransmitErrorID.ToString();
            // Looks up error details by the error ID, then by the stored error text, and falls
            // back to an empty MsgErrorInfo.
            var errInfo = DataRetrieval.GetMsgErrorInfo(transactDetail.TransmitErrorID.ToString());
            if (errInfo == null)
                errInfo = DataRetrieval.GetMsgErrorInfo(transactDetail.TransmitErrorInfo);
            result.MsgErrorInfo = errInfo ?? new MsgErrorInfo();
            result.TxtTransmitSpeed = transactDetail.TransmitSpeed.ToString();
            result.TxtTransactTypeDef = transactDetail.TransactAsTypeDef;
            result.TxtTransactTypeID = transactDetail.TransactAsTypeID.ToString();
            result.TxtStatus = transactDetail.TransactStatus.ToString();
            result.TxtStatusDef = txtTransactStatus;
            result.TxtFaxDialString = transactDetail.FaxDialString.ToString();
            return result;
        }

        /// <summary>
        /// Gets the tv node.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <param name="category">The category.</param>
        /// <param name="nodeType">Type of the node.</param>
        /// <returns></returns>
        public static List<TvNode> GetTvNode(string nodeId, string category, MessageViewer.MVNodesType nodeType = MessageViewer.MVNodesType.Message)
        {
            // Stays null for any category other than 1, 4 or 5, so callers that call Any on the
            // result must pass one of those.
            List<TvNode> result = null;
            // A new XML retrieval is created for each call, keyed by the node ID converted to a 64
            // bit integer.
            var retr = ProviderBP.CreateXmlRetrieval(nodeId.ConvertToInt64());
            var messageCat = 1;
            var notificationCat = 5;
            // Categories 1 and 5 both return the transmission list; category 4 returns the
            // notification list instead.
            if (category.Equals(messageCat.ToString()) || category.Equals(notificationCat.ToString()))
            {
                var xmitTvNode = retr.GetXmitList();
                var cat = (int)nodeType;
                // A node type whose integer value is 0 turns the filter off; any other value keeps
                // only entries whose Category string equals that number, and an empty list is
                // returned unfiltered.
                if (cat != 0 && xmitTvNode.Any())
                    xmitTvNode = xmitTvNode.Where(a => a.Category.Equals(cat.ToString())).ToList();
                result = xmitTvNode;
            }
            else
            {
                var notifyCat = 4;
                if (category.Equals(notifyCat.ToString()))
                    result = retr.GetNotifyList();
            }
            // Returns the list from the retrieval object as is, or a new filtered list when the
            // type filter applied.
            return result;
        }

        /// <summary>
        /// Gets the authentication/application code
        /// </summary>
        public static string AppCode
        {
            get
            {
                // Reads the appCode entry from the application settings; the indexer gives null
                // when the key is missing.
                var result = WebConfigurationManager.AppSettings["appCode"];
                // A missing setting therefore yields an empty string, so callers never receive
                // null.
                return result == null ? string.Empty : result;
            }
        }
    }
}
