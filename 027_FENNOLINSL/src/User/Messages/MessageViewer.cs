/*
 * Builds the data for a message detail view and its extra-info panel as MediatR request handlers.
 * QueryHandler resolves the message from its MID and fills in missing parameters when the view is
 * opened from an email link. It checks that the caller owns the message or is its assigned
 * approver, marks it read and logs the view, then fills a ViewModel. That model carries the
 * message details, the first page of transactions and the toolbar buttons allowed for the current
 * folder. QueryDetailHandler loads one message by id and formats its counters and dates in the
 * user's time zone into a MessageXInfoModel.
 */
namespace FENNOLIN.SL.User.Messages
{
	using Entity.AppCodes;
	using Entity.Dir;
	using Entity.Log;
	using Entity.Msg;
	using Entity.Sdk;
	using Entity.Uti;
	using BL;
	using BL.Data;
	using BL.IF.Data;
	using BP.IF.Dir;
	using BP.IF.Retr;
	using Common;
	using Context;
	using Extension;
	using DL.Lib;
	using MediatR;
	using System;
	using System.Collections.Generic;
	using System.Configuration;
	using System.Linq;
	using System.Net;
	using System.Reflection;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Web;
	using System.Xml.Serialization;
	using System.IO;

	/// <summary>
	/// Holds only nested types: the two enums, the request and response models, and the handlers
	/// that fill them.
	/// </summary>
	public class MessageViewer
	{
		#region Init

		/// <summary>
		/// MV Initialize Type
		/// </summary>
		public enum MVInitType
		{
			/// <summary>
			/// Load Page
			/// </summary>
			LoadPage = 1,
			/// <summary>
			/// Get Left SubTree
			/// </summary>
			GetMVChildNodes,
			/// <summary>
			/// Details Info
			/// </summary>
			DetailsInfo
		}

		#endregion

		#region Getter

		/// <summary>
		/// MV Get Types
		/// </summary>
		public enum MVNodesType
		{
			/// <summary>
			/// Get Messages
			/// </summary>
			Message,
			/// <summary>
			/// Get Transactions
			/// </summary>
			Transaction,
			/// <summary>
			/// Get Attempts
			/// </summary>
			Attempt,
			/// <summary>
			/// Message, Transaction and Attempt take the implicit values 0, 1 and 2, and
			/// Notification is set to 4, so no member has the value 3.
			/// </summary>
			Notification = 4
		}

		#endregion

		#region Model

		/// <summary>
		/// Shared request and response fields; ids are kept as strings and converted to numbers
		/// where they are used.
		/// </summary>
		public class BaseModel
		{
			/// <summary>
			/// QueryHandler resolves this value to ID through GetMessageIdByMid before doing
			/// anything else, so any ID sent by the caller is overwritten.
			/// </summary>
			public string MID { get; set; }
			/// <summary>
			/// gets or sets id
			/// </summary>
			public string ID { get; set; }
			/// <summary>
			/// Folder id as text; ProcessFromEmailLink may replace it with the owner's folder or
			/// with the MessageApproval folder id.
			/// </summary>
			public string FolderID { get; set; }
			public string FolderName { get; set; }
			/// <summary>
			/// gets or sets user msg id
			/// </summary>
			public string UserMsgID { get; set; }
			/// <summary>
			/// gets or sets the delegator's user id
			/// </summary>
			public string DelgID { get; set; }
			/// <summary>
			/// gets or sets the delegator's profile id
			/// </summary>
			public string DelgPro { get; set; }
			/// <summary>
			/// gets or sets the app req id
			/// </summary>
			public string AppReqID { get; set; }
			/// <summary>
			/// gets or sets the delegator's full name
			/// </summary>
			public string DelgName { get; set; }
			/// <summary>
			/// gets or sets the transaction id
			/// </summary>
			public string TransactionId { get; set; }
			/// <summary>
			/// gets or sets the refresh location
			/// </summary>
			public string RefreshLocation { get; set; }
			/// <summary>
			/// gets or sets the http request
			/// </summary>
            public HttpRequestBase Request { get; set; }
			/// <summary>
			/// Set by QueryHandler from the user's AllowViewImage preference and the private
			/// ShowImage folder check.
			/// </summary>
			public bool ShowImage { get; set; }
            /// <summary>
            /// When true, QueryHandler neither marks the message read nor logs the view, and it
            /// hides the image tab.
            /// </summary>
            public bool ViewDetailOnly { get; set; }
            /// <summary>
            /// Copied from the message's SourceTag by both handlers.
            /// </summary>
            public string Source { get; set; }
        }

