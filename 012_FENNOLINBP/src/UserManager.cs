/*
 * Each public method acts for one user, and optionally for a delegator, over messages,
 * transactions, folders, address books, contacts, profile and password, and print-driver temp
 * documents. Every call builds a fresh MsgManager, MsgAction or ProviderBL provider from the same
 * user id, delegator id, delegation flag, IP address, culture and connection string, calls it, and
 * returns its result. The constructors refuse inactive users, and delegation state set through the
 * constructors or setters flows into every later send and action. On failure, most methods log and
 * rethrow GARTEVIOException unchanged, and wrap any other exception in a GARTEVIOException with an
 * operation-specific code. Approval and password emails are sent after the main step succeeds, and
 * their errors are only logged. UploadPDDoc, SendPDMessage and DeletePDDOc share the encrypted
 * temp-path form made by DocHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using FENNOLIN.BP.Helper;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.BP.Msg;

using FENNOLIN.BL;
using FENNOLIN.BL.IF.Dir;
using FENNOLIN.BL.IF.Doc;
using FENNOLIN.BL.IF.Msg;

using FENNOLIN.DL.DC;

using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Doc;

using FENNOLIN;


using log4net;

namespace FENNOLIN.BP
{
	/// <summary>
	/// Inherits _User, _UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture and _ConnStr from
	/// DirManager, and passes them unchanged into every MsgManager, MsgAction and provider it
	/// creates.
	/// </summary>
	public class UserManager : DirManager, IUserManager
	{
		/// <summary>
		/// Delegation profile id handed to every SendMessage and BroadcastMessage call; it stays 0
		/// unless the DelgProfileID setter is used.
		/// </summary>
		private int _DelgProfileID;

		#region Constructor
		/// <summary>
		/// The base constructor runs first, so the active check sees _User as the base left it; an
		/// IsUserActive of 0 aborts construction with USER_INACTIVE, and no instance exists for an
		/// inactive user.
		/// </summary>
		public UserManager(long userID, string ipAddr)
			: base(userID, ipAddr)
		{
			if (_User.IsUserActive == 0)
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.USER_INACTIVE, "User is inactive!");
		}

		/// <summary>
		/// Marks the instance as delegated whatever delegatorID holds, even 0, unlike the
		/// DelegatorID setter, which only raises the flag for positive ids.
		/// </summary>
		public UserManager(long userID, string ipAddr, long delegatorID)
			: base(userID, ipAddr)
		{
			if (_User.IsUserActive == 0)
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.USER_INACTIVE, "User is inactive!");

			_DelegatorID = delegatorID;
			_IsDelegated = true;
		}

		/// <summary>
		/// Same as the delegated constructor above, but hands connStr to the base constructor so
		/// all later providers use that connection.
		/// </summary>
		public UserManager(long userID, string ipAddr, long delegatorID, DbConnectionString connStr)
			: base(userID, ipAddr, connStr)
		{
			if (_User.IsUserActive == 0)
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.USER_INACTIVE, "User is inactive!");

			_DelegatorID = delegatorID;
			_IsDelegated = true;
		}

		/// <summary>
		/// Only a positive value turns delegation on, and nothing here turns it off: after setting
		/// 42 and then 0, _DelegatorID is 0 but _IsDelegated is still true.
		/// </summary>
		public long DelegatorID { set { _DelegatorID = value; if (_DelegatorID > 0) _IsDelegated = true; } }
		/// <summary>
		/// Write-only; set it before sending, because the value is read at each SendMessage or
		/// BroadcastMessage call.
		/// </summary>
		public int DelgProfileID { set { _DelgProfileID = value; } }
		#endregion

		/// <summary>
		/// Signature matching MsgAction.PrintMsgNetwork, so the list print can run it through
		/// BeginInvoke/EndInvoke; the int result is summed as a page count.
		/// </summary>
		public delegate int DoPrintMsgNetwork(long id, bool isMsg, Printer printer, int printWith);
		/// <summary>
		/// Variant that also carries pre-rendered image bytes; the single-message and transaction
		/// network prints use it.
		/// </summary>
		public delegate int DoPrintMsgNetworkWithByte(long id, bool isMsg, Printer printer, byte[] imgBytes, int printWith);

		#region Msg Related
		/// <summary>
		/// One log4net logger shared by all instances; in this class only SendPDMessage writes to
		/// it.
		/// </summary>
		private static readonly ILog _log = LogManager.GetLogger(typeof(UserManager));

		/// <summary>
		/// Passes the caller's SendType through and tags the send as Web with tag "WEB" and
		/// rendering not bypassed. msg is changed in place, so the caller's object keeps
		/// UseDefaultNotify = false after the call.
		/// </summary>
		public FENNOLIN.Entity.Msg.OBMsgCreated SendWebMessage(FENNOLIN.Entity.Msg.OBMessage msg, List<FENNOLIN.Entity.Msg.OBDocument> docList, List<FENNOLIN.Entity.Msg.OBRecipient> recpList, List<FENNOLIN.Entity.Msg.TrackRec> trackList, SendType sendType)
		{
			MsgManager msgMgr = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);

			//force to off as the user did not choose this option and it causes confusion among users
			msg.UseDefaultNotify = false;

			// Passes the delegation flag, the delegator id and the profile id, so a delegated send
			// goes out on behalf of _DelegatorID.
			return msgMgr.SendMessage(_IsDelegated, _DelegatorID, msg, docList, recpList, trackList, sendType, SendFromType.Web, false, _DelgProfileID, "WEB");
		}

		/// <summary>
		/// The gateway path always uses SendType.Normal. The tag defaults to an empty string and is
		/// passed through as given.
		/// </summary>
		public FENNOLIN.Entity.Msg.OBMsgCreated SendGatewayMessage(FENNOLIN.Entity.Msg.OBMessage msg, List<FENNOLIN.Entity.Msg.OBDocument> docList, List<FENNOLIN.Entity.Msg.OBRecipient> recpList, List<FENNOLIN.Entity.Msg.TrackRec> trackList, string tag = "")
		{
			// Null, empty or whitespace-only sender company names are replaced with the company
			// name from the user's contact; any other value is kept.
			if (string.IsNullOrWhiteSpace(msg.SenderCompName))
				msg.SenderCompName = _User.UserContact.CompName;

			MsgManager msgMgr = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);

			return msgMgr.SendMessage(_IsDelegated, _DelegatorID, msg, docList, recpList, trackList, SendType.Normal, SendFromType.Gateway, false, _DelgProfileID, tag);
		}

		/// <summary>
		/// The SDK path lets the caller choose byPassRender and always tags the send "API".
		/// </summary>
		public FENNOLIN.Entity.Msg.OBMsgCreated SendSDKMessage(FENNOLIN.Entity.Msg.OBMessage msg, List<FENNOLIN.Entity.Msg.OBDocument> docList, List<FENNOLIN.Entity.Msg.OBRecipient> recpList, List<FENNOLIN.Entity.Msg.TrackRec> trackList, bool byPassRender)
		{
			// Checked again at call time, so the current _User state is tested before a MsgManager
			// is built, in addition to the constructor's check.
			if (_User.IsUserActive == 0)
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.USER_INACTIVE, "User is inactive!");

			MsgManager msgMgr = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);

			return msgMgr.SendMessage(_IsDelegated, _DelegatorID, msg, docList, recpList, trackList, SendType.Normal, SendFromType.SDK, byPassRender, _DelgProfileID, "API");
		}

		/// <summary>
		/// Print-driver send: resolves uploaded temp documents into bytes, overrides notify and
		/// priority, then sends with the "PRINT_DRIVER" tag.
		/// </summary>
		public FENNOLIN.Entity.Msg.OBMsgCreated SendPDMessage(FENNOLIN.Entity.Msg.OBMessage msg, List<FENNOLIN.Entity.Msg.OBDocument> docList, List<FENNOLIN.Entity.Msg.OBRecipient> recpList, List<FENNOLIN.Entity.Msg.TrackRec> trackList)
		{
			// The ?. operators let the log line cope with a null docList, but the loop below
			// dereferences it, so docList must not be null.
			_log.Debug(string.Format("Document details(PD) - Name: {0} | Path: {1} | IsMerge: {2} | Sender Name: {3} | UserID: {4}",
					string.Join(",", docList?.Select(x => x.FileName).ToArray() ?? new string[] { }),
					string.Join(",", docList?.Select(x => x.AttachSourcePath).ToArray() ?? new string[] { }),
					string.Join(",", docList?.Select(x => x.IsMerge).ToArray() ?? new bool[] { }),
					msg.SenderName,
					_UserID
				));

			// Global manager used only to fetch and delete the temp files that UploadPDDoc stored.
			IGlobalManager g = ProviderBP.CreateGlobalManager();
			MsgManager msgMgr = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);

			msg.UseDefaultNotify = false;
			// Overwrites whatever priority the caller set with 60, and turns default notification
			// off, as the web send also does.
			msg.Priority = 60;

			foreach (var item in docList)
			{
				// Only ExtDoc entries that arrive without bytes are resolved; documents that
				// already carry FileBytes, and other doc types, are sent as given.
				if (item.FileBytes == null && item.DocType == FENNOLIN.Entity.Msg.DocTypes.ExtDoc)
				{
					// AttachSourcePath holds the encrypted string that UploadPDDoc returned;
					// decrypting it gives back the temp storage path.
					string updatedPath = DocHelper.DecryptExtFilePath(item.AttachSourcePath);
					item.FileBytes = g.RetrieveTempDoc(updatedPath);
					// The temp copy is deleted before SendMessage runs, so if the send later
					// throws, the bytes exist only in the item objects and cannot be fetched again
					// by path.
					g.DeleteTempDoc(updatedPath);
					// Replaces the display name with the stored file name, for example "5001.pdf"
					// for an upload that UploadPDDoc stored as docID 5001 from "scan.pdf".
					item.FileName = System.IO.Path.GetFileName(updatedPath);
				}
			}

			return msgMgr.SendMessage(_IsDelegated, _DelegatorID, msg, docList, recpList, trackList, SendType.Normal, SendFromType.PrintDriver, false, _DelgProfileID, "PRINT_DRIVER");
		}

		/// <summary>
		/// Fan-out send: sendAsOne and the lists go straight to MsgManager.BroadcastMessage along
		/// with the delegation state; nothing is returned to the caller.
		/// </summary>
		public void BroadcastMessage(FENNOLIN.Entity.Msg.OBMessage msg, List<FENNOLIN.Entity.Msg.OBDocument> docList, List<FENNOLIN.Entity.Msg.OBRecipient> recpList, List<FENNOLIN.Entity.Msg.TrackRec> trackList, bool sendAsOne)
		{
			MsgManager msgMgr = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);

			msgMgr.BroadcastMessage(_IsDelegated, _DelegatorID, msg, docList, recpList, trackList, sendAsOne, _DelgProfileID);
		}

		/// <summary>
		/// Builds a new message from the user's name and company plus the given subject, note,
		/// priority and hold flag, sends it as a normal web message with no tracking records, and
		/// then links it as a reply.
		/// </summary>
		public void SendAcknowledgement(string subject, string note, List<FENNOLIN.Entity.Msg.OBRecipient> recipients, List<FENNOLIN.Entity.Msg.OBDocument> documents,
			int priority, string scheduleDate, bool isOnHold, long msgID, long userMsgID)
		{
			// The scheduleDate parameter is not passed into this constructor; the positional
			// arguments are fixed literals except subject, note, isOnHold and priority.
			FENNOLIN.Entity.Msg.OBMessage oBMessage = new FENNOLIN.Entity.Msg.OBMessage(_User.Name, _User.UserContact.CompName, subject, note,
				false, false, isOnHold, string.Empty, priority, string.Empty, string.Empty, true);

			// Uses the MsgManager constructor without a culture argument, unlike the other send
			// paths.
			MsgManager msgManager = new MsgManager(_UserID, _User, _IPAddress, _ConnStr);

			FENNOLIN.Entity.Msg.OBMsgCreated oBMsgCreated = msgManager.SendMessage(_IsDelegated, _DelegatorID, oBMessage, documents, recipients,
				new List<FENNOLIN.Entity.Msg.TrackRec>(), SendType.Normal, SendFromType.Web,false, _DelgProfileID,"");

			// Runs after the send because it needs the new MessageID. If the send throws, no reply
			// link is written; if linking throws, the acknowledgement has already been sent.
			this.CreateReplyMessage(userMsgID, msgID, oBMsgCreated.MessageID);
		}

		/// <summary>
		/// Records that the message toMsgID replies to fromMsgID / fromUserMsgID through one stored
		/// procedure with three Int64 parameters.
		/// </summary>
		private void CreateReplyMessage(long fromUserMsgID, long fromMsgID, long toMsgID)
		{
			var Params = new DataParameterCollection();

			try
			{
				Params.Add(new InputDataParameter("@xFromUserMsgID", fromUserMsgID, System.Data.DbType.Int64));
				Params.Add(new InputDataParameter("@xFromMessageID", fromMsgID, System.Data.DbType.Int64));
				Params.Add(new InputDataParameter("@xToMessageID", toMsgID, System.Data.DbType.Int64));

				DbUtil.ExecuteSP("fxsp_Rendatra_Message_Reply_cr", Params, _ConnStr);
			}
			catch (System.Exception ex)
			{
				// Any failure, including a GARTEVIOException from DbUtil, is wrapped under the
				// CustElmeliaError code, and nothing is logged here.
				throw new GARTEVIOException((int)Rendatra.Strings.CustElmeliaError, "CustElmeliaError", ex);
			}
		}

		/// <summary>
		/// Moves all the given owner records into folderID through one MsgAction call. A
		/// GARTEVIOException is logged and rethrown; other errors are wrapped, unlogged, as
		/// MOVE_MSG_TO_LIST_TO_FOLDER.
		/// </summary>
		public void MoveMsgListToFolder(List<FENNOLIN.Entity.Msg.Owner> msgList, int folderID)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.MoveMsgList(msgList, folderID);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.MOVE_MSG_TO_LIST_TO_FOLDER, "Failed to move list of messages to other folder!", ex);
			}
		}

		/// <summary>
		/// Trash is just a system folder id, so this reuses the folder move and remaps its error
		/// code.
		/// </summary>
		public void MoveMsgListToTrash(List<FENNOLIN.Entity.Msg.Owner> msgList)
		{
			try
			{
				// Example: MsgAction throws an InvalidOperationException; MoveMsgListToFolder
				// wraps it as MOVE_MSG_TO_LIST_TO_FOLDER; the catch below logs it and throws
				// MOVE_MSG_TO_LIST_TO_TRASH with ex.ExceptionObj.
				MoveMsgListToFolder(msgList, (int)FENNOLIN.Entity.Msg.MsgBoxFolderSys.Trash);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				// A GARTEVIOException that MsgAction itself raised keeps its own code and is
				// rethrown, having been logged by both methods.
				if (ex.ErrorCode == (int)FENNOLIN.ExError.UserManager.MOVE_MSG_TO_LIST_TO_FOLDER)
					throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.MOVE_MSG_TO_LIST_TO_TRASH, "Failed to move list of messages to trash!", ex.ExceptionObj);
				else
					throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.MOVE_MSG_TO_LIST_TO_TRASH, "Failed to move list of messages to trash!", ex);
			}
		}

		/// <summary>
		/// Returns one file for all the listed messages. The empty list passed to PrintLocalMsgList
		/// means no page is deselected.
		/// </summary>
		public byte[] PrintMsgListLocal(List<long> msgList, DownloadFileType fileType, bool skipBrokenPage)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				return msgAction.PrintLocalMsgList(msgList, fileType, new List<int>(), skipBrokenPage);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.Low);
				throw;
			}
			catch (System.Exception ex)
			{
				// Unlike the GARTEVIOException branch, wrapped errors are not logged here.
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.PRINT_MSG_LIST_LOCAL, "Failed to print list of messages locally!", ex);
			}
		}

		/// <summary>
		/// Prints the messages one at a time to one printer and returns the sum of the page counts
		/// that PrintMsgNetwork reports.
		/// </summary>
		public int PrintMsgListNetwork(List<long> msgList, int printerID, string pageSize, bool printBanner)
		{
			int totalPageCount = 0;
			try
			{
				// The printer is resolved once, before the loop. An unknown id throws
				// INVALID_PRINTER before anything prints.
				Printer printer = this.GetNetworkPrinter(printerID, pageSize, printBanner);
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

				DoPrintMsgNetwork doPrt = new DoPrintMsgNetwork(msgAction.PrintMsgNetwork);
				// Each message is fully awaited before the next starts. If message k fails,
				// messages before it have already printed and had their owner records updated, and
				// the partial page total is discarded.
				foreach (long id in msgList)
				{
					// printWith is 3 when a banner is requested and 2 otherwise, decided from
					// printBanner even when GetNetworkPrinter has turned the printer's banner off.
					var result = doPrt.BeginInvoke(id, true, printer, printBanner ? 3 : 2, null, null);

					// Runs on this thread while the print runs, so the owner update is written
					// even when EndInvoke then rethrows the print's exception.
					msgAction.UpdateMsgOwner(id, true, 3);
					// EndInvoke blocks until the print finishes and rethrows any exception
					// PrintMsgNetwork raised.
					totalPageCount += doPrt.EndInvoke(result);
				}
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.Low);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.Normal);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.PRINT_MSG_LIST_NETWORK, "Failed to print list of messages to network printer!", ex);
			}

			return totalPageCount;
		}

		/// <summary>
		/// Approves each request on its own, so one failure does not stop the rest. Successful
		/// approvals are notified before the failures are reported together.
		/// </summary>
		public void ApproveMsgList(List<long> approvalList)
		{
			List<FENNOLIN.Entity.Msg.Approval> notifyApprovals = new List<FENNOLIN.Entity.Msg.Approval>();
			List<string> failedApprovals = new List<string>();

			try
			{
				// Example: ids [1,2,3] where 2 throws "Locked": 1 and 3 are approved and notified,
				// then an exception with the message "\nLocked" is thrown and wrapped as
				// APPROVE_MSG_LIST.
				foreach (long appReqID in approvalList)
				{
					MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
					// This catch takes every exception, so only errors outside it, such as the
					// MsgAction constructor or a null list, reach the outer catches directly.
					try
					{
						FENNOLIN.Entity.Msg.Approval approval = msgAction.ReplyApprovalMsg(appReqID, true, string.Empty);
						notifyApprovals.Add(approval);
					}
					catch (System.Exception ex)
					{
						// Only the message text is kept; the type and the inner exception of each
						// failure are dropped.
						failedApprovals.Add(ex.Message);
					}
				}

				foreach (FENNOLIN.Entity.Msg.Approval app in notifyApprovals)
				{
					// A null result from ReplyApprovalMsg counts as a success but sends no
					// notification.
					if (app != null)
						SendApprovalNotify(app, true);
				}
				// Reached only after all notifications are sent. This plain exception is caught by
				// the outer System.Exception branch and becomes APPROVE_MSG_LIST.
				if (failedApprovals.Any())
					throw new System.Exception("\n" + string.Join("\n", failedApprovals));
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.Low);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.APPROVE_MSG_LIST, "Failed to approve list of messages!", ex);
			}
		}

		/// <summary>
		/// Mirror of ApproveMsgList with approved = false and an empty reply; it differs only in
		/// logging a GARTEVIOException at High rather than Low, and in using the DISAPPROVE codes.
		/// </summary>
		public void DisapproveMsgList(List<long> approvalList)
		{
			List<FENNOLIN.Entity.Msg.Approval> notifyApprovals = new List<FENNOLIN.Entity.Msg.Approval>();
			List<string> failedApprovals = new List<string>();

			try
			{
				foreach (long appReqID in approvalList)
				{
					MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
					try
					{
						FENNOLIN.Entity.Msg.Approval approval = msgAction.ReplyApprovalMsg(appReqID, false, string.Empty);
						notifyApprovals.Add(approval);
					}
					catch (System.Exception ex)
					{
						failedApprovals.Add(ex.Message);
					}
				}

				foreach (FENNOLIN.Entity.Msg.Approval app in notifyApprovals)
				{
					if (app != null)
						SendApprovalNotify(app, false);
				}
				if (failedApprovals.Any())
					throw new System.Exception("\n" + string.Join("\n", failedApprovals));
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.DISAPPROVE_MSG_LIST, "Failed to disapprove list of messages!", ex);
			}
		}

		/// <summary>
		/// Marks every given owner record as read in one MsgAction call; failures are logged at
		/// High, and wrapped unless they are already GARTEVIOException.
		/// </summary>
		public void MarkMsgListAsRead(List<FENNOLIN.Entity.Msg.Owner> msgList)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.MarkMsgList(msgList, true);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.MARK_MSG_LIST_AS_READ, "Failed to mark list of messages as read!", ex);
			}
		}

		/// <summary>
		/// Same as MarkMsgListAsRead with the flag set to false, and wrapped under
		/// MARK_MSG_LIST_AS_UNREAD.
		/// </summary>
		public void MarkMsgListAsUnread(List<FENNOLIN.Entity.Msg.Owner> msgList)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.MarkMsgList(msgList, false);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.MARK_MSG_LIST_AS_UNREAD, "Failed to mark list of messages as unread!", ex);
			}
		}

		/// <summary>
		/// Moves one owner record through MsgAction.MoveMsg rather than the list move, to the Trash
		/// system folder id.
		/// </summary>
		public void MoveMsgToTrash(FENNOLIN.Entity.Msg.Owner msg)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.MoveMsg(msg, (int)FENNOLIN.Entity.Msg.MsgBoxFolderSys.Trash);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.MOVE_MSG_TO_LIST_TO_FOLDER, "Failed to move list of messages to other folder!", ex);
			}
		}

		/// <summary>
		/// Permanent delete is gated by a per-user config value before any MsgAction is built.
		/// </summary>
		public void DeleteMsgPermanently(FENNOLIN.Entity.Msg.Owner msg)
		{
			try
			{
				// Only the exact string "0" blocks; any other returned value lets the delete go
				// ahead. The refusal is thrown inside the try, so it is logged Critical below
				// before being rethrown.
				if (ProviderBL.CreateCfgRetrProvider(_ConnStr).GetConfigValueByID(_UserID, "USER.MSG.DELETE.PERMANENT.ALLOW") == "0")
					throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.USER_NOT_ALLOW_TO_DELETE, "User not allow to delete permanently!");

				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionMsg(ActionType.DeletePermanent, msg, new List<long>());
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.Critical);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.Critical);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.DELETE_MSG_PERMANENTLY, "Failed to delete message permanently!", ex);
			}
		}

		/// <summary>
		/// Runs the DeleteFromTrash action rather than DeletePermanent and skips the config check
		/// that DeleteMsgPermanently applies.
		/// </summary>
		public void DeleteMsg(FENNOLIN.Entity.Msg.Owner msg)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionMsg(ActionType.DeleteFromTrash, msg, new List<long>());
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.Critical);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.Critical);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.DELETE_MSG, "Failed to delete message!", ex);
			}
		}
		
		/// <summary>
		/// Forwards through MsgAction, then notifies each target user.
		/// </summary>
		public void ForwardMsgToUser(FENNOLIN.Entity.Msg.Owner msg, List<long> userList)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionMsg(ActionType.ForwardToUser, msg, userList);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.FWD_MSG_TO_INTERNAL_USER, "Failed to forward message to internal users!", ex);
			}

			// Runs only after a successful forward and outside the try, so an exception from
			// SendAFNotify escapes unlogged and unwrapped, and the remaining users are not
			// notified.
			foreach (long fwdToUserID in userList)
			{
				this.SendAFNotify(fwdToUserID, msg.MessageID, false);
			}
		}

		/// <summary>
		/// Reuses the list printer with a one-element list, so deselectPages can be honoured for a
		/// single message.
		/// </summary>
		public byte[] PrintMsgLocal(long msgID, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				return msgAction.PrintLocalMsgList(new List<long>() { msgID }, fileType, deselectPages, skipBrokenPage);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.Low);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.PRINT_MSG_LOCAL, "Failed to print message locally!", ex);
			}
		}

		/// <summary>
		/// Records the owner update with the value 1 before fetching the bytes, so the update stays
		/// written even if rendering then fails.
		/// </summary>
		public byte[] SaveMsgFile(long msgID, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.UpdateMsgOwner(msgID, true, 1);
				return this.GetMsgBytes(msgID, true, fileType, deselectPages, skipBrokenPage, false);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.Low);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.SAVE_MSG_FILE, "Failed to save message!", ex);
			}
		}

		/// <summary>
		/// Renders the message as TIF with broken pages skipped, prints those bytes asynchronously,
		/// and always writes an action-trail entry.
		/// </summary>
		public int PrintMsgNetwork(long msgID, int printerID, string pageSize, bool printBanner, List<int> deselectPages)
		{
			// Set by either catch so that the finally block records the error action type instead
			// of the success one.
			bool isFail = false;

			try
			{
				Printer printer = this.GetNetworkPrinter(printerID, pageSize, printBanner);
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

				// Rendering happens before the print starts, so deselected pages are already
				// removed from the bytes the printer gets.
				byte[] imgBytes = this.GetMsgBytes(msgID, true, DownloadFileType.TIF, deselectPages, true, true);

				DoPrintMsgNetworkWithByte doPrt = new DoPrintMsgNetworkWithByte(msgAction.PrintMsgNetwork);

				var result = doPrt.BeginInvoke(msgID, true, printer, imgBytes, printBanner ? 3 : 2, null, null);
				// As in the list print, the owner update is written while printing and before
				// EndInvoke, so it stays even if the print fails.
				msgAction.UpdateMsgOwner(msgID, true, 3);

				return doPrt.EndInvoke(result);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.Low);
				isFail = true;
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.Normal);
				isFail = true;
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.PRINT_MSG_NETWORK, "Failed to print message to network printer!", ex);
			}
			finally
			{
				// The trail is keyed by the transaction id looked up from the message and its From
				// sequence, not by msgID; this runs on success and on failure.
				long xsactID = ProviderBL.CreateMsgRetrProvider(_ConnStr).GetXsactIDByMsgAndSeq(msgID, (int)FENNOLIN.Entity.Msg.MsgRecpSeq.From);
				// The delegator id is logged only when positive, otherwise an empty string.
				FENNOLIN.Log.LoggerManager.LogActionTrail(_ConnStr, isFail ? (int)FENNOLIN.Log.ActionType.Err_PrintMsgNetwork : (int)FENNOLIN.Log.ActionType.PrintMsgNetwork, _UserID, _DelegatorID > 0 ? _DelegatorID.ToString() : string.Empty, xsactID.ToString(), _IPAddress);
			}
		}

		/// <summary>
		/// Returns whatever list ExeActionMsg produces for the Cancel action; on failure the method
		/// throws, so the initial empty list is only a default.
		/// </summary>
		public List<string> CancelMsg(FENNOLIN.Entity.Msg.Owner msg)
		{
			List<string> ccMbrList = new List<string>();
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				ccMbrList = msgAction.ExeActionMsg(ActionType.Cancel, msg, new List<long>());
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.CANCEL_MSG, "Failed to cancel message!", ex);
			}
			return ccMbrList;
		}

		/// <summary>
		/// Non-GARTEVIO failures are wrapped as PAUSE_MSG without being logged, unlike ResumeMsg.
		/// </summary>
		public void PauseMsg(FENNOLIN.Entity.Msg.Owner msg)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionMsg(ActionType.Pause, msg, new List<long>());
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.PAUSE_MSG, "Failed to pause message!", ex);
			}
		}

		/// <summary>
		/// Runs the Resume action on the owner record; failures of both kinds are logged at High
		/// before they are rethrown or wrapped.
		/// </summary>
		public void ResumeMsg(FENNOLIN.Entity.Msg.Owner msg)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionMsg(ActionType.Resume, msg, new List<long>());
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.RESUME_MSG, "Failed to resume message!", ex);
			}
		}

		/// <summary>
		/// Runs the RetryFailed action on the owner record; failures are logged at High and wrapped
		/// as RETRY_FAILED_MSG unless already GARTEVIO.
		/// </summary>
		public void RetryFailedMsg(FENNOLIN.Entity.Msg.Owner msg)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionMsg(ActionType.RetryFailed, msg, new List<long>());
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.RETRY_FAILED_MSG, "Failed to retry message!", ex);
			}
		}

		/// <summary>
		/// Assigns the message to the listed users, then notifies each with true, where
		/// ForwardMsgToUser passes false.
		/// </summary>
		public void AssignMsg(FENNOLIN.Entity.Msg.Owner msg, List<long> userList)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionMsg(ActionType.Assign, msg, userList);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.ASSIGN_MSG, "Failed to assign message!", ex);
			}

			// Outside the try for the same reason as in ForwardMsgToUser: notify errors propagate
			// unwrapped and stop the loop.
			foreach (long assignToUserID in userList)
			{
				this.SendAFNotify(assignToUserID, msg.MessageID, true);
			}
		}

		/// <summary>
		/// Approves one request with the caller's reply text, then notifies outside the try;
		/// SendApprovalNotify swallows its own errors, so the approval stands even if the mail
		/// fails.
		/// </summary>
		public void ApproveMsg(long appReqID, string reply)
		{
			FENNOLIN.Entity.Msg.Approval approval = null;
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				approval = msgAction.ReplyApprovalMsg(appReqID, true, reply);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.APPROVE_MSG, "Failed to approve message!", ex);
			}

			if (approval != null)
				this.SendApprovalNotify(approval, true);
		}

		/// <summary>
		/// Disapproval counterpart of ApproveMsg: it passes false to ReplyApprovalMsg and to
		/// SendApprovalNotify.
		/// </summary>
		public void DisapproveMsg(long appReqID, string reply)
		{
			FENNOLIN.Entity.Msg.Approval approval = null;
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				approval = msgAction.ReplyApprovalMsg(appReqID, false, reply);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.DISAPPROVE_MSG, "Failed to disapprove message!", ex);
			}

			if (approval != null)
				this.SendApprovalNotify(approval, false);
		}

		/// <summary>
		/// Upserts each tracking record: TrackRecID 0 means create and any other value means
		/// update. It stops at the first failure, leaving earlier records saved.
		/// </summary>
		public void SaveMsgTrackRec(long msgID, List<FENNOLIN.Entity.Msg.TrackRec> trackList)
		{
			foreach (FENNOLIN.Entity.Msg.TrackRec track in trackList)
			{
				bool isSave = (track.TrackRecID == 0);
				try
				{
					IMessageBL msgCmd = ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);
					// When delegated, records are stored under the delegator's id, not the acting
					// user's id.
					track.UserID = (_IsDelegated) ? _DelegatorID : _UserID;
					track.MessageID = msgID;
					if (isSave)
						msgCmd.CreateTrackRec(track);
					else
						msgCmd.UpdateTrackRec(track);
				}
				catch (GARTEVIOException ex)
				{
					// Create failures are logged at Unknown level and update failures at High; the
					// wrap code and message follow the same split.
					FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Track, isSave ? FENNOLIN.Log.ErrorLevel.Unknown : FENNOLIN.Log.ErrorLevel.High);
					throw;
				}
				catch (System.Exception ex)
				{
					FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Track, isSave ? FENNOLIN.Log.ErrorLevel.Unknown : FENNOLIN.Log.ErrorLevel.High);
					throw new GARTEVIOException(isSave ? (int)FENNOLIN.ExError.UserManager.CREATE_MSG_TRK_REC : (int)FENNOLIN.ExError.UserManager.UPDATE_MSG_TRK_REC, isSave ? "Failed to create message's track record!" : "Failed to update message's track record!", ex);
				}
			}

			// Written once after all records succeed, even for an empty trackList; it is skipped
			// if any record threw.
			if (_IsDelegated)
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.CreateDelgHistory(msgID, (int)FENNOLIN.Log.ActionType.SaveMsgTrackInfo, string.Empty);
			}
		}

		/// <summary>
		/// Single-message form of MarkMsgListAsRead, wrapped under MARK_MSG_AS_READ.
		/// </summary>
		public void MarkMsgAsRead(FENNOLIN.Entity.Msg.Owner msg)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.MarkMsgList(new List<FENNOLIN.Entity.Msg.Owner>() { msg }, true);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.MARK_MSG_AS_READ, "Failed to mark message as read!", ex);
			}
		}

		/// <summary>
		/// Single-message form of MarkMsgListAsUnread, wrapped under MARK_MSG_AS_UNREAD.
		/// </summary>
		public void MarkMsgAsUnread(FENNOLIN.Entity.Msg.Owner msg)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.MarkMsgList(new List<FENNOLIN.Entity.Msg.Owner>() { msg }, false);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.MARK_MSG_AS_UNREAD, "Failed to mark message as unread!", ex);
			}
		}

		/// <summary>
		/// Runs the RetryNotify action on one owner record.
		/// </summary>
		public void RetryMsgFailedNotify(FENNOLIN.Entity.Msg.Owner msg)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionMsg(ActionType.RetryNotify, msg, new List<long>());
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.RETRY_MSG_FAILED_NOTIFY, "Failed to retry message that has failed notification!", ex);
			}
		}

		/// <summary>
		/// Both catches rethrow the original exception, so unlike most methods here a non-GARTEVIO
		/// failure reaches the caller unwrapped after logging.
		/// </summary>
		public void UpdateMessageSubject(long messageId, string subject)
		{
			try
			{
				IMessageBL msgCmd = ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);
				msgCmd.UpdateMessageSubject(messageId, subject);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Message, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
		}
		#endregion

		#region Xsact Related
		/// <summary>
		/// Transaction counterpart of PrintMsgLocal. GARTEVIO failures are logged under the
		/// Document group at Normal level.
		/// </summary>
		public byte[] PrintXsactLocal(long xsactID, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				return msgAction.PrintLocalXsact(xsactID, fileType, deselectPages, skipBrokenPage);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Document, FENNOLIN.Log.ErrorLevel.Normal);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.PRINT_XSACT_LOCAL, "Failed to print transaction locally!", ex);
			}
		}

		/// <summary>
		/// Same flow as SaveMsgFile with isMsg false: the owner update with 1 comes first, then the
		/// bytes.
		/// </summary>
		public byte[] SaveXsactFile(long xsactID, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.UpdateMsgOwner(xsactID, false, 1);
				return this.GetMsgBytes(xsactID, false, fileType, deselectPages, skipBrokenPage, false);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Document, FENNOLIN.Log.ErrorLevel.Normal);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.SAVE_XSACT_FILE, "Failed to save transaction file!", ex);
			}
		}

		/// <summary>
		/// Same flow as PrintMsgNetwork for a transaction, except that the action trail uses
		/// xsactID directly with no lookup.
		/// </summary>
		public int PrintXsactNetwork(long xsactID, int printerID, string pageSize, bool printBanner, List<int> deselectPages)
		{
			bool isFail = false;

			try
			{
				Printer printer = this.GetNetworkPrinter(printerID, pageSize, printBanner);
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

				byte[] imgBytes = this.GetMsgBytes(xsactID, false, DownloadFileType.TIF, deselectPages, true, true);

				DoPrintMsgNetworkWithByte doPrt = new DoPrintMsgNetworkWithByte(msgAction.PrintMsgNetwork);

				var result = doPrt.BeginInvoke(xsactID, false, printer, imgBytes, printBanner ? 3 : 2, null, null);
				// Passes false to mark the id as a transaction, and the same value 3 the message
				// prints use.
				msgAction.UpdateMsgOwner(xsactID, false, 3);
				
				return doPrt.EndInvoke(result);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Transaction, FENNOLIN.Log.ErrorLevel.High);
				isFail = true;
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Transaction, FENNOLIN.Log.ErrorLevel.High);
				isFail = true;
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.PRINT_XSACT_NETWORK, "Failed to print transaction to network printer!", ex);
			}
			finally
			{
				FENNOLIN.Log.LoggerManager.LogActionTrail(_ConnStr, isFail ? (int)FENNOLIN.Log.ActionType.Err_PrintMsgNetwork : (int)FENNOLIN.Log.ActionType.PrintMsgNetwork, _UserID, _DelegatorID > 0 ? _DelegatorID.ToString() : string.Empty, xsactID.ToString(), _IPAddress);
			}
		}

		/// <summary>
		/// Returns the list from ExeActionXsact for Cancel; the initial empty list is only returned
		/// if that call returns one.
		/// </summary>
		public List<string> CancelXsact(long xsactID)
		{
			List<string> ccMbrList = new List<string>();
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				ccMbrList = msgAction.ExeActionXsact(ActionType.Cancel, xsactID);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Transaction, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Transaction, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.CANCEL_XSACT, "Failed to cancel transaction!", ex);
			}

			return ccMbrList;
		}

		/// <summary>
		/// Runs the Pause action on a transaction id; failures are logged under the Transaction
		/// group.
		/// </summary>
		public void PauseXsact(long xsactID)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionXsact(ActionType.Pause, xsactID);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Transaction, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Transaction, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.PAUSE_XSACT, "Failed to pause transaction!", ex);
			}
		}

		/// <summary>
		/// Runs the Resume action on a transaction id.
		/// </summary>
		public void ResumeXsact(long xsactID)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionXsact(ActionType.Resume, xsactID);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Transaction, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Transaction, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.RESUME_XSACT, "Failed to resume transaction!", ex);
			}
		}

		/// <summary>
		/// Runs the RetryFailed action on a transaction id.
		/// </summary>
		public void RetryFailedXsact(long xsactID)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionXsact(ActionType.RetryFailed, xsactID);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Transaction, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Transaction, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.RETRY_FAILED_XSACT, "Failed to retry failed transaction!", ex);
			}
		}

		/// <summary>
		/// Runs ActionType.RetryNotify on the transaction; RetryFailedNotify below runs the
		/// separate RetryFailedNotify action. Both log under the Xsact group.
		/// </summary>
		public void RetryXsactFailedNotify(long xsactID)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionXsact(ActionType.RetryNotify, xsactID);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Xsact, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Xsact, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.RETRY_XSACT_FAILED_NOTIFY, "Failed to retry transaction that has failed notifications!", ex);
			}
		}

		/// <summary>
		/// Runs the RetryFailedNotify action value and uses its own wrap code,
		/// RETRY_FAILED_NOTIFICATION.
		/// </summary>
		public void RetryFailedNotify(long xsactID)
		{
			try
			{
				MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
				msgAction.ExeActionXsact(ActionType.RetryFailedNotify, xsactID);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Xsact, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Xsact, FENNOLIN.Log.ErrorLevel.High);
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.RETRY_FAILED_NOTIFICATION, "Failed to retry failed notification!", ex);
			}
		}
		#endregion

		#region Common Function
		/// <summary>
		/// Has no try block: errors surface in the calling method's catches, which decide the log
		/// level and the wrap code.
		/// </summary>
		private byte[] GetMsgBytes(long id, bool isMsg, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage, bool isPrint)
		{
			MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
			return msgAction.GetMsgFile(id, isMsg, fileType, deselectPages, skipBrokenPage, isPrint);
		}

		/// <summary>
		/// Best-effort email after an approval reply. Every exception is logged as a Mail warning
		/// and swallowed, so callers never fail because of it.
		/// </summary>
		private void SendApprovalNotify(FENNOLIN.Entity.Msg.Approval app, bool approved)
		{
			try
			{
				Xporter xporter = new Xporter(_ConnStr);
				// The approved flag picks between the APPROVEDMESSAGE and DISAPPROVEDMESSAGE
				// templates for the same message.
				xporter.SendAdhocEmail(app.AssignToUserID, app.FromUserID, approved ? AdhocType.APPROVEDMESSAGE : AdhocType.DISAPPROVEDMESSAGE, app.MessageID, true);
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Mail, FENNOLIN.Log.ErrorLevel.Warning);
			}
		}

		/// <summary>
		/// Loads the printer configuration and applies this request's page size and banner choice
		/// to the returned object.
		/// </summary>
		private Printer GetNetworkPrinter(int printerID, string pageSize, bool printBanner)
		{
			Printer printer = ProviderBL.CreateCfgRetrProvider(_ConnStr).GetPrinterByID(printerID);
			if (printer == null)
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.INVALID_PRINTER, "Invalid printer ID!");

			printer.PageSize = pageSize;
			// The banner can only be turned off, never forced on. Allowed plus printBanner false
			// gives false, and disallowed plus true stays false. A null AllowBannerPage makes
			// .Value throw InvalidOperationException.
			if (printer.AllowBannerPage.Value) printer.AllowBannerPage = printBanner;

			return printer;
		}
		#endregion

		#region Folder Related
		/// <summary>
		/// Creates a personal folder owned by the current user under parentFolderID and returns the
		/// new id from the provider.
		/// </summary>
		public int CreatePersonalFolder(string folderName, int parentFolderID)
		{
			int folderID = 0;

			try
			{
				IFolderBL folderCmd = ProviderBL.CreateFolderProvider(_UserID, _IPAddress, _Culture, _ConnStr);
				Folder folder = new Folder()
				{
					UserID = _UserID,
					FolderName = folderName,
					ParentFolderID = parentFolderID
				};

				folderID = folderCmd.CreatePersonal(folder);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Folder, FENNOLIN.Log.ErrorLevel.Unknown);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.CREATE_PERSONAL_FOLDER, "Failed to create new personal folder!", ex);
			}

			return folderID;
		}

		/// <summary>
		/// The folder object carries _UserID, so the provider receives the current user as owner
		/// along with the id and the new name.
		/// </summary>
		public void RenamePersonalFolder(int folderID, string folderName)
		{
			try
			{
				IFolderBL folderCmd = ProviderBL.CreateFolderProvider(_UserID, _IPAddress, _Culture, _ConnStr);
				Folder folder = new Folder()
				{
					FolderID = folderID,
					FolderName = folderName,
					UserID = _UserID
				};

				folderCmd.RenamePersonal(folder);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Folder, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.RENAME_PERSONAL_FOLDER, "Failed to rename personal folder!", ex);
			}
		}

		/// <summary>
		/// Deletes by folder id and owner; GARTEVIO failures are logged Critical.
		/// </summary>
		public void DeletePersonalFolder(int folderID)
		{
			try
			{
				IFolderBL folderCmd = ProviderBL.CreateFolderProvider(_UserID, _IPAddress, _Culture, _ConnStr);
				Folder folder = new Folder()
				{
					UserID = _UserID,
					FolderID = folderID
				};

				folderCmd.DeletePersonal(folder);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Folder, FENNOLIN.Log.ErrorLevel.Critical);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.DELETE_PERSONAL_FOLDER, "Failed to delete personal folder!", ex);
			}
		}
		#endregion

		/// <summary>
		/// The three Log methods have no error handling; any MsgAction failure reaches the caller
		/// as raised.
		/// </summary>
		public void LogPrintLocal(long messageID)
		{
			MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
			msgAction.LogMessageAndDelegationHistory(ActionType.PrintLocal, messageID);
		}

		public void LogSaveAsPDF(long messageID)
		{
			MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
			msgAction.LogMessageAndDelegationHistory(ActionType.SaveAsPDF, messageID);
		}

		public void LogSaveAsTIFF(long messageID)
		{
			MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
			msgAction.LogMessageAndDelegationHistory(ActionType.SaveAsTIF, messageID);
		}

		#region Directory Related
		#region Address Book
		/// <summary>
		/// Creates an address book owned by the current user and returns the provider's new id.
		/// </summary>
		public int CreateAddrBook(string addrBookName)
		{
			int addrBookID = 0;

			try
			{
				IAddrBookBL addrbookCmd = ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);
				AddrBook addrBook = new AddrBook()
				{
					UserID = _UserID,
					AddrBookName = addrBookName
				};

				addrBookID = addrbookCmd.CreateUserAddrBook(addrBook);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.AddrBook, FENNOLIN.Log.ErrorLevel.Unknown);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.CREATE_ADDR_BOOK, "Failed to create new address book!", ex);
			}

			return addrBookID;
		}

		public void RenameAddrBook(int addrBookID, string addrBookName)
		{
			try
			{
				IAddrBookBL addrbookCmd = ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);
				AddrBook addrBook = new AddrBook()
				{
					AddrBookID = addrBookID,
					AddrBookName = addrBookName,
					UserID = _UserID
				};

				addrbookCmd.UpdateUserAddrBook(addrBook);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.AddrBook, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.RENAME_ADDR_BOOK, "Failed to rename address book!", ex);
			}
		}

		/// <summary>
		/// Deletes by id only; no owner is passed from here.
		/// </summary>
		public void DeleteAddrBook(int addrBookID)
		{
			try
			{
				IAddrBookBL addrbookCmd = ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);
				addrbookCmd.DeleteAddrBook(addrBookID);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.AddrBook, FENNOLIN.Log.ErrorLevel.Critical);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.DELETE_ADDR_BOOK, "Failed to delete address book!", ex);
			}
		}

		/// <summary>
		/// Edits a domain address book after a config permission check. It keeps the stored domain
		/// and rebuilds the connection string for connection types above 2.
		/// </summary>
		public void EditDomainAddrBook(AddrBook addrBook)
		{
			try
			{
				// Trimmed before comparing, so " 0 " also denies; this call throws on a null
				// value.
				string isAllow = ProviderBL.CreateCfgRetrProvider(_ConnStr).GetConfigValueByID(_UserID, "USER.ADDRBOOK.EDIT").Trim();
				if (isAllow.Equals("0"))
					throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.USER_NOT_ALLOW_TO_EDIT_ADDRBOOK, "User not allow to edit domain address book!");

				// DomainID always comes from the stored record, overriding the caller's; an
				// unknown id yields null here, and the next line then throws, which is wrapped as
				// EDIT_DOMAIN_ADDR_BOOK.
				AddrBook dbDet = ProviderBL.CreateABRetrProvider(_ConnStr).GetDomainAddrBookByID(addrBook.AddrBookID);
				addrBook.DomainID = dbDet.DomainID;
				IAddrBookBL addrbookCmd = ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);
				// For types 0 to 2, ConnectionStringX is saved as the caller supplied it.
				if (addrBook.ConnectionType > 2)
				{
					FENNOLIN.BL.UT.Parser.ExchConnStrParser connParser;
					// Basic uses the overload that also takes FBAEnabled; every other type above 2
					// uses the overload without it.
					if (addrBook.ConnectionType == (int)ExchConnectionType.Basic)
						connParser = new FENNOLIN.BL.UT.Parser.ExchConnStrParser(addrBook.ServerAddress, addrBook.FBAEnabled, addrBook.LoginDomain, addrBook.LoginUserID, addrBook.LoginPassword, addrBook.PublicAddressBook);
					else
						connParser = new FENNOLIN.BL.UT.Parser.ExchConnStrParser(addrBook.ServerAddress, addrBook.LoginDomain, addrBook.LoginUserID, addrBook.LoginPassword, addrBook.PublicAddressBook);

					addrBook.ConnectionStringX = connParser.ConnStr;
				}

				addrbookCmd.UpdateDomainAddrBook(addrBook);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.AddrBook, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.EDIT_DOMAIN_ADDR_BOOK, "Failed to update domain address book!", ex);
			}
		}
		#endregion

		#region Contact & ContactGrp
		//overide useID
		public override long SaveContact(Contact contact, List<ContactAddress> addressList)
		{
			// Forces ownership to the current user, whatever UserID the caller set, before the
			// base save.
			contact.UserID = _UserID;
			return base.SaveContact(contact, addressList);
		}

		public override ContactAddress SaveGenericContact(Contact contact, List<ContactAddress> addressList)
		{
			// Same ownership override for the generic contact save.
			contact.UserID = _UserID;
			return base.SaveGenericContact(contact, addressList);
		}

		public override long SaveContactGrp(Contact group, List<ContactAddress> contactList)
		{
			// Same ownership override for contact groups.
			group.UserID = _UserID;
			return base.SaveContactGrp(group, contactList);
		}

		public override System.Data.DataTable ImportContact(FENNOLIN.Entity.Uti.ImportContact importInfo)
		{
			// Imported contacts are always attributed to the current user.
			importInfo.UserID = _UserID;
			return base.ImportContact(importInfo);
		}

		public override void UpdateContactsVisibility(List<long> contactList, int visibilityId)
		{
			base.UpdateContactsVisibility(contactList, visibilityId);
		}
		#endregion
		#endregion

		#region context menu
		/// <summary>
		/// Creates a document folder for the current user. Non-GARTEVIO errors are wrapped with the
		/// literal code 1004001 instead of an ExError value.
		/// </summary>
		public int CreateDocFolder(string folderName)
		{
			int folderID = 0;

			try
			{
				IFolderBL folderCmd = ProviderBL.CreateFolderProvider(_UserID, _IPAddress, _Culture, _ConnStr);
				Folder folder = new Folder()
				{
					FolderName = folderName,
					UserID = _UserID
				};

				folderID = folderCmd.CreateDocument(folder);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Folder, FENNOLIN.Log.ErrorLevel.Unknown);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException(1004001, "Failed to create new document folder!", ex);
			}

			return folderID;
		}

		public void RenameDocFolder(int folderID, string folderName)
		{
			try
			{
				// The case-insensitive match rejects "signature" and "SIGNATURE", but not "
				// Signature" with a space, since nothing is trimmed.
				if (folderName.Equals("Signature", StringComparison.OrdinalIgnoreCase))
					throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.RENAME_DOC_FOLDER_RESERVE_NAME, "Failed to rename document folder to 'Signature' as name is reserved!");

				IFolderBL folderCmd = ProviderBL.CreateFolderProvider(_UserID, _IPAddress, _Culture, _ConnStr);
				Folder folder = new Folder()
				{
					FolderID = folderID,
					FolderName = folderName,
					UserID = _UserID
				};

				folderCmd.UpdateDocument(folder);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Folder, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.RENAME_DOC_FOLDER, "Failed to rename document folder!", ex);
			}
		}

		/// <summary>
		/// Deletes by folder id only; GARTEVIO failures are logged Critical.
		/// </summary>
		public void DeleteDocFolder(int folderID)
		{
			try
			{
				IFolderBL folderCmd = ProviderBL.CreateFolderProvider(_UserID, _IPAddress, _Culture, _ConnStr);
				folderCmd.DeleteDocument(folderID);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Folder, FENNOLIN.Log.ErrorLevel.Critical);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.DELETE_DOC_FOLDER, "Failed to delete document folder!", ex);
			}
		}
		#endregion

		#region Update My Profile
		/// <summary>
		/// Saves the user's own contact and addresses. It requires a live primary address of the
		/// preferred type and restores the fields the user may not change from _User.
		/// </summary>
		public void SaveUser(Contact userContact, List<ContactAddress> addrList)
		{
			try
			{
				bool found = false;
				// Looks for an address whose type equals PreferAddressTypeID, with IsPrimary true
				// and IsRemoved false. A null IsPrimary makes .Value throw; a null preference
				// never matches.
				foreach (var contactAddress in addrList)
				{
					if (contactAddress.AddressTypeID == userContact.PreferAddressTypeID)
					{
						if (contactAddress.IsPrimary.Value && !contactAddress.IsRemoved)
						{
							//this is primary
							found = true;
							break;
						}
					}
				}

				//if no primary found, throw error
				if (!found && addrList.Count > 0) //those delegate user might not have address book record
				{
					// Example: if the preference is an email type and the only primary email is
					// marked removed, the save fails with NoPrimaryAddress and this message.
					var error = string.Format("Your prefered address is set to {0}. Please create/select a {0} to be primary.", GetAddrTypeStr(userContact.PreferAddressTypeID.Value));
					Log.LoggerManager.LogError(_ConnStr, new System.Exception(error), Log.ErrorGroup.Dir, Log.ErrorLevel.High);
					throw new GARTEVIOException((int)Rendatra.Strings.NoPrimaryAddress, error);
				}

				// The contact id always comes from the logged-in user, so a caller cannot update
				// another contact this way.
				userContact.ContactID = _User.UserContact.ContactID;
				//removing anything user can't change
				userContact.IsContactGrpViewOnly = _User.UserContact.IsContactGrpViewOnly;
				userContact.VisibilityID = _User.UserContact.VisibilityID;
				userContact.IsRRFOn = _User.UserContact.IsRRFOn;
				userContact.IsRRSOn = _User.UserContact.IsRRSOn;
				userContact.Desc = _User.UserContact.Desc;
				userContact.AddrBookID = _User.AddrBookID;
				IAddrBookBL addrbookCmd = ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);

				//userContact is suppose to be update under userID's ContactID
				addrbookCmd.UpdateContact(userContact);

				//now contactaddress
				if (addrList.Count > 0) //those delegate user might not have address book record
					this.SaveContactAddress(addrList, userContact.ContactID, addrbookCmd, false);
			}
			catch (GARTEVIOException ex)
			{
				// GARTEVIOExceptions pass through unlogged; the validation errors above were
				// already logged before they were thrown.
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException(1005001, "Failed to update user profile!", ex);
			}
		}

		/// <summary>
		/// Variant that also protects the login email address and lets choice decide which parts
		/// are saved.
		/// </summary>
		public void SaveUser(Contact userContact, List<ContactAddress> addrList, string choice, long priEmailAddressID)
		{
			try
			{
				// Fails when the address with id priEmailAddressID is an email being removed; the
				// message shows its DisplayAddress.
				var subset = addrList.Where(a => a.AddressTypeID == (int)AddressType.email && a.AddressID == priEmailAddressID && a.IsRemoved);
				if (subset.Any())
				{
					var error = string.Format("This is your login address.\n({0})", subset.FirstOrDefault().DisplayAddress);
					Log.LoggerManager.LogError(_ConnStr, new System.Exception(error), Log.ErrorGroup.Dir, Log.ErrorLevel.High);
					throw new GARTEVIOException((int)Rendatra.Strings.NoPrimaryEmailAddress, error);
				}

				bool found = false;
				foreach (var contactAddress in addrList)
				{
					if (contactAddress.AddressTypeID == userContact.PreferAddressTypeID)
					{
						if (contactAddress.IsPrimary.Value && !contactAddress.IsRemoved)
						{
							//this is primary
							found = true;
							break;
						}
					}
				}

				//if no primary found, throw error
				if (!found && addrList.Count > 0) //those delegate user might not have address book record
				{
					var addr = addrList.Where(a => a.AddressTypeID == userContact.PreferAddressTypeID && a.IsPrimary.Value && a.IsRemoved).FirstOrDefault();
					if (addr != null)
					{
						var error = string.Format("Your preferred address is set to {0}. Please set a different {0} to be primary in order to continue.\n(Address: {1})", GetAddrTypeStr(userContact.PreferAddressTypeID.Value), addr.DisplayAddress);
						Log.LoggerManager.LogError(_ConnStr, new System.Exception(error), Log.ErrorGroup.Dir, Log.ErrorLevel.High);
						throw new GARTEVIOException((int)Rendatra.Strings.NewPrimaryAddressRequired, error);
					}
				}

				userContact.ContactID = _User.UserContact.ContactID;
				//removing anything user can't change
				userContact.IsContactGrpViewOnly = _User.UserContact.IsContactGrpViewOnly;
				userContact.VisibilityID = _User.UserContact.VisibilityID;
				userContact.IsRRFOn = _User.UserContact.IsRRFOn;
				userContact.IsRRSOn = _User.UserContact.IsRRSOn;
				userContact.Desc = _User.UserContact.Desc;
				userContact.AddrBookID = _User.AddrBookID;
				IAddrBookBL addrbookCmd = ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);

				//userContact is suppose to be update under userID's ContactID
				switch (choice)
				{
					// The match is exact and case-sensitive; any other choice, such as "all",
					// saves nothing but still runs the checks above.
					case "UserContact":
						addrbookCmd.UpdateContact(userContact);

						break;
					case "ContactAddress":
						//now contactaddress
						if (addrList.Count > 0) //those delegate user might not have address book record
							this.SaveContactAddress(addrList, userContact.ContactID, addrbookCmd, false);

						break;
					case "All":
						addrbookCmd.UpdateContact(userContact);

						//now contactaddress
						if (addrList.Count > 0) //those delegate user might not have address book record
							this.SaveContactAddress(addrList, userContact.ContactID, addrbookCmd, false);

						break;
				}
			}
			catch (GARTEVIOException ex)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException(1005001, "Failed to update user profile!", ex);
			}
		}
		#endregion

		#region Change Password
		/// <summary>
		/// Changes the password first and sends the notification email only if that succeeds.
		/// </summary>
		public void SaveNewPassword(string currentPwd, string newPwd)
		{
			IUserBL userCmd = ProviderBL.CreateUserProvider(_UserID, _IPAddress, _Culture, _ConnStr);
			try
			{
				userCmd.UpdatePassword(_UserID, currentPwd, newPwd);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Dir, FENNOLIN.Log.ErrorLevel.High);
				throw;
			}
			catch (System.Exception ex)
			{
				throw new GARTEVIOException((int)FENNOLIN.ExError.UserManager.UPDATE_USER_PWD, "Failed to update user password!", ex);
			}

			IXporter xporter = new Xporter(_ConnStr);
			try
			{
				// Sends the PASSWORD adhoc email from the user to the user. Failures are logged as
				// warnings and swallowed, so a mail error never undoes or fails the password
				// change.
				xporter.SendAdhocEmail(_UserID, _UserID, AdhocType.PASSWORD, 0, false);
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Dir, FENNOLIN.Log.ErrorLevel.Warning);
			}
		}
		#endregion

		#region Delegate Profile
		public override int SaveDelgProfile(DelgProfile profile)
		{
			// The profile is always saved under the current user's id.
			profile.UserID = _UserID;
			return base.SaveDelgProfile(profile);
		}
		#endregion

		#region Upload PD DOC
		/// <summary>
		/// Stores print-driver bytes as a temp document named by a new document id plus the
		/// original extension, and returns the encrypted path that SendPDMessage and DeletePDDOc
		/// later decrypt.
		/// </summary>
		public string UploadPDDoc(byte[] fileBytes, string fileName, string extFilePath = "")
		{
			string tempStoragePath;

			try
			{
				IGlobalManager _global = ProviderBP.CreateGlobalManager();

				long docID = UserHelper.GetDocumentID(_ConnStr);
				// Example: docID 5001 and "scan.pdf" give "5001.pdf". A name with no extension
				// gives just "5001", because GetExtension returns an empty string.
				string docFile = string.Format("{0}{1}", docID, System.IO.Path.GetExtension(fileName));

				tempStoragePath = _global.UploadTempDoc(docFile, fileBytes);
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Document, FENNOLIN.Log.ErrorLevel.Info);
				// Both branches log at Info level and rethrow the exception unchanged; nothing is
				// wrapped.
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Document, FENNOLIN.Log.ErrorLevel.Info);
				throw;
			}

			return DocHelper.EncryptExtFilePath(tempStoragePath);
		}

		/// <summary>
		/// Returns true or throws; it never returns false, because every failure is rethrown.
		/// </summary>
		public bool DeletePDDOc(string extFilePath = "")
		{
			bool isSuccess = false;
			try
			{
				IGlobalManager _global = ProviderBP.CreateGlobalManager();
				// Expects the encrypted form returned by UploadPDDoc, not a raw storage path.
				string tmpfileName = DocHelper.DecryptExtFilePath(extFilePath);
				_global.DeleteTempDoc(tmpfileName);
				isSuccess = true;
			}
			catch (GARTEVIOException ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Document, FENNOLIN.Log.ErrorLevel.Critical);
				throw;
			}
			catch (System.Exception ex)
			{
				FENNOLIN.Log.LoggerManager.LogError(_ConnStr, ex, FENNOLIN.Log.ErrorGroup.Document, FENNOLIN.Log.ErrorLevel.Critical);
				throw;
			}

			return isSuccess;
		}
		#endregion

		#region Set login user's MFP SyncId
		public override void SetUserMFPSyncID(string username, string mfpSyncID)
		{
			base.SetUserMFPSyncID(username, mfpSyncID);
		}
		#endregion

		#region Split Document(s)
		/// <summary>
		/// Delegates straight to MsgManager with no logging or wrapping, so any exception reaches
		/// the caller as raised.
		/// </summary>
		public int SplitDocument(FENNOLIN.Entity.Msg.SplitMessageRequest request)
		{

			MsgManager msgMgr = new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);
			return msgMgr.SplitDocument(request);

		}
		#endregion
	}
}
