/*
 * Carries out user-requested operations on stored messages, their transactions and their
 * transmissions: moving between folders, deleting, forwarding, assigning, cancelling, pausing,
 * resuming, retrying, marking read, downloading, printing, replying to approvals, and resetting or
 * rescheduling queued transmissions. Each instance holds one caller context (acting user, optional
 * delegator, IP address, culture, connection string) fixed at construction, and each public method
 * builds its own business-layer and retrieval providers from that context. When the instance is
 * delegated, ownership-sensitive calls use the delegator's ID, while the acting user's ID is still
 * passed as the logger, and most operations write a delegation trail entry through
 * CreateDelgHistory instead of, or beside, the message history. Cancel operations return endpoint
 * strings of six "||"-separated fields to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FENNOLIN.BL;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Msg;
using FENNOLIN;
using static FENNOLIN.BL.ProviderBL;
using FENNOLIN.Entity.Doc;
using FENNOLIN.BP.Msg;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.Log;
using log4net;
using System.IO;
using System.Reflection;
using LoggerManager = FENNOLIN.Log.LoggerManager;

namespace FENNOLIN.BP.Helper
{
    /// <summary>
    /// Keeps no state between calls beyond the constructor-supplied context, so one instance can
    /// run several actions in sequence against the same user, delegator and connection.
    /// </summary>
    internal class MsgAction
    {
        /// <summary>
        /// Only meaningful when _IsDelegated is true; the four-argument constructor leaves it at 0.
        /// </summary>
        private readonly long _DelegatorID;
        private readonly long _UserID;
        /// <summary>
        /// Decides, throughout the class, whether ownership lookups and moves use _DelegatorID or
        /// _UserID, and whether a delegation trail entry is written.
        /// </summary>
        private readonly bool _IsDelegated;
        private readonly string _IPAddress = string.Empty;
        private readonly string _Culture = string.Empty;
        /// <summary>
        /// Loaded once at construction and handed to every MsgManager created here; when delegated
        /// it is the delegator's record, not the acting user's.
        /// </summary>
        private readonly User _User;
        /// <summary>
        /// Assigned only in the constructors, then passed to every provider factory and logger
        /// call.
        /// </summary>
        private DbConnectionString _ConnStr;
        private static ILog logger = LogManager.GetLogger(typeof(MsgAction));
        /// <summary>
        /// In a static field initializer the current method is the type's static constructor, so
        /// its declaring type is MsgAction and this resolves to the same logger name as the field
        /// above.
        /// </summary>
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Delegated form: userID is the person acting and delegatorID the person acted for.
        /// </summary>
        public MsgAction(long userID, long delegatorID, bool isDelegated, string ipAddr, string culture, DbConnectionString connStr)
        {
            _UserID = userID;
            _DelegatorID = delegatorID;
            _IsDelegated = isDelegated;
            _IPAddress = ipAddr;
            _Culture = culture;
            // Fetches the principal's record, not the actor's, when delegated: userID 5 acting for
            // delegatorID 9 loads user 9 into _User. The result is stored as returned.
            _User = Retrieval.GetUserByID(_IsDelegated ? delegatorID : userID, connStr);
            _ConnStr = connStr;
        }

        /// <summary>
        /// Non-delegated form: _IsDelegated stays false, so every "_IsDelegated ? _DelegatorID :
        /// _UserID" choice resolves to userID and no delegation entries are written by the other
        /// methods.
        /// </summary>
        public MsgAction(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            _UserID = userID;
            _IPAddress = ipAddr;
            _Culture = culture;
            _User = Retrieval.GetUserByID(userID, connStr);
            _ConnStr = connStr;
        }

        /// <summary>
        /// Runs ExeActionMsg on each message in order, then updates the effective owner's record.
        /// Only Cancel produces endpoints, so the returned list is empty for every other action. An
        /// exception on one message stops the loop, leaving earlier messages already processed.
        /// </summary>
        public List<string> ExeActionMsgList(ActionType actionType, List<FENNOLIN.Entity.Msg.Owner> msgList, List<long> userList)
        {
            List<string> lstEndpoint = new List<string>();
            foreach (FENNOLIN.Entity.Msg.Owner msg in msgList)
            {
                List<string> lstEndpoints = ExeActionMsg(actionType, msg, userList);
                // ExeActionMsg only fills its list for Cancel, so this filter keeps the cancel
                // endpoints of all messages in one flat list.
                if (actionType == ActionType.Cancel)
                {
                    lstEndpoint.AddRange(lstEndpoints);
                }
                // The numeric update type is passed through to IMessageBL.UpdateOwner unchanged: 2
                // for ForwardToUser, 0 for all other actions.
                int updateType = 0;
                if (actionType == ActionType.ForwardToUser)
                {
                    updateType = 2;
                }
                UpdateMsgOwner(msg.MessageID, true, updateType);
            }
            return lstEndpoint;
        }

        /// <summary>
        /// Moves each listed message to folderID. A target of sys_FAILED switches the owner code to
        /// "SYS", except that an inbound message whose first transaction's canonical address is
        /// blacklisted is diverted to usr_SPAM with owner "USR". The providers are created once and
        /// reused for the whole list.
        /// </summary>
        public void MoveMsgList(List<FENNOLIN.Entity.Msg.Owner> msgList, int folderID)
        {
            IMessageBL msgBL = CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            IMsgRetrieval retrieval = CreateMsgRetrProvider(_ConnStr);
            string owner = "USR";

            if (folderID == (int)MessageFolder.sys_FAILED)
            {
                owner = "SYS";
            }

            foreach (var msg in msgList)
            {
                // Per-message copies, so that one message's diversion to spam does not carry over
                // to the next message in the list.
                int msgFolderID = folderID;
                string msgOwner = owner;
                // Read before the move, and used both for the inbound-type check and for the
                // delegated history text.
                FENNOLIN.Entity.Msg.MsgDetails messageDetails = retrieval.GetMessageInfoByID(msg.MessageID);

                //Handle Spam
                if (msgFolderID == (int)MessageFolder.sys_FAILED && messageDetails.MessageTypeID == (int)MsgType.Inbound)
                {
                    // The spam check looks only at the message's first transaction and its
                    // canonical address.
                    Transact xact = retrieval.GetXsactByID(retrieval.Get1stXsactIDByMsg(msg.MessageID));

                    // The blacklist is checked for _UserID, while the move below is made for the
                    // delegator when delegated.
                    if (MsgHelper.IsBlackListed(_UserID, xact.CanonicalAddr, _ConnStr, (int)MsgType.Inbound))
                    {
                        msgFolderID = (int)MessageFolder.usr_SPAM;
                        msgOwner = "USR";
                    }

                }
                // The last argument identifies the caller's own copy of the message, taken from
                // the Owner entry as supplied.
                msgBL.MoveMessage(msg.MessageID, msgFolderID, msgOwner, _IsDelegated ? _DelegatorID : _UserID, msg.UserMsgID);

                // Exactly one trail is written per message: a delegation entry when delegated,
                // otherwise a message history entry whose type depends on whether the final folder
                // is Trash.
                if (_IsDelegated)
                {
                    HandleMoveActionDelegatedMessage(msgFolderID, messageDetails);
                }
                else
                {
                    //MessageHisory Log Trail
                    LoggerManager.LogMessageHistory((msgFolderID == (int)MessageFolder.usr_TRASH) ? (int)MessageHistoryType.MoveToTrashFolder : (int)MessageHistoryType.MoveToFolder, _UserID, string.Empty, string.Empty, msg.MessageID, _ConnStr);
                }
            }
        }

        /// <summary>
        /// Single-message form of MoveMsgList; here the spam diversion overwrites the folderID and
        /// owner parameters themselves, which is safe because only one message is handled.
        /// </summary>
        public void MoveMsg(FENNOLIN.Entity.Msg.Owner msg, int folderID)
        {
            IMessageBL msgBL = CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            IMsgRetrieval retrieval = CreateMsgRetrProvider(_ConnStr);
            string owner = "USR";

            if (folderID == (int)MessageFolder.sys_FAILED)
            {
                owner = "SYS";
            }

            // Fetched for every target folder, because the delegated branch needs the message
            // number even when no spam check runs.
            FENNOLIN.Entity.Msg.MsgDetails messageDetails = retrieval.GetMessageInfoByID(msg.MessageID);

            //Handle Spam
            if (folderID == (int)MessageFolder.sys_FAILED)
            {
                // The literal 2 here plays the role that MsgType.Inbound plays in MoveMsgList,
                // limiting the spam check to received messages.
                if (messageDetails.MessageTypeID == 2)
                {

                    // Same first-transaction lookup as in MoveMsgList.
                    Transact xact = retrieval.GetXsactByID(retrieval.Get1stXsactIDByMsg(msg.MessageID));

                    // A blacklist hit changes both the target folder and the owner code, so the
                    // message lands in the user-owned Spam folder rather than the system-owned
                    // Failed one.
                    if (MsgHelper.IsBlackListed(_UserID, xact.CanonicalAddr, _ConnStr, (int)MsgType.Inbound))
                    {
                        folderID = (int)MessageFolder.usr_SPAM;
                        owner = "USR";
                    }
                }
            }
            // The owner passed is the delegator when delegated, so the move affects the
            // principal's copy of the message.
            msgBL.MoveMessage(msg.MessageID, folderID, owner, _IsDelegated ? _DelegatorID : _UserID, msg.UserMsgID);

            // With the folder possibly rewritten to usr_SPAM above, the history and delegation
            // entries record the folder actually used.
            if (_IsDelegated)
            {
                HandleMoveActionDelegatedMessage(folderID, messageDetails);
            }
            else
            {
                //MessageHisory Log Trail
                LoggerManager.LogMessageHistory((folderID == (int)MessageFolder.usr_TRASH) ? (int)MessageHistoryType.MoveToTrashFolder : (int)MessageHistoryType.MoveToFolder, _UserID, string.Empty, string.Empty, msg.MessageID, _ConnStr);
            }
        }

        /// <summary>
        /// Executes one action on one message and sets ltID, the action trail type that is used
        /// only for the delegation entry written after the switch. Most branches also log a message
        /// history entry themselves. Returns endpoint strings only for Cancel; every other branch
        /// returns an empty list. Exceptions propagate unchanged.
        /// </summary>
        public List<string> ExeActionMsg(ActionType actionType, FENNOLIN.Entity.Msg.Owner msg, List<long> userList)
        {
            List<string> lstEndpoints = new List<string>();

            try
            {
                var msgBL = CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                int ltID = 0;
                // Effective owner ID for all business-layer calls below; the acting user's ID is
                // still used for history logging.
                long delegatorID = _IsDelegated ? _DelegatorID : _UserID;

                switch (actionType)
                {
                    // Purges the message from the store, then deletes each physical file the purge
                    // reports, using the path and login fields from the returned row.
                    case ActionType.DeletePermanent:
                        var BLpurge = CreatePurgeProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                        var bp = ProviderBP.CreatePurger(_IPAddress, _ConnStr);

                        // The purge runs for the effective owner and this owner's message entry,
                        // and returns the files that must be removed afterwards.
                        var files = BLpurge.ExePurgeByMsg(_IsDelegated ? _DelegatorID : _UserID, msg.UserMsgID, msg.MessageID, true, false);
                        if (files.Any())
                        {
                            foreach (dynamic item in files)
                            {
                                // Each row is read as a string-keyed dictionary; a missing key or
                                // a null value throws here and aborts deletion of the remaining
                                // files.
                                IDictionary<string, dynamic> file = (IDictionary<string, dynamic>)item;
                                string filePath = file["xFilePath"].ToString().Trim();
                                string loginName = file["xLoginName"].ToString().Trim();
                                string loginPwd = file["xLoginPwd"].ToString().Trim();

                                bp.DeleteFile(filePath, loginName, loginPwd);
                            }
                        }

                        ltID = (int)ActionTrailType.MessageDeletedPermanently;
                        LoggerManager.LogMessageHistory((int)MessageHistoryType.MessageDeletedPermanently, _UserID, string.Empty, string.Empty, msg.MessageID, _ConnStr);
                        break;
                    // Uses the ATTACH_OWNER action with target user 0, then records the message
                    // history as a move to the Trash folder.
                    case ActionType.DeleteFromTrash:
                        msgBL.ExeMsgAction((int)MsgActionType.ATTACH_OWNER, msg.MessageID, delegatorID, 0, msg.UserMsgID);
                        ltID = (int)ActionTrailType.MessageDeletedPermanently;
                        LoggerManager.LogMessageHistory((int)MessageHistoryType.MoveToTrashFolder, _UserID, string.Empty, string.Empty, msg.MessageID, _ConnStr);
                        break;
                    // Forwards to each ID in userList: a plain user receives the message directly,
                    // while any other user type is treated as a group and each member in its
                    // GroupEntryList receives it.
                    case ActionType.ForwardToUser:
                        foreach (long usrID in userList)
                        {
                            User usr = Retrieval.GetUserByID(usrID, _ConnStr);
                            if (usr != null)
                            {
                                //If target is user, sends to user
                                if (usr.UserTypeID == (int)UserType.USER)
                                {
                                    msgBL.ExeMsgAction((int)MsgActionType.FORWARD_OWNER, msg.MessageID, delegatorID, usrID, msg.UserMsgID);
                                }
                                else
                                {
                                    //If target is group, sends to every member of the group
                                    foreach (UserGroupEntry usrGrp in usr.GroupEntryList)
                                    {
                                        msgBL.ExeMsgAction((int)MsgActionType.FORWARD_OWNER, msg.MessageID, delegatorID, usrGrp.UserID, msg.UserMsgID);
                                    }
                                }
                            }
                            else
                            {
                                // An unknown ID aborts the loop, but recipients earlier in the
                                // list have already been forwarded to.
                                throw new GARTEVIOException((int)ErrorType.UserNotFound, "User not found");
                            }
                        }

                        //Update User Message
                        UpdateMsgOwner(msg.MessageID, true, 2);

                        ltID = (int)ActionTrailType.MessageForwarded;
                        // The count is of entries in userList, not of people reached: forwarding
                        // to one group of four members logs "Forward to 1 user(s).".
                        LoggerManager.LogMessageHistory((int)MessageHistoryType.MessageForwarded, _UserID, string.Empty, string.Format("Forward to {0} user(s).", userList.Count), msg.MessageID, _ConnStr);
                        break;
                    // The business layer cancels the message and returns one row per endpoint
                    // involved; each becomes
                    // "ServerIP||PortNo||MessageID||EFDR||ConfigurationPath||ServerPort".
                    case ActionType.Cancel:
                        var cancelList = msgBL.ExeCancelMsgAction(msg.MessageID, delegatorID, msg.UserMsgID);
                        if (cancelList.Count() > 0)
                        {
                            foreach (dynamic item in cancelList)
                            {
                                IDictionary<string, dynamic> list = (IDictionary<string, dynamic>)item;
                                // Only the first two fields are trimmed; the message ID is taken
                                // from the Owner entry, not from the row.
                                lstEndpoints.Add(string.Format("{0}||{1}||{2}||{3}||{4}||{5}",
                                    list["xServerIP"].ToString().Trim(),
                                    list["xPortNo"].ToString().Trim(),
                                    msg.MessageID.ToString(),
                                    list["xEFDR"].ToString(),
                                    list["xConfigurationPath"].ToString(),
                                    list["xServerPort"].ToString()));
                            }
                        }
                        ltID = (int)ActionTrailType.MessageCancelled;
                        LoggerManager.LogMessageHistory((int)MessageHistoryType.MoveToCancelledList, _UserID, string.Empty, string.Empty, msg.MessageID, _ConnStr);
                        break;
                    // Target user 0 because a pause concerns only the message itself.
                    case ActionType.Pause:
                        msgBL.ExeMsgAction((int)MsgActionType.PAUSE, msg.MessageID, delegatorID, 0, msg.UserMsgID);
                        ltID = (int)ActionTrailType.MessagePaused;
                        LoggerManager.LogMessageHistory((int)MessageHistoryType.MoveToHoldList, _UserID, string.Empty, string.Empty, msg.MessageID, _ConnStr);
                        break;
                    // RESUME returns a "approverID|action" string. When the action part equals
                    // DO_TRANSMIT, a positive approver ID sends that approver an approval request,
                    // and otherwise transmission continues directly. For example
                    // "42|<DO_TRANSMIT>" emails approver 42, while "|<DO_TRANSMIT>" resumes
                    // sending.
                    case ActionType.Resume:
                        var rslt = msgBL.ExeMsgAction((int)MsgActionType.RESUME, msg.MessageID, delegatorID, 0, msg.UserMsgID);
                        var rsltArray = rslt.Split('|');
                        // A blank second field is read as 0, so neither follow-up runs and only
                        // the logging happens.
                        if ((string.IsNullOrWhiteSpace(rsltArray[1]) ? 0 : Convert.ToInt32(rsltArray[1].Trim())) == (int)DefinedMsgAction.DO_TRANSMIT)
                        {
                            // A blank approver field becomes 0 and falls through to direct
                            // transmission.
                            long msgApprover = string.IsNullOrWhiteSpace(rsltArray[0]) ? 0 : Convert.ToInt64(rsltArray[0].Trim());
                            if (msgApprover > 0)
                            {
                                IXporter xporter = new Xporter(_ConnStr);
                                xporter.SendAdhocEmail(msgApprover, _UserID, AdhocType.APPROVALREQUEST, msg.MessageID, true);

                            }
                            else
                            {
                                // Uses _User, which is the delegator's record when delegated.
                                MsgManager msgManager = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);
                                msgManager.ContinueTransmission(msg.MessageID, true, MsgTypes.Send, false);
                            }
                        }
                        ltID = (int)ActionTrailType.MessageResumed;
                        LoggerManager.LogMessageHistory((int)MessageHistoryType.MoveToRenderedList, _UserID, string.Empty, string.Empty, msg.MessageID, _ConnStr);
                        break;
                    // AssignMsg throws after redirecting to every eligible target if any target
                    // already owned the message, so the trail and history below are skipped in
                    // that case.
                    case ActionType.Assign:
                        AssignMsg(msgBL, msg, userList);

                        ltID = (int)ActionTrailType.MessageAssigned;
                        // As with forwarding, the count is of userList entries, not of group
                        // members.
                        LoggerManager.LogMessageHistory((int)MessageHistoryType.MessageRedirected, _UserID, string.Empty, string.Format("Assigned to {0} user(s).", userList.Count), msg.MessageID, _ConnStr);
                        break;
                    // Retries the failed message; the last argument is false here and true only
                    // for Resend.
                    case ActionType.RetryFailed:
                        MsgManager mgMsgAction = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);
                        mgMsgAction.ContinueTransmission(msg.MessageID, true, MsgTypes.Retry, false);

                        ltID = (int)ActionTrailType.MessageRetry;
                        LoggerManager.LogMessageHistory((int)MessageHistoryType.MessageResent, _UserID, string.Empty, string.Empty, msg.MessageID, _ConnStr);
                        break;
                    // Unlike RetryFailed, no message history entry is written here; only the
                    // delegation entry below records a resend.
                    case ActionType.Resend:
                        MsgManager mgMsgResend = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);
                        mgMsgResend.ContinueTransmission(msg.MessageID, true, MsgTypes.Resend, true);

                        ltID = (int)ActionTrailType.MessageResend;
                        break;
                    // No message history entry is written for this branch either.
                    case ActionType.RetryNotify:
                        MsgManager mgMsgRetryNotify = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);
                        mgMsgRetryNotify.ContinueTransmission(msg.MessageID, true, MsgTypes.RetryNotify, false);

                        ltID = (int)ActionTrailType.MessageRetryNotify;
                        break;
                    case ActionType.ResendAllNotify:
                        MsgManager mgMsgResendNotify = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);
                        mgMsgResendNotify.ContinueTransmission(msg.MessageID, true, MsgTypes.ResendNotify, false);

                        ltID = (int)ActionTrailType.MessageResendNotify;
                        break;
                    // Unlisted actions do nothing but still reach the delegation step below with
                    // trail type 0.
                    default:
                        ltID = 0;
                        break;
                }

                // Every handled action, including those that wrote no message history, gets a
                // delegation entry when delegated.
                if (_IsDelegated)
                {
                    CreateDelgHistory(msg.MessageID, ltID);
                }
            }
            catch (GARTEVIOException)
            {
                // Rethrown as is, so callers receive the original exception and stack trace.
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }

            return lstEndpoints;
        }
        /// <summary>
        /// Builds one combined file for all listed messages, then writes an action trail, owner
        /// update, message history entry and, when delegated, a delegation entry for every message.
        /// A null file or an exception is logged as critical and not rethrown; the method then
        /// returns null after still recording failure trail entries.
        /// </summary>
        public byte[] PrintLocalMsgList(List<long> msgList, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage)
        {
            byte[] stream = null;
            bool isFailed = false;

            try
            {
                // Requested for the effective owner; skipBrokenPage is forwarded to the file
                // builder.
                stream = MsgBytes.GetMultiMsgFileInBytes(_IsDelegated ? _DelegatorID : _UserID, msgList, fileType, skipBrokenPage, _ConnStr);
                if (stream == null)
                {
                    isFailed = true;
                }
            }
            catch (System.Exception ex)
            {
                // Swallowed so that the per-message trail below is still written with the failure
                // types.
                isFailed = true;
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BL_PROCESS, ErrorLevel.CRITICAL);
            }

            IMsgRetrieval retrieval = CreateMsgRetrProvider(_ConnStr);

            foreach (var msgID in msgList)
            {
                // The action trail is keyed by the message's first transaction (sequence 1), not
                // by the message ID.
                long xsactID = retrieval.GetXsactIDByMsgAndSeq(msgID, 1);
                // Picks one of four trail types: failed TIF gives FailPrintTifLocal, failed PDF
                // FailPrintPdfLocal, and successful ones MessagePrintTifLocal or
                // MessagePrintPdfLocal.
                LoggerManager.LogActionTrail(_ConnStr, isFailed ?
                       (fileType == DownloadFileType.TIF ? (int)ActionTrailType.FailPrintTifLocal : (int)ActionTrailType.FailPrintPdfLocal) :
                       (fileType == DownloadFileType.TIF ? (int)ActionTrailType.MessagePrintTifLocal : (int)ActionTrailType.MessagePrintPdfLocal),
                        _UserID, _IsDelegated ? _DelegatorID.ToString() : _UserID.ToString(), xsactID.ToString(), _IPAddress);
                // Update type 3 is written for every message, whether the print succeeded or not.
                UpdateMsgOwner(msgID, true, 3);
                //MessageHistory
                LoggerManager.LogMessageHistory((fileType == DownloadFileType.TIF ? (int)MessageHistoryType.MessagePrintTIFLocal : (int)MessageHistoryType.MessagePrintPDFLocal), _UserID, string.Empty, string.Empty, msgID, _ConnStr);

                // The delegation entry records a download, not a print.
                if (_IsDelegated)
                {
                    CreateDelgHistory(msgID, (int)ActionTrailType.MessageDownloaded);
                }


            }
            // Either the combined file or null, never a partial result.
            return stream;
        }

        /// <summary>
        /// Single-transaction form of PrintLocalMsgList, with the same failure handling: errors are
        /// logged, trail entries are still written, and null is returned on failure.
        /// </summary>
        public byte[] PrintLocalXsact(long xsactID, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage)
        {
            byte[] stream = null;
            bool isFailed = false;

            try
            {
                long userID = _IsDelegated ? _DelegatorID : _UserID;
                // isMsg is false, so id is treated as a transaction ID; deselectPages and
                // skipBrokenPage are forwarded, and isPrint is true.
                stream = MsgBytes.GetMsgFileInBytes(xsactID, userID, false, fileType, deselectPages, skipBrokenPage, true, _ConnStr);
                if (stream == null)
                {
                    isFailed = true;
                }
            }
            catch (System.Exception ex)
            {
                isFailed = true;
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BL_PROCESS, ErrorLevel.CRITICAL);
            }
            //ActionTrail
            LoggerManager.LogActionTrail(_ConnStr, isFailed ?
                   (fileType == DownloadFileType.TIF ? (int)ActionTrailType.FailPrintTifLocal : (int)ActionTrailType.FailPrintPdfLocal) :
                   (fileType == DownloadFileType.TIF ? (int)ActionTrailType.MessagePrintTifLocal : (int)ActionTrailType.MessagePrintPdfLocal),
                    _UserID, _IsDelegated ? _DelegatorID.ToString() : _UserID.ToString(), xsactID.ToString(), _IPAddress);
            // isMsgID false makes UpdateMsgOwner look up the message that owns this transaction
            // first.
            UpdateMsgOwner(xsactID, false, 3);

            //MessageHistory
            LoggerManager.LogMessageHistory((fileType == DownloadFileType.TIF ? (int)MessageHistoryType.MessagePrintTIFLocal : (int)MessageHistoryType.MessagePrintPDFLocal), _UserID, string.Empty, string.Empty, xsactID, _ConnStr);

            if (_IsDelegated)
            {
                CreateDelgHistory(xsactID, (int)ActionTrailType.MessageDownloaded);
            }
            return stream;
        }

        /// <summary>
        /// Download overload; passes isPrint false.
        /// </summary>
        public byte[] GetMsgFile(long id, bool isMsg, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage)
        {
            return GetMsgFile(id, isMsg, fileType, deselectPages, skipBrokenPage, false);
        }

        /// <summary>
        /// Fetches a message or transaction file for download and records the attempt. A null
        /// result is turned into an exception so it is logged as critical like any other failure;
        /// the method never throws for these, and returns null when the fetch failed.
        /// </summary>
        public byte[] GetMsgFile(long id, bool isMsg, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage, bool isPrint)
        {
            byte[] stream = null;
            bool isFailed = false;
            try
            {
                stream = MsgBytes.GetMsgFileInBytes(id, _IsDelegated ? _DelegatorID : _UserID, isMsg, fileType, deselectPages, skipBrokenPage, isPrint, _ConnStr);
                if (stream == null)
                {
                    // Caught immediately below; the exception only serves to log the missing file.
                    throw new System.Exception("File not found!");
                }
            }
            catch (System.Exception ex)
            {
                isFailed = true;
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BL_PROCESS, ErrorLevel.CRITICAL);
            }

            // The trail reference is the transaction ID: used as is for a transaction, or looked
            // up as the first transaction (sequence 1) of a message.
            string strID = id.ToString();
            if (isMsg)
            {
                strID = CreateMsgRetrProvider(_ConnStr).GetXsactIDByMsgAndSeq(id, 1).ToString();
            }
            LoggerManager.LogActionTrail(_ConnStr, isFailed ?
                   (fileType == DownloadFileType.TIF ? (int)ActionTrailType.FailDownloadTif : (int)ActionTrailType.FailDownloadPdf) :
                   (fileType == DownloadFileType.TIF ? (int)ActionTrailType.MessageDownloadTif : (int)ActionTrailType.MessageDownloadPdf),
                    _UserID, _IsDelegated ? _DelegatorID.ToString() : _UserID.ToString(), strID, _IPAddress);
            //MessageHistory
            LoggerManager.LogMessageHistory(fileType == DownloadFileType.TIF ? (int)MessageHistoryType.MessageDownloadTIF : (int)MessageHistoryType.MessageDownloadPDF, _UserID, string.Empty, string.Empty, id, _ConnStr);

            // Downloads are recorded in the delegation trail as MessageViewed.
            if (_IsDelegated)
            {
                CreateDelgHistory(id, (int)ActionTrailType.MessageViewed);
            }
            return stream;
        }
        /// <summary>
        /// Redirects the message to each listed user, or to each member of a listed group. Targets
        /// that already own the message are skipped and collected, and after all others have been
        /// redirected a single exception names them. For a group, the group's name is collected
        /// once per owning member, so two owning members list it twice.
        /// </summary>
        private void AssignMsg(IMessageBL msgBL, FENNOLIN.Entity.Msg.Owner msg, List<long> userList)
        {
            IMsgRetrieval msgRetrieval = CreateMsgRetrProvider(_ConnStr);
            List<string> lstFailed = new List<string>();

            foreach (long usrID in userList)
            {
                User usr = Retrieval.GetUserByID(usrID, _ConnStr);
                // The returned user is used as is, with no null check in this method.
                if (usr.UserTypeID == (int)UserType.USER)
                {
                    if (msgRetrieval.IsMsgOwnBy(usr.UserID, msg.MessageID))
                    {
                        lstFailed.Add(usr.UserName);
                    }
                    else
                    {
                        msgBL.ExeMsgAction((int)MsgActionType.REDIRECT_OWNER, msg.MessageID, (_IsDelegated ? _DelegatorID : _UserID), usrID, msg.UserMsgID);
                    }
                }
                else
                {
                    // An empty group redirects nothing and records no failure.
                    if (usr.GroupEntryList.Count > 0)
                    {
                        foreach (UserGroupEntry usrGrp in usr.GroupEntryList)
                        {
                            if (msgRetrieval.IsMsgOwnBy(usrGrp.UserID, msg.MessageID))
                            {
                                lstFailed.Add(usr.UserName);
                            }
                            else
                            {
                                msgBL.ExeMsgAction((int)MsgActionType.REDIRECT_OWNER, msg.MessageID, (_IsDelegated ? _DelegatorID : _UserID), usrGrp.UserID, msg.UserMsgID);
                            }
                        }
                    }
                }
            }

            // Thrown only after the loop, so successful redirects are not undone.
            if (lstFailed.Any())
            {
                throw new System.Exception(string.Format("Cannot reassign message '{0}' to user(s) '{1}'.", msg.MessageID, string.Join("; ", lstFailed)));
            }
        }

        /// <summary>
        /// Records an approver's decision on an approval request. Missing requests and messages
        /// already approved or disapproved throw; only a message awaiting approval is updated, and
        /// an approved one resumes sending. Any other status returns the approval unchanged with
        /// nothing logged.
        /// </summary>
        public Approval ReplyApprovalMsg(long appReqID, bool approved, string reply)
        {
            IApprovalBL approvalBL = ProviderBL.CreateApprovalProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            Approval approval = MsgHelper.GetApprovalByReqID(appReqID, _ConnStr);

            if (approval == null)
            {
                throw new System.Exception(string.Format("Approval required ID '{0}' does not exist!", appReqID));
            }

            int msgStatus = MsgHelper.GetMessageApprovalStatus(approval.MessageID, _ConnStr);
            if (msgStatus == (int)MessageStatus.Approved)
            {
                throw new System.Exception(string.Format("Message '{0}' has been approved.", approval.MessageNo));
            }
            else if (msgStatus == (int)MessageStatus.Disapproved)
            {
                throw new System.Exception(string.Format("Message '{0}' has been disapproved.", approval.MessageNo));
            }
            else if (msgStatus == (int)MessageStatus.AwaitingApproval)
            {
                approval.Status = approved ? (int)MessageStatus.Approved : (int)MessageStatus.Disapproved;
                approval.Reply = reply;
                // The message ID returned by Reply replaces the one on the approval, and all later
                // steps use that returned ID.
                approval.MessageID = approvalBL.Reply(approval);

                if (approved)
                {
                    // Transmission continues with the class-wide _User, as in the Resume branch of
                    // ExeActionMsg.
                    MsgManager msgManager = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);
                    msgManager.ContinueTransmission(approval.MessageID, true, MsgTypes.Send, false);

                }

                // One trail type covers both outcomes; the decision itself is recorded in the
                // message history text.
                LoggerManager.LogActionTrail(_ConnStr, (int)ActionTrailType.MessageApproveDisapprove, _UserID,
                    _IsDelegated ? _DelegatorID.ToString() : _UserID.ToString(), approval.MessageID.ToString(), _IPAddress);
                // The requester's user ID goes into the history, together with "Approved" or
                // "Disapproved".
                LoggerManager.LogMessageHistory((int)MessageHistoryType.ApproverReply, _UserID, approval.FromUserID.ToString(), approved ? "Approved" : "Disapproved", approval.MessageID, _ConnStr);

            }
            return approval;
        }
        /// <summary>
        /// Runs one action on a single transaction, after loading the transaction's message and
        /// creating a MsgManager up front for whichever branch needs it. ExeXsactAction takes the
        /// ActionType value itself as its code and returns an object whose type depends on the
        /// action. Purge and DeletePermanent do nothing but still reach the logging step.
        /// </summary>
        public List<string> ExeActionXsact(ActionType actionType, long xsactID)
        {
            List<string> lstEndpoint = new List<string>();

            try
            {
                IMessageBL msgBL = CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                int logType = 0;
                int msgLogType = 0;
                // The message is needed for the cancel endpoints and as the reference in both
                // history trails.
                Message msg = CreateMsgRetrProvider(_ConnStr).GetMessageByXsact(xsactID);
                MsgManager msgManager = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);

                switch (actionType)
                {
                    case ActionType.Pause:
                        msgBL.ExeXsactAction((int)actionType, xsactID);

                        logType = (int)ActionTrailType.MessagePaused;
                        msgLogType = (int)MessageHistoryType.MoveToHoldList;
                        break;
                    case ActionType.Resume:
                        // The unboxing cast requires the returned object to be a boxed int; any
                        // other type throws InvalidCastException.
                        if ((int)msgBL.ExeXsactAction((int)actionType, xsactID) == (int)DefinedMsgAction.DO_TRANSMIT)
                        {
                            msgManager.ContinueTransmission(xsactID, false, MsgTypes.Send, false);
                        }

                        logType = (int)ActionTrailType.MessageResumed;
                        msgLogType = (int)MessageHistoryType.MoveToRenderedList;
                        break;
                    case ActionType.Cancel:
                        // A direct cast, so a result that is not a DataTable throws here.
                        DataTable recps = (DataTable)msgBL.ExeXsactAction((int)actionType, xsactID);
                        if (recps.Rows.Count > 0)
                        {
                            foreach (DataRow row in recps.Rows)
                            {
                                // The third field is the message ID, while ExeActionXsactList puts
                                // the transaction ID in the same position.
                                lstEndpoint.Add(string.Format("{0}||{1}||{2}||{3}||{4}||{5}",
                                    row["xServerIP"].ToString().Trim(),
                                    row["xPortNo"].ToString().Trim(),
                                    msg.MessageID.ToString(),
                                    row["xEFDR"].ToString(),
                                    row["xConfigurationPath"].ToString(),
                                    row["xServerPort"].ToString()));
                            }
                        }

                        msgLogType = (int)MessageHistoryType.MoveToCancelledList;
                        logType = (int)ActionTrailType.MessageCancelled;
                        break;
                    case ActionType.RetryFailed:
                    case ActionType.RetryFailedNotify:
                        // Both retry kinds share one call and differ only in the transmission type
                        // chosen from actionType.
                        msgManager.ContinueTransmission(xsactID, false, actionType == ActionType.RetryFailed ? MsgTypes.Retry : MsgTypes.RetryNotify, false);

                        logType = actionType == ActionType.RetryFailed ? (int)ActionTrailType.MessageRetry : (int)ActionTrailType.MessageRetryNotify;
                        // 0 means no message history entry; RetryFailedNotify is recorded only in
                        // the delegation trail.
                        msgLogType = actionType == ActionType.RetryFailed ? (int)MessageHistoryType.MessageResent : 0;
                        break;
                    case ActionType.Resend:
                        msgManager.ContinueTransmission(xsactID, false, MsgTypes.Resend, true);

                        logType = (int)ActionTrailType.MessageResend;
                        break;
                    case ActionType.RetryNotify:
                        msgManager.ContinueTransmission(xsactID, false, MsgTypes.RetryNotify, false);

                        logType = (int)ActionTrailType.MessageRetryNotify;
                        break;
                    case ActionType.Purge:
                        break;
                    case ActionType.DeletePermanent:
                        break;

                }
                // Delegated calls get a delegation entry even when logType is 0; non-delegated
                // calls get message history only when a type was set, so Resend, RetryNotify,
                // RetryFailedNotify, Purge and DeletePermanent leave none.
                if (_IsDelegated)
                {
                    CreateDelgHistory(msg.MessageID, logType);
                }
                else
                {
                    if (msgLogType != 0)
                    {
                        LoggerManager.LogMessageHistory(msgLogType, _UserID, string.Empty, string.Empty, msg.MessageID, _ConnStr);
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }

            return lstEndpoint;
        }

        /// <summary>
        /// Marks each message read or unread for the acting user. Only marking as read writes a
        /// delegation entry.
        /// </summary>
        public void MarkMsgList(List<FENNOLIN.Entity.Msg.Owner> msgList, bool asRead)
        {
            IMessageBL msgBL = CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);

            foreach (var msg in msgList)
            {
                // Overwrites UserID on the caller's own Owner objects, so the list is changed
                // after the call, and the history below records the acting user.
                msg.UserID = _UserID;

                if (asRead)
                {
                    msgBL.MarkRead(msg);

                    if (_IsDelegated)
                    {
                        CreateDelgHistory(msg.MessageID, (int)ActionTrailType.MessageRead);
                    }

                    LoggerManager.LogMessageHistory((int)MessageHistoryType.MarkAsRead, _UserID, msg.UserID.ToString(), string.Empty, msg.MessageID, _ConnStr);
                }
                else
                {
                    msgBL.MarkUnread(msg);

                    LoggerManager.LogMessageHistory((int)MessageHistoryType.MarkAsUnread, _UserID, msg.UserID.ToString(), string.Empty, msg.MessageID, _ConnStr);
                }
            }
        }

        /// <summary>
        /// Loads the effective owner's entry for a message, resolving a transaction ID to its
        /// message first when isMsgID is false, and passes it to UpdateOwner with the given type.
        /// When no entry exists for that owner, nothing happens.
        /// </summary>
        public void UpdateMsgOwner(long id, bool isMsgID, int updateType)
        {
            IMsgRetrieval retrieval = CreateMsgRetrProvider(_ConnStr);
            // For a transaction ID, the message is looked up by transaction; a missing message
            // would fail on the property access.
            long messageID = isMsgID ? id : retrieval.GetMessageByXsact(id).MessageID;

            FENNOLIN.Entity.Msg.Owner owner = retrieval.GetOwnerByMsgAndUser(messageID, (_IsDelegated ? _DelegatorID : _UserID), false);
            if (owner != null)
            {
                var msgBL = CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                msgBL.UpdateOwner(owner, updateType);
            }
        }

        /// <summary>
        /// Logs a print or save action that happened elsewhere. Only PrintLocal, SaveAsPDF and
        /// SaveAsTIF are mapped; any other action returns before any lookup result is used.
        /// Delegated calls write a custom delegation text, and all others write message history.
        /// </summary>
        public void LogMessageAndDelegationHistory(ActionType actionType, long messageID)
        {
            int? logType = null;
            int? delgLogType = null;
            string historyMsg = string.Empty;

            FENNOLIN.Entity.Msg.MsgDetails message = CreateMsgRetrProvider(_ConnStr).GetMessageInfoByID(messageID);
            // Loads the acting user for the delegation text, even when the call is not delegated.
            User usr = CreateUsrRetrProvider(_ConnStr).GetUserByID(_UserID);

            switch (actionType)
            {
                case ActionType.PrintLocal:
                    logType = (int)MessageHistoryType.MessagePrintLocal;
                    delgLogType = (int)DelegatedMsgHisType.PrintMsgLocally;
                    // Doubled braces are literal in string.Format: user "clerk1" and message
                    // number "M-100" give "Delegatee {delegatee=clerk1} printed {messageNo=M-100}
                    // locally.".
                    historyMsg = string.Format("Delegatee {{delegatee={0}}} printed {{messageNo={1}}} locally.", usr.UserName, message.MessageNo);
                    break;
                case ActionType.SaveAsPDF:
                    logType = (int)MessageHistoryType.MessageDownloadPDF;
                    delgLogType = (int)DelegatedMsgHisType.SaveMsgAsPDF;
                    historyMsg = string.Format("Delegatee {{delegatee={0}}} saved {{messageNo={1}}} as PDF.", usr.UserName, message.MessageNo);
                    break;
                case ActionType.SaveAsTIF:
                    logType = (int)MessageHistoryType.MessageDownloadTIF;
                    delgLogType = (int)DelegatedMsgHisType.SaveMsgAsTif;
                    historyMsg = string.Format("Delegatee {{delegatee={0}}} saved {{messageNo={1}}} as TIF.", usr.UserName, message.MessageNo);
                    break;
                default:
                    return;
            }

            // Both nullable types are always set when this point is reached, because the default
            // case returned.
            if (_IsDelegated)
            {
                CreateDelgHistory(messageID, delgLogType.Value, historyMsg);
            }
            else
            {
                //MessageHistory
                LoggerManager.LogMessageHistory(logType.Value, _UserID, string.Empty, string.Empty, messageID, _ConnStr);
            }
        }

        /// <summary>
        /// Runs the same action on each transaction in order. Cancel collects endpoints and Resume
        /// continues transmission when allowed. Nothing here writes message history or delegation
        /// entries, and a failure stops the loop with earlier transactions already handled.
        /// </summary>
        public List<string> ExeActionXsactList(ActionType actionType, List<long> xsactList, int addrTypeID)
        {
            List<string> lstEndpoint = new List<string>();

            try
            {
                IMessageBL msgBL = CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                foreach (var xsactID in xsactList)
                {
                    // The action runs before the switch, so every action type, including Purge and
                    // unlisted ones, reaches the business layer.
                    object result = msgBL.ExeXsactAction((int)actionType, xsactID);

                    switch (actionType)
                    {
                        case ActionType.Cancel:
                            // Uses "as", so a non-table result yields no endpoints instead of an
                            // exception.
                            DataTable recps = result as DataTable;
                            if (recps != null && recps.Rows.Count > 0)
                            {
                                foreach (DataRow row in recps.Rows)
                                {
                                    // The transaction ID fills the third field here.
                                    lstEndpoint.Add(string.Format("{0}||{1}||{2}||{3}||{4}||{5}",
                                        row["xServerIP"].ToString().Trim(),
                                        row["xPortNo"].ToString().Trim(),
                                        xsactID.ToString(),
                                        row["xEFDR"].ToString(),
                                        row["xConfigurationPath"].ToString(),
                                        row["xServerPort"].ToString()));
                                }
                            }

                            break;
                        case ActionType.Resume:
                            // Unboxing cast: the result must be a boxed int, or
                            // InvalidCastException is thrown.
                            if ((int)result == (int)DefinedMsgAction.DO_TRANSMIT)
                            {
                                MsgManager msgManager = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);

                                msgManager.ContinueTransmission(xsactID, false, MsgTypes.Send, false);
                            }
                            break;
                        case ActionType.Purge:
                            break;
                    }
                }

            }
            catch (GARTEVIOException)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }

            return lstEndpoint;
        }

        /// <summary>
        /// Resets each transmission in the queue (isQueue true) or in the schedule, with a forced
        /// or general reset chosen by isForce. For fax transmissions the route is worked out first
        /// and its dial string, server, agent, board and port are passed along; other address types
        /// pass only addrTypeID.
        /// </summary>
        public void ResetXmitList(bool isQueue, List<long> xmitList, int addrTypeID, bool isForce)
        {
            try
            {
                IMessageBL msgBL = CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                IMsgRetrieval msgRetrieval = CreateMsgRetrProvider(_ConnStr);

                foreach (var xmitID in xmitList)
                {
                    if (addrTypeID == (int)AddressType.fax)
                    {
                        string resolvedAddress = string.Empty;
                        string serverIP = string.Empty;
                        // -1 and empty strings stay in place when routing finds no route.
                        int agentID = -1;
                        string boardID = string.Empty;
                        int portID = -1;

                        // Resolve address and route
                        Transmit xmit = msgRetrieval.GetXmitByIDAndAddrType(xmitID, addrTypeID);
                        Transact xact = msgRetrieval.GetXsactByID(xmit.TransactID);
                        Router router = new Router(_UserID, _Culture, _ConnStr); //default
                        // The transaction is passed by ref, so routing can change it; the dial
                        // string is therefore read from xact after this call.
                        OBRoute route = router.DoOBRouting(ref xact, msgBL, xmitID);

                        if (route != null)
                        {
                            resolvedAddress = xact.FaxDialString;
                            serverIP = route.ServerIP;
                            // AgentID is nullable; Value throws InvalidOperationException when a
                            // route has no agent.
                            agentID = route.AgentID.Value;
                            boardID = route.BoardID;
                            portID = Convert.ToInt32(route.PortID);
                        }

                        // Invoke mgmt actions w/ data from address and route resolution
                        if (isQueue)
                        {
                            // Force maps to IMM_FORCE_RESET, otherwise IMM_GEN_RESET; the same
                            // choice applies to the schedule call below.
                            msgBL.ResetQueue(xmitID, isForce ? (int)ResetActionType.IMM_FORCE_RESET : (int)ResetActionType.IMM_GEN_RESET,
                                resolvedAddress, agentID, serverIP, boardID, portID);
                        }
                        else
                        {
                            msgBL.ResetSchedule(xmitID, isForce ? (int)ResetActionType.IMM_FORCE_RESET : (int)ResetActionType.IMM_GEN_RESET,
                                resolvedAddress, agentID, serverIP, boardID, portID);
                        }
                    }
                    else
                    {
                        if (isQueue)
                        {
                            msgBL.ResetQueue(xmitID, isForce ? (int)ResetActionType.IMM_FORCE_RESET : (int)ResetActionType.IMM_GEN_RESET, addrTypeID);
                        }
                        else
                        {
                            msgBL.ResetSchedule(xmitID, isForce ? (int)ResetActionType.IMM_FORCE_RESET : (int)ResetActionType.IMM_GEN_RESET, addrTypeID);
                        }
                    }
                }
            }
            catch (GARTEVIOException)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same queue/schedule and force choices as ResetXmitList but with reschedule action codes.
        /// No routing is done: fax transmissions get empty strings and -1 for address, agent,
        /// server, board and port, the same values ResetXmitList sends when no route is found.
        /// </summary>
        public void RescheduleXmitList(bool isQueue, List<long> xmitList, int addrTypeID, bool isForce)
        {
            try
            {
                IMessageBL msgBL = CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                foreach (var xmitID in xmitList)
                {
                    if (addrTypeID == (int)AddressType.fax)
                    {
                        if (isQueue)
                        {
                            msgBL.ResetQueue(xmitID, isForce ? (int)ResetActionType.IMM_FORCE_RESCHEDULE : (int)ResetActionType.IMM_GEN_RESCHEDULE,
                                string.Empty, -1, string.Empty, string.Empty, -1);
                        }
                        else
                        {
                            msgBL.ResetSchedule(xmitID, isForce ? (int)ResetActionType.IMM_FORCE_RESCHEDULE : (int)ResetActionType.IMM_GEN_RESCHEDULE,
                                string.Empty, -1, string.Empty, string.Empty, -1);
                        }
                    }
                    else
                    {
                        if (isQueue)
                        {
                            msgBL.ResetQueue(xmitID, isForce ? (int)ResetActionType.IMM_FORCE_RESCHEDULE : (int)ResetActionType.IMM_GEN_RESCHEDULE, addrTypeID);
                        }
                        else
                        {
                            msgBL.ResetSchedule(xmitID, isForce ? (int)ResetActionType.IMM_FORCE_RESCHEDULE : (int)ResetActionType.IMM_GEN_RESCHEDULE, addrTypeID);
                        }
                    }
                }
            }
            catch (GARTEVIOException)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Returns the business layer's string unchanged; nothing is logged here.
        /// </summary>
        public string ResetToRenderingMsgAction(long msgId)
        {
            var msgBL = CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            return msgBL.ResetToRenderingMsgAction(msgId);
        }

        /// <summary>
        /// Fetches the item as TIF with no pages deselected, broken pages skipped and print mode
        /// on, then prints it. Unlike GetMsgFile, a fetch failure is not caught here.
        /// </summary>
        public int PrintMsgNetwork(long id, bool isMsg, Printer printer, int printWith)
        {
            byte[] stream = MsgBytes.GetMsgFileInBytes(id, _IsDelegated ? _DelegatorID : _UserID, isMsg, DownloadFileType.TIF, new List<int>(), true, true, _ConnStr);

            return PrintMsgNetwork(id, isMsg, printer, stream, printWith);
        }
        /// <summary>
        /// printWith selects what is printed: 1 prints the banner only, 2 the content only, 3 both,
        /// and values above 3 content only. The banner also needs non-blank text, and content needs
        /// non-null bytes. For example printWith 3 with a 1-page banner and 4 content pages returns
        /// 5. History is written even when 0 pages print.
        /// </summary>
        public int PrintMsgNetwork(long id, bool isMsg, Printer printer, byte[] imgBytes, int printWith)
        {
            int pgsCount = 0;
            // With printWith 2 the banner text is never built, so no merge or time zone lookup
            // happens.
            string bannerText = printWith == 2 ? string.Empty : GetBannerText(printer);
            int pgsCount_banner = 0;
            int pgsCount_content = 0;
            log.DebugFormat("[SEND PRINT] Print to network for ID:{0} | Ismsg:{1} | printername:{2} | ", id, isMsg, printer.Name);
            logger.DebugFormat("[SEND PRINT] Print to network for ID:{0} | Ismsg:{1} | printername:{2} | ", id, isMsg, printer.Name);
            // The using block disposes the printer session once both jobs have been sent.
            using (Print prnt = new Print(printer.Name,
                                        printer.PageSize,
                                        printer.VerticalMargin,
                                        printer.HorizontalMargin,
                                        printer.ServerName,
                                        printer.NetworkDomain,
                                        printer.NetworkUserName,
                                        printer.NetworkUserPwdX))
            {
                if (!string.IsNullOrWhiteSpace(bannerText))
                {
                    if (printWith == 1 || printWith == 3)
                    {
                        log.DebugFormat("[SEND PRINT] Printing banner page...");
                        // Returns the page count of the banner job, which is added to the total.
                        pgsCount_banner = prnt.PrintHtml(bannerText, "BannerPage.html");
                        log.DebugFormat("[SEND PRINT] Banner page print count: {0}", pgsCount_banner);
                    }
                }

                if (imgBytes != null)
                {
                    if (printWith > 1)
                    {
                        log.DebugFormat("[SEND PRINT] Printing content via stream...");
                        // The content bytes are wrapped in a stream and sent under the name
                        // "<id>.tif".
                        using (Stream fileStream = new MemoryStream(imgBytes))
                        {
                            pgsCount_content = prnt.PrintStream(fileStream, string.Format("{0}.tif", id.ToString()));
                        }
                        log.DebugFormat("[SEND PRINT] Content print count: {0}", pgsCount_content);
                    }
                }
            }
            // The total counts banner and content pages together.
            pgsCount = pgsCount_banner + pgsCount_content;
            //LOG IN message history
            LoggerManager.LogMessageHistory((int)MessageHistoryType.MessagePrintLocalNetwork, _UserID, string.Empty, string.Format("Total pages printed: {0}", pgsCount), id, _ConnStr);

            // For a transaction ID, the delegation entry uses its message ID when one is found;
            // otherwise the transaction ID is recorded as is.
            if (_IsDelegated)
            {
                long msgID = id;
                if (!isMsg)
                {
                    Message msg = CreateMsgRetrProvider(_ConnStr).GetMessageByXsact(id);
                    if (msg != null)
                    {
                        msgID = msg.MessageID;
                    }
                }

                CreateDelgHistory(msgID, (int)ActionTrailType.MessageDownloaded);
            }
            return pgsCount;
        }

        /// <summary>
        /// Returns an empty string unless the printer allows banner pages and has a template. The
        /// template is merged for the acting user, with times shown in that user's
        /// CULTURE.TIME.ZONE setting.
        /// </summary>
        private string GetBannerText(Printer printer)
        {
            string bannerText = string.Empty;
            // AllowBannerPage is nullable; Value throws InvalidOperationException when it is
            // unset.
            if (printer.AllowBannerPage.Value && !string.IsNullOrWhiteSpace(printer.BannerPageValue))
            {
                // FindSystemTimeZoneById throws when the configured ID is not a known system time
                // zone, so a bad setting stops the print.
                bannerText = BL.UT.Merge.Merger.MergeInputs(printer.BannerPageValue, _UserID, BL.UT.Enums.FileMergeType.TEXT, _ConnStr,
                    TimeZoneInfo.FindSystemTimeZoneById(Retrieval.GetConfigValue(_UserID, "CULTURE.TIME.ZONE", _ConnStr)));
            }
            return bannerText;
        }

        /// <summary>
        /// Writes the delegation entry for a move. Trash uses a fixed entry type, while any other
        /// folder gets a custom text naming the delegatee, the message number and the folder.
        /// </summary>
        private void HandleMoveActionDelegatedMessage(int folderID, FENNOLIN.Entity.Msg.MsgDetails messageDetails)
        {
            if (folderID == (int)MessageFolder.usr_TRASH)
            {
                CreateDelgHistory(messageDetails.MessageID, (int)DelegatedMsgHisType.MoveMsgToTrash);
            }
            else
            {
                // The folder is looked up among the delegator's folders, because the message was
                // moved for the delegator.
                Folder fldr = CreateDocRetrProvider(_ConnStr).GetPFolderByUserFolderID(_DelegatorID, folderID);
                // The delegatee named in the text is the acting user.
                User delegatee = CreateUsrRetrProvider(_ConnStr).GetUserByID(_UserID);
                String userFolderName = "";
                // No matching folder record means a built-in folder, named from its ID; an unknown
                // ID leaves the name empty.
                if (fldr == null)
                {
                    switch (folderID)
                    {
                        case (int)MessageFolder.usr_INBOX:
                            userFolderName = "Inbox";
                            break;
                        case (int)MessageFolder.usr_OUTBOX:
                            userFolderName = "Outbox";
                            break;
                        case (int)MessageFolder.usr_SENT:
                            userFolderName = "Sent";
                            break;
                        case (int)MessageFolder.usr_FAILED:
                            userFolderName = "Failed";
                            break;
                        case (int)MessageFolder.usr_CANCELLED:
                            userFolderName = "Cancelled";
                            break;
                        case (int)MessageFolder.usr_HOLD:
                            userFolderName = "Hold";
                            break;
                        case (int)MessageFolder.usr_TRASH:
                            userFolderName = "Trash";
                            break;
                        case (int)MessageFolder.usr_UNROUTED:
                            userFolderName = "Unrouted";
                            break;
                        case (int)MessageFolder.usr_APPROVAL:
                            userFolderName = "Approval";
                            break;
                        case (int)MessageFolder.usr_SPAM:
                            userFolderName = "Spam";
                            break;
                        default:
                            userFolderName = string.Empty;
                            break;
                    }
                }
                else
                {
                    // A folder record takes precedence over the built-in names.
                    userFolderName = fldr.FolderName;
                }

                // For example, delegatee "clerk1" moving message "M-100" to Spam gives "Delegatee
                // {delegatee=clerk1} moved message #{messageNo=M-100} to {folder=Spam}.".
                string customMessage = string.Format("Delegatee {{delegatee={0}}} moved message #{{messageNo={1}}} to {{folder={2}}}.", delegatee.UserName, messageDetails.MessageNo, userFolderName);
                CreateDelgHistory(messageDetails.MessageID, (int)DelegatedMsgHisType.MoveMsgToFolder, customMessage);
            }
        }
        /// <summary>
        /// Records a delegation trail entry with the acting user as actor, the delegator's ID as
        /// text and the message ID as reference. A non-empty customMessage selects the custom-text
        /// trail call; the default empty string uses the standard one.
        /// </summary>
        public void CreateDelgHistory(long msgID, int refID, string customMessage = "")
        {
            if (!string.IsNullOrEmpty(customMessage))
            {
                LoggerManager.LogActionTrailCustom(_ConnStr, refID, _UserID, _DelegatorID.ToString(), msgID.ToString(), _IPAddress, customMessage);
            }
            else
            {
                LoggerManager.LogActionTrail(_ConnStr, refID, _UserID, _DelegatorID.ToString(), msgID.ToString(), _IPAddress);
            }

        }

    }
}