		/// <summary>
		/// Adds the message detail texts shown in the details section to the shared base fields.
		/// </summary>
		public class MessageModel : BaseModel
		{
			/// <summary>
			/// These Txt fields hold display strings formatted by the handlers, not raw values.
			/// </summary>
			public string TxtCreateDate { get; set; }
			public string TxtMsgNo { get; set; }
			public string TxtNote { get; set; }
			public string TxtStatus { get; set; }
			public string StatusID { get; set; }
			/// <summary>
			/// Filled with the upper-cased PrintSaveFormat from the user preference.
			/// </summary>
			public string DdlOutputFile { get; set; }
			/// <summary>
			/// gets or sets the extimagepath
			/// </summary>
			public string ImagePath { get; set; }
			/// <summary>
			/// Set to true, and TxtDelegatee filled, only when the message has a non-empty SentBy
			/// value.
			/// </summary>
			public bool ShowRowDelegatee { get; set; }
			public string TxtDelegatee { get; set; }
		}

		/// <summary>
		/// Result of QueryDetailHandler, adding counts, owner, subject, schedule and barcode data
		/// to the message detail fields.
		/// </summary>
		public class MessageXInfoModel : MessageViewer.MessageModel, IRequest
		{
			/// <summary>
			/// Stays null when the message's CompleteDate is DateTime.MinValue.
			/// </summary>
			public string TxtCompDate { get; set; }
			public string TxtCrDate { get; set; }
			public string TxtMsgType { get; set; }
			public string TxtTracking { get; set; }
			public string TxtPageCount { get; set; }
			public string TxtPageSent { get; set; }
			public string TxtRemoteCSID { get; set; }
			public string TxtSchDate { get; set; }
			public string TxtTransactID { get; set; }
			public string TxtBillingCode { get; set; }
			public string TxtOwnerDomain { get; set; }
			public string TxtOwnerName { get; set; }
			public string TxtProcCount { get; set; }
			public string TxtSubject { get; set; }
			public string TxtTotalComplete { get; set; }
			public string TxtTotalDoc { get; set; }
			public string TxtTotalFail { get; set; }
			public string TxtTotalTransact { get; set; }
			/// <summary>
			/// barcode list
			/// </summary>
			public List<BarCode> BarCodeList { get; set; }
			/// <summary>
			/// msgid
			/// </summary>
			public string BarcodeMsgID { get; set; }
			public string BarcodeWidth { get; set; }
		}

		/// <summary>
		/// Result of QueryHandler for the full message view.
		/// </summary>
		public class ViewModel : MessageViewer.MessageModel, IRequest
		{
			/// <summary>
			/// gets or sets the section's button list
			/// </summary>
			public Dictionary<string, List<ActionButtonModel>> SectionMap { get; set; }

			/// <summary>
			/// Holds at most the first 10 transactions of the message, each paired with its
			/// resolved error info.
			/// </summary>
			public List<MessageViewer.TransactionDetailsCustom> TransactionDetailsList { get; set; }
			public BP.UserPreference TabVisibilityProperty { get; set; }
			public bool ShowApprovalPanel { get; set; }
			public bool ShowDelegateeHistory { get; set; }
			public bool CheckFailedNotification { get; set; }
			/// <summary>
			/// determines if the current user is an approver
			/// </summary>
			public bool IsApprover { get; set; }
			/// <summary>
			/// determines if the transaction list on the transactions tab has more records
			/// </summary>
			public bool HasMoreTransactions { get; set; }
			/// <summary>
			/// the total count for transaction list
			/// </summary>
			public int TotalTransactionDetailsList { get; set; }
			/// <summary>
			/// the starting page for transaction list
			/// </summary>
			public int TransPage { get; set; } = 1;
			/// <summary>
			/// the size/limit of transaction list
			/// </summary>
			public int TransSize { get; set; } = 10;
		}

		/// <summary>
		/// Pairs one transaction row with the error info resolved for it; QueryHandler never leaves
		/// MsgErrorInfo null.
		/// </summary>
		public class TransactionDetailsCustom
		{
			public TransactionDetails TransactionDetails { get; set; }
			public MsgErrorInfo MsgErrorInfo { get; set; }
		}

		#endregion

		#region Additional Info Model

		/// <summary>
		/// Flat set of display strings for the additional message information.
		/// </summary>
		public class AdditionalInfo
		{
			/// <summary>
			/// completion date
			/// </summary>
			public string TxtCompDate { get; set; }
			public string TxtCrDate { get; set; }
			public string TxtMsgID { get; set; }
			public string TxtMsgNo { get; set; }
			public string TxtMsgType { get; set; }
			public string TxtTracking { get; set; }
			public string TxtPageCount { get; set; }
			public string TxtPageSent { get; set; }
			public string TxtRemoteCSID { get; set; }
			public string TxtSchDate { get; set; }
			public string TxtTransactID { get; set; }
		}

		#endregion

		#region Query

		/// <summary>
		/// Request for the message view; carries the BaseModel fields and is answered with a
		/// ViewModel.
		/// </summary>
		public class Query : BaseModel, IRequest<ViewModel>
		{
			public Query()
			{
			}
		}

		/// <summary>
		/// Request for the extra-info panel; MsgID is parsed as a 64-bit number by
		/// QueryDetailHandler.
		/// </summary>
		public class QueryMessageInfo : IRequest<MessageXInfoModel>
		{
			public string MsgID { get; set; }
		}

		#endregion

		#region Data

		/// <summary>
		/// Describes which node to load; each constructor sets Category to match the id it
		/// receives.
		/// </summary>
		public class DetailsQuery
		{
			public string Id { get; set; } = string.Empty;
			public string Addr { get; set; } = string.Empty;
			public string Info { get; set; } = string.Empty;
			public MVNodesType Category { get; set; }
			public bool IsNotify { get; set; }

			/// <summary>
			/// Leaves Id, Addr and Info empty, IsNotify false and Category at its default value,
			/// Message (0).
			/// </summary>
			public DetailsQuery()
			{
			}

			/// <param name="messageId"></param>
			public DetailsQuery(string messageId)
			{
				Id = messageId;
				Category = MVNodesType.Message;
			}

			/// <param name="transactId"></param>
			/// <param name="isnotify"></param>
			/// <param name="getNodeType"></param>
			public DetailsQuery(string transactId, bool isnotify, MVNodesType getNodeType = MVNodesType.Transaction)
			{
				Id = transactId;
				IsNotify = isnotify;
				Category = getNodeType;
			}

			/// <param name="transmissionId"></param>
			/// <param name="addrId"></param>
			/// <param name="info"></param>
			public DetailsQuery(string transmissionId, string addrId, string info)
			{
				Id = transmissionId;
				Addr = addrId;
				Info = info;
				// The three-string form always means an attempt, identified by transmission id,
				// address id and info.
				Category = MVNodesType.Attempt;
			}
		}

		/// <summary>
		/// Handles Query; it reads and writes the inherited fields (_msgID, _folderID, _userMsgID,
		/// _delgID, _delgPro, _appReqID) after InitData has run on the request.
		/// </summary>
		public sealed class QueryHandler : MVBaseHandler<MessageViewer.BaseModel>, IRequestHandler<Query, ViewModel>
		{
			private readonly IObjRetrieval _objRetrieval;
			private readonly IAuthUserContext _authUserContext;
			private readonly IMsgRetrieval _msgRetrieval;
			private readonly IUserManager _usrMgr;
			private readonly IDelgRetrieval _delgRetrieval;

			/// <param name="objRetrieval"></param>
			/// <param name="authUserContext"></param>
			/// <param name="msgRetrieval"></param>
			/// <param name="usrMgr"></param>
			/// <param name="delgRetrieval"></param>
			public QueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext, IMsgRetrieval msgRetrieval, IUserManager usrMgr, IDelgRetrieval delgRetrieval)
			{
				_objRetrieval = objRetrieval;
				_authUserContext = authUserContext;
				_msgRetrieval = msgRetrieval;
				_usrMgr = usrMgr;
				_delgRetrieval = delgRetrieval;
			}

			/// <param name="request"></param>
			/// <param name="cancellationToken"></param>
			public async Task<ViewModel> Handle(Query request, CancellationToken cancellationToken)
			{
				// ProcessFromEmailLink and the access checks below all work from this resolved id.
				request.ID = _msgRetrieval.GetMessageIdByMid(request.MID);
				long userId = _authUserContext["FxUserID"].ConvertToLong();
				// Date and time patterns joined with a space; every transaction date string must
				// match this combined pattern exactly to pass ParseExact.
				string mdtFormat = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];
				// Remains false unless the approval branch below grants access; it ends up in
				// vModel.IsApprover.
				var isAppAccessible = false;

				// process action based on email link
				ProcessFromEmailLink(ref request, userId);

				// Init variables
				InitData(request);

				// Get details for detail and attempts section
				MsgDetails messageDetails = _objRetrieval.GetMessage(_msgID, false);
				// A null result means the user has no user-message record for this id; access then
				// depends on an approval request, otherwise the call is forbidden.
				MessageDetails2 userMessageDetails = _msgRetrieval.GetUserMsgByUserMsgId(request.UserMsgID.ConvertToLong());
				// A status text of "No Status Defined" (case-insensitive) is turned into StatusID
				// -1 before the status is rendered.
				messageDetails.StatusID = messageDetails.StatusText.Equals("No Status Defined", StringComparison.CurrentCultureIgnoreCase)
						? -1 : messageDetails.StatusID;

				if (userMessageDetails != null)
				{
					// A folder id of 0 means none was given, so the message's own folder is used.
					_folderID = _folderID == 0 ? messageDetails.FolderID : _folderID;

					// hack urgent
					if (_folderID != (int)Folders.MessageApproval
						&& !userMessageDetails.IsRead.ToBoolean())
					{
						// Reached only for unread messages outside the approval folder; the Owner
						// names the message and user-message pair to mark.
						Owner owner = new()
						{
							MessageID = this._msgID,
							UserMsgID = this._userMsgID
						};

						// Delegator id and profile are set on the user manager before
						// MarkMsgAsRead, so the mark is recorded in the delegator's context.
						if (!String.IsNullOrEmpty(request.DelgID))
						{
							_usrMgr.DelegatorID = request.DelgID.ConvertToLong();
						}
						if (!String.IsNullOrEmpty(request.DelgPro))
						{
							_usrMgr.DelgProfileID = request.DelgPro.ConvertToInt();
						}

						if (!request.ViewDetailOnly)
						{
							// mark this message as read and log it...
							_usrMgr.MarkMsgAsRead(owner);
						}
					}
				}
				else if (!string.IsNullOrEmpty(request.AppReqID) && request.AppReqID.ConvertToLong() > 0)
				{
					// Access through an approval request is allowed only when the approval is
					// assigned to the delegator id or the logged-in user.
					var approvalResult = _objRetrieval.GetApproval(request.AppReqID.ConvertToLong());
					// check if logged-in user is an assigned approver
					isAppAccessible = approvalResult.AssignToUserID == _delgID || approvalResult.AssignToUserID == userId;
					if (!isAppAccessible)
					{
						throw new GARTEVIOException(HttpStatusCode.Forbidden);
					}
				}
				else
				{
					// Neither a user-message record nor a positive approval request id was found,
					// so the view is refused.
					throw new GARTEVIOException(HttpStatusCode.Forbidden);
				}

				// log action
				if (!request.ViewDetailOnly)
				{
					// A user-message id of 0 is logged as an empty string rather than "0".
					_usrMgr.LogAction(LogType.UserViewMsg, request.ID, _userMsgID == 0 ? string.Empty : _userMsgID.ToString());
				}

				// Loads only the first page of transactions (offset 0, 10 rows); the full count is
				// fetched separately and stored in TotalTransactionDetailsList.
				List<TransactionDetails> transDetailsList = this._msgRetrieval.GetXsactDetailsListByMsgPage(messageDetails.MessageID, 0, 10);
				var transactionsTotal = this._msgRetrieval.CountXsactDetailsListByMsgPage(messageDetails.MessageID);
				// get track rec
				_trackRecCount = messageDetails.TrackRecCount;

				_msgType = !string.IsNullOrEmpty(messageDetails.StatusID.ToString())
					? messageDetails.MessageTypeID : 0;

				// get tab visibility property
				var tabVisibilty = _objRetrieval.GetUserPreference(_delgID, _delgPro);

				// check if has rebroadcast
				bool haveRebroadcast = _objRetrieval.GetDelgActionTrailExists(_msgID);

				// A profile is loaded only for a positive delegator profile id; DelgName then
				// becomes "user (domain)", otherwise the name from the request is kept.
				var delgProfile = _delgPro > 0 ? _delgRetrieval.GetProfileByID(_delgPro) : null;

				// Notes have a space added inside each angle bracket, so "<b>" becomes "< b >" and
				// is not read as markup.
				ViewModel vModel = new()
				{
					ID = _msgID.ConvertToString(),
					UserMsgID = _userMsgID.ConvertToString(),
					AppReqID = _appReqID.ConvertToString(),
					TabVisibilityProperty = tabVisibilty,
					DdlOutputFile = tabVisibilty.PrintSaveFormat.ToUpper(),

					FolderID = request.FolderID,
					FolderName = request.FolderName.UppercaseFirst(),
					DelgID = request.DelgID,
					DelgName = delgProfile != null ? $"{delgProfile.DelgUserName} ({delgProfile.DomainName})" : request.DelgName,
					DelgPro = request.DelgPro,
					RefreshLocation = request.RefreshLocation,

					//set details
					TxtCreateDate = messageDetails.CreateDate.DateTimeToString(userTimeZone: _authUserContext["CULTURE.TIME.ZONE"]),
					TxtMsgNo = messageDetails.MessageNo.ConvertToString(),
					TxtNote = messageDetails.Note.Replace("<", "< ").Replace(">", " >") +
								messageDetails.OverflowNote.Replace("<", "< ").Replace(">", " >"),
					TxtStatus = messageDetails.StatusID.MessageStatus(),
					StatusID = messageDetails.StatusID.ToString(),

					ShowDelegateeHistory = haveRebroadcast,
					Source = messageDetails.SourceTag
				};

				vModel.IsApprover = isAppAccessible;

				//set dll access
				ActionModel dllAccess = ProcessDllAccess(tabVisibilty, _folderID);
				vModel.SectionMap = GenerateActionButtonModel(dllAccess, Localize.ActionButtonModelMsgViewerXml());

				// The approval panel is shown whenever the message has a non-blank approval
				// request list.
				if (!string.IsNullOrWhiteSpace(messageDetails.ApprovalReqList))
				{
					vModel.ShowApprovalPanel = true;
				}

				// The external image path is exposed only when the application code, compared in
				// lower case, matches this one value.
				if (Helper.AppCode.ToLowerInvariant().Equals("prudential"))
				{
					vModel.ImagePath = messageDetails.ExtImagePath;
				}
				// Each transaction's dates are reformatted into the user's time zone and its error
				// info is resolved before the row is added.
				List<MessageViewer.TransactionDetailsCustom> transactionDetailsList = new();
				foreach (TransactionDetails transDetail in transDetailsList)
				{
					MessageViewer.TransactionDetailsCustom transactionDetails = new();
					transactionDetails.TransactionDetails = transDetail;
					if (!string.IsNullOrEmpty(transactionDetails.TransactionDetails.CreatedDate))
					{
						// ParseExact throws FormatException if CreatedDate does not match
						// mdtFormat in the user's current culture.
						DateTime createDt = DateTime.ParseExact(transactionDetails.TransactionDetails.CreatedDate, mdtFormat, _authUserContext.CurrentCulture);
						transactionDetails.TransactionDetails.CreatedDate = createDt.DateTimeToString(userTimeZone: _authUserContext["CULTURE.TIME.ZONE"]);
					}

					if (!string.IsNullOrEmpty(transactionDetails.TransactionDetails.CompleteDate))
					{
						DateTime completeDt = DateTime.ParseExact(transactionDetails.TransactionDetails.CompleteDate, mdtFormat, _authUserContext.CurrentCulture);
						transactionDetails.TransactionDetails.CompleteDate = completeDt.DateTimeToString(userTimeZone: _authUserContext["CULTURE.TIME.ZONE"]);
    }
					// Error info is looked up first by error id, then by error text; if both
					// lookups give null, an empty MsgErrorInfo is used.
					transactionDetails.MsgErrorInfo = DataRetrieval.GetMsgErrorInfo(transDetail.TransmitErrorID);
					if (transactionDetails.MsgErrorInfo == null)
					{
						transactionDetails.MsgErrorInfo = DataRetrieval.GetMsgErrorInfo(transDetail.TransmitErrorInfo);
					}
					transactionDetails.MsgErrorInfo = transactionDetails.MsgErrorInfo == null ? new MsgErrorInfo() : transactionDetails.MsgErrorInfo;
					// This is overwritten on every pass, so after the loop it holds the id of the
					// last transaction, or stays unset when there are none.
					vModel.TransactionId = transactionDetails.TransactionDetails.TransactionID;
					// Each row is flagged when a failed notification exists under this transaction
					// id for the message.
					transactionDetails.TransactionDetails.IsFailedNotification = this._msgRetrieval.IsFailedNotifyListByParent(vModel.TransactionId.ConvertToInt64(), messageDetails.MessageID);
					transactionDetailsList.Add(transactionDetails);
				}
				vModel.TransactionDetailsList = transactionDetailsList;
				if (!string.IsNullOrEmpty(messageDetails.SentBy))
				{
					vModel.ShowRowDelegatee = true;
					vModel.TxtDelegatee = messageDetails.SentBy;
				}
				vModel.TotalTransactionDetailsList = transactionsTotal;
				// The image tab is hidden for detail-only views. Below, ShowImage is forced true
				// when AllowViewImage is false; otherwise it depends on the folder check.
				vModel.TabVisibilityProperty.ShowImageTab = !request.ViewDetailOnly;

				#region Image Preview
				/**
				 * Image Preview just have another option to preview the image.
				 * ShowImage = Admin and special profile only, but privacy = false will make the image will be saw by all user.
				 * The other option will set on ShowImageTab, if true then the tab will be shown and can be configured from profile setting
				 * if false then tab will not be shown by default.
				 */

				// Show Preview image by default
				vModel.ShowImage = tabVisibilty.AllowViewImage ? ShowImage(request.FolderID, request.FolderName) : true;
				#endregion
				return vModel;
			}


			/// <summary>
			/// Builds the toolbar flags. Print, download, forward-to-user, save-as, read/unread and
			/// notification buttons are set for every folder, and the rest depend on the current
			/// folder.
			/// </summary>
			private ActionModel ProcessDllAccess(BP.UserPreference userPref, int folderID)
			{
				ActionModel accessValue = new();

				//access independendent to folder
				accessValue.TlbbtnPrintLocal = userPref.AllowPrint;
				accessValue.TlbbtnPrintNetwork = userPref.AllowPrint;
				accessValue.TlbbtnDownload = userPref.AllowDownload;
				accessValue.TlbbtnFwdUsr = userPref.AllowForwardToUser;
				// These flags are set before the switch, so a folder case may still turn them off,
				// as the approval and spam cases do for the notification buttons.
				accessValue.TlbbtnSaveAsPDF = true;  // always on
				accessValue.TlbbtnSaveAsTif = true;  // always on
				accessValue.TlbbtnMarkRead = true;
				accessValue.TlbbtnMarkUnread = true;
				accessValue.TlbbtnRetryFailedNoti = true;
				accessValue.TlbbtnResendAllNoti = true;

				//rest of buttons has access dependent on folder
				switch (_folderID)
				{
					case (int)Folders.IncomingMessages:
					case (int)Folders.CreateMessages:
						accessValue.TlbbtnMoveToTrash = userPref.AllowMoveToTrash;
						accessValue.TlbbtnDeletePermanent = userPref.AllowDeletePermanent;
						accessValue.TlbbtnFwd = userPref.AllowForward;

						break;
					// In the queue only cancel, pause and resume are enabled, and they do not
					// depend on user preferences.
					case (int)Folders.Queue:
						accessValue.TlbbtnCancelMsg = true;
						accessValue.TlbbtnPauseMsg = true;
						accessValue.TlbbtnResumeMsg = true;

						break;
					case (int)Folders.Sent:
						accessValue.TlbbtnMoveToTrash = userPref.AllowMoveToTrash;
						accessValue.TlbbtnDeletePermanent = userPref.AllowDeletePermanent;
						accessValue.TlbbtnResendMsg = userPref.AllowResend;
						accessValue.TlbbtnRetryFailDelivery = userPref.AllowRetry;
						accessValue.TlbbtnFwd = userPref.AllowForward;

						break;
					case (int)Folders.Failed:
						accessValue.TlbbtnMoveToTrash = userPref.AllowMoveToTrash;
						accessValue.TlbbtnDeletePermanent = userPref.AllowDeletePermanent;
						accessValue.TlbbtnRetryFailDelivery = userPref.AllowRetry;
						accessValue.TlbbtnFwd = userPref.AllowForward;

						break;
					case (int)Folders.Paused:
						accessValue.TlbbtnMoveToTrash = userPref.AllowMoveToTrash;
						accessValue.TlbbtnDeletePermanent = userPref.AllowDeletePermanent;
						accessValue.TlbbtnResumeMsg = true;
						accessValue.TlbbtnFwd = userPref.AllowForward;

						break;
					case (int)Folders.Trash:
						accessValue.TlbbtnDeleteMsg = userPref.AllowDelete;
						accessValue.TlbbtnDeletePermanent = userPref.AllowDeletePermanent;

						break;
					case (int)Folders.All:
						accessValue.TlbbtnMoveToTrash = userPref.AllowMoveToTrash;
						accessValue.TlbbtnDeletePermanent = userPref.AllowDeletePermanent;
						accessValue.TlbbtnAssignMsg = userPref.AllowAssign;    // allow assign
						accessValue.TlbbtnFwd = userPref.AllowForward;

						break;
					// Approve and disapprove both follow AllowApproval, and both notification
					// actions are removed for approval views.
					case (int)Folders.MessageApproval:
						accessValue.TlbbtnApproveMsg = userPref.AllowApproval;
						accessValue.TlbbtnDisapproveMsg = userPref.AllowApproval;
						accessValue.TlbbtnRetryFailedNoti = false;
						accessValue.TlbbtnResendAllNoti = false;
						break;
					// Spam is the only folder that shows the not-spam button.
					case (int)Folders.SPAM:
						accessValue.TlbbtnMoveToTrash = userPref.AllowMoveToTrash;
						accessValue.TlbbtnDeletePermanent = userPref.AllowDeletePermanent;
						accessValue.TlbbtnFwd = userPref.AllowForward;
						accessValue.TlbbtnRetryFailedNoti = false;
						accessValue.TlbbtnResendAllNoti = false;
						accessValue.TlbbtnNotSpam = true;
						break;
					// Any folder id not listed above gets trash, permanent delete, forward and
					// resend according to preferences.
					default:
						accessValue.TlbbtnMoveToTrash = userPref.AllowMoveToTrash;
						accessValue.TlbbtnDeletePermanent = userPref.AllowDeletePermanent;
						accessValue.TlbbtnFwd = userPref.AllowForward;
						accessValue.TlbbtnResendMsg = userPref.AllowResend;
						break;
				}

				return accessValue;
			}

			/// <summary>
			/// Turns the flags into buttons by reflection: each property set to true is looked up
			/// by its name among the XML buttons, then the buttons are grouped by Section and
			/// ordered by numeric Order. Every property of ActionModel must be a bool, or the cast
			/// throws.
			/// </summary>
			private Dictionary<string, List<ActionButtonModel>> GenerateActionButtonModel(ActionModel accesValue, string xmlText)
			{
				// ToDictionary throws if the XML holds two buttons with the same Name.
				var xmlLst = GenerateButtonCollection(xmlText).ToDictionary(a => a.Name, a => a);
				var lstBtnModel = new List<ActionButtonModel>();

				// The read and unread flags set in ProcessDllAccess are replaced here by the
				// application code settings.
				var appCode = AppCodeExtension.Load();
				accesValue.TlbbtnMarkRead = appCode.Message.ActionRead;
				accesValue.TlbbtnMarkUnread = appCode.Message.ActionUnRead;

				foreach (PropertyInfo prop in accesValue.GetType().GetProperties())
				{
					if ((bool)prop.GetValue(accesValue))
					{
						string key = prop.Name;
						ActionButtonModel value = new();
						// The instance placed in the list is the one held in the dictionary, so
						// the Class set below is stored on that shared entry.
						if (xmlLst.TryGetValue(key, out value))
						{
							var model = value;
							// For the property TlbbtnFwd this gives the class "btn-action
							// btn-TlbbtnFwd".
							model.Class = "btn-action btn-" + key;
							lstBtnModel.Add(model);
						}
					}
				}

				return lstBtnModel.GroupBy(a => a.Section).ToDictionary(a => a.Key, a => a.OrderBy(b => b.Order.ConvertToInt()).ToList());
			}
			/// <summary>
			/// Deserializes the XML text into a ButtonCollection and returns its Buttons as a list.
			/// </summary>
			private static List<ActionButtonModel> GenerateButtonCollection(string xmlText)
			{
				ButtonCollection xmlObj = null;
				using (StringReader reader = new StringReader(xmlText))
				{
					var serializer = new XmlSerializer(typeof(ButtonCollection));
					xmlObj = (ButtonCollection)serializer.Deserialize(reader);
				}
				return xmlObj.Buttons.ToList();
			}

			/// <summary>
			/// Runs only when both AppReqID and UserMsgID are empty. It fills UserMsgID, FolderID,
			/// the delegator fields and AppReqID from the message owner, or throws Forbidden when
			/// the message is not accessible.
			/// </summary>
			private void ProcessFromEmailLink(ref Query request, long userId)
			{
				if (string.IsNullOrEmpty(request.AppReqID) && string.IsNullOrEmpty(request.UserMsgID))
				{
					// This is from email aunch, get accurate parameter to display message detail.
					// This related to tuning single message from email access.
					if (_objRetrieval.IsMsgAccessible(request.ID.ConvertToLong()))
					{
						var retrOwner = _objRetrieval.GetMsgOwner(request.ID.ConvertToLong(), true);
						if (retrOwner != null)
						{
							request.UserMsgID = retrOwner.UserMsgID.ConvertToString();
							request.FolderID = retrOwner.FolderID.ConvertToString();
							string delegator = _objRetrieval.GetDelegator(request.ID.ConvertToLong());
							if (!string.IsNullOrEmpty(delegator))
							{
								// The delegator text is read as "profile|user": for "12|345",
								// DelgPro becomes "12" and DelgID "345"; the text must contain a
								// '|' for index 1 to exist.
								var strDelegator = delegator.Split('|');
								request.DelgID = strDelegator[1].Trim();
								request.DelgPro = strDelegator[0].Trim();
							}

							request.AppReqID = _msgRetrieval.GetApprovalReqID(request.ID);
							if (!string.IsNullOrEmpty(request.AppReqID) && request.AppReqID.ConvertToLong() > 0)
							{
								// check if accessed msg is an assigned one
								var approvalResult = _objRetrieval.GetApproval(request.AppReqID.ConvertToLong());
								// If the approval is assigned to this user, the view opens in the
								// MessageApproval folder instead of the owner's folder.
								request.FolderID = approvalResult.AssignToUserID == userId
									? ((int)Folders.MessageApproval).ConvertToString()
									: request.FolderID;
							}
						}
						else
						{
							throw new GARTEVIOException(HttpStatusCode.Forbidden);
						}
					}
					else
					{
						throw new GARTEVIOException(HttpStatusCode.Forbidden);
					}
				}
			}

			/// <summary>
			/// Determine to show or not image preview.
			/// Compare folder id and name to determine which folder allowed to show image preview.
			/// </summary>
			/// <param name="folderId">Folder Id include root id </param>
			/// <param name="folderName">Folder Name</param>
			private bool ShowImage(string folderId, string folderName)
			{
				// Returns true only for folder id "0" with folder name queue, schedule or
				// adminsearch (any case), and only when the mvPrivacy setting reads true. A
				// missing setting counts as "true"; text that is not a boolean makes
				// Convert.ToBoolean throw.
				if (!string.IsNullOrEmpty(folderId) && folderId.Equals("0"))
				{
					switch (folderName?.ToLower())
					{
						case "queue":
						case "schedule":
						case "adminsearch":
							if (Convert.ToBoolean(ConfigurationManager.AppSettings["mvPrivacy"] ?? "true"))
								return true;
							break;
						default:
							return false;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Handles QueryMessageInfo by loading one message and formatting its fields for display;
		/// it makes no access check and has no side effects.
		/// </summary>
		public sealed class QueryDetailHandler : IRequestHandler<QueryMessageInfo, MessageXInfoModel>
		{
			private readonly IObjRetrieval _objRetrieval;
			private readonly IAuthUserContext _authUserContext;

			/// <param name="objRetrieval"></param>
			/// <param name="authUserContext"></param>
			public QueryDetailHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
			{
				_objRetrieval = objRetrieval;
				_authUserContext = authUserContext;
			}

			/// <param name="request"></param>
			/// <param name="cancellationToken"></param>
			public async Task<MessageXInfoModel> Handle(QueryMessageInfo request, CancellationToken cancellationToken)
			{
				// This time zone is used for the creation, schedule and completion dates, which
				// are treated as UTC.
				var timeZone = _authUserContext["CULTURE.TIME.ZONE"].GetTimeZoneInfo();
				// Get details for detail and attempts section
				var messageDetails = _objRetrieval.GetMessage(request.MsgID.ConvertToInt64(), true);
				// The "No Status Defined" check here reads Status, whereas QueryHandler reads
				// StatusText; either way the status becomes -1.
				messageDetails.StatusID = messageDetails.Status.Equals("No Status Defined", StringComparison.CurrentCultureIgnoreCase)
						? -1 : messageDetails.StatusID;

				// CreateDate is shown twice: TxtCreateDate through DateTimeToString with the zone
				// name, and TxtCrDate through ConvertTimeFromUtc with the default ToString format.
				MessageXInfoModel xviewModel = new()
				{
					ID = messageDetails.MessageID.ConvertToString(),
					Source = messageDetails.SourceTag,
					TxtCreateDate =
						messageDetails.CreateDate.DateTimeToString(userTimeZone: _authUserContext["CULTURE.TIME.ZONE"]),
					TxtMsgNo = messageDetails.MessageNo.ConvertToString(),
					TxtNote = messageDetails.Note.Replace("<", "< ").Replace(">", " >") +
								messageDetails.OverflowNote.Replace("<", "< ").Replace(">", " >"),
					TxtStatus = messageDetails.StatusID.MessageStatus(),
					StatusID = messageDetails.StatusID.ToString(),
					TxtBillingCode = messageDetails.BillingCode,
					TxtCrDate = TimeZoneInfo.ConvertTimeFromUtc(messageDetails.CreateDate, timeZone).ToString(),
					TxtMsgType = messageDetails.MessageTypeID.MessageType(),
					TxtOwnerDomain = messageDetails.OwnerDomainName.ToString(),
					TxtOwnerName = messageDetails.OwnerUserName.ToString(),
					TxtProcCount = messageDetails.ProcessCount.ToString(),
					TxtSchDate = TimeZoneInfo.ConvertTimeFromUtc(messageDetails.ScheduleDate, timeZone).ToString(),
					TxtSubject = messageDetails.Subject,
					TxtTotalComplete = messageDetails.CompleteCount.ToString(),
					TxtTotalDoc = messageDetails.DocumentCount.ToString(),
					TxtTotalFail = messageDetails.FailedCount.ToString(),
					TxtTotalTransact = messageDetails.TransactCount.ToString(),
					TxtTracking = messageDetails.TrackValue,
					BarCodeList = messageDetails.BarCodeList,
					BarcodeMsgID = messageDetails.MessageID.ToString(),
				};
				// Trimming removes the leading and trailing whitespace that joining the note and
				// the overflow note can leave.
				xviewModel.TxtNote = xviewModel.TxtNote.ConvertToString().Trim();

				// DateTime.MinValue marks a message with no completion date, and TxtCompDate then
				// stays null.
				if (messageDetails.CompleteDate != DateTime.MinValue)
				{
					xviewModel.TxtCompDate = TimeZoneInfo.ConvertTimeFromUtc(messageDetails.CompleteDate, timeZone).ToString();
				}
				return xviewModel;

			}
		}

		#endregion
	}
}
