/*
 * Carries out one user command on a single message from the message viewer. Handle first calls
 * InitData, then reads the inherited message, delegation and approval-request fields to build an
 * Owner and to set delegation on the user manager. It parses the numeric command into _action and
 * dispatches on it. Forward, assign and resend call the user manager directly, and most message
 * and transaction commands go through PerformMsgAction. Approve and disapprove go to
 * ReplyApproval, and print and save commands are only logged by LogActionPerformedOnUI.
 * Per-request values live in instance fields, so Handle must set them before any private method
 * runs.
 */
namespace FENNOLIN.SL.User.Messages
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using MediatR;
	using WelsaRix.Web.Localization.User.MessageResx;
	using FENNOLIN.BP.IF.Retr;
	using FENNOLIN.SL.Context;
	using FENNOLIN.BP.IF.Dir;
	using FENNOLIN.BP.IF.Msg;
	using FENNOLIN.SL.Extension;
	using FENNOLIN.Entity.Msg;
	using FENNOLIN.Log;
	using FENNOLIN.Entity.AppCodes;
	using FENNOLIN.Entity.Sdk;

	public class MessageViewerPerformMsgAction
	{
		public MessageViewerPerformMsgAction()
		{
		}

		public class Response : IRequest
		{
			public Response()
			{
			}
		}

		/// <summary>
		/// Command holds the numeric action code and TransactID an optional transaction id.
		/// SelectedUser holds user ids as strings, which are parsed to longs for forward and
		/// assign.
		/// </summary>
		public class Model : MessageViewer.BaseModel, IRequest<MessageViewerPerformMsgAction.Response>
		{
			public string TransactID { get; set; }
			public string Command { get; set; }
			public string IsNotify { get; set; }
			public string TxtApprovalReply { get; set; }
			public string[] SelectedUser { get; set; }

			public string DeselectedPages { get; set; }
			public string TotalPages { get; set; }

			public Model()
			{
			}
		}

		public sealed class CommandHandler : MVBaseHandler<MessageViewer.BaseModel>, IRequestHandler<MessageViewerPerformMsgAction.Model, MessageViewerPerformMsgAction.Response>
		{
			private readonly IMsgManager _msgManager;
			private readonly IUserManager _userMgr;
			private readonly IObjRetrieval _objRetrieval;
			private readonly IAuthUserContext _authUserContext;

			/// <summary>
			/// Per-request state written in Handle and read by PerformMsgAction and ReplyApproval
			/// instead of being passed as arguments.
			/// </summary>
			Owner _owner;
			int _action;
			long _xsactID;
			string _txtApprovalReply;
			string _IsNotify;

			public CommandHandler(IAuthUserContext authUserContext,
				IUserManager userManager,
				IObjRetrieval objRetrieval,
				IMsgManager msgManager)
			{
				_authUserContext = authUserContext;
				_userMgr = userManager;
				_objRetrieval = objRetrieval;
				_msgManager = msgManager;
			}

			public async Task<MessageViewerPerformMsgAction.Response> Handle(MessageViewerPerformMsgAction.Model model, CancellationToken cancellationToken)
			{
				_authUserContext["FxUserID"].ConvertToLong();
				MessageViewerPerformMsgAction.Response response = new MessageViewerPerformMsgAction.Response();
				try
				{
					InitData(model);
					_owner = new Owner();
					_owner.MessageID = _msgID;
					_owner.UserMsgID = _userMsgID;

					// Delegation is set on the user manager only for a positive delegator id;
					// otherwise it keeps whatever values it already had.
					if (_delgID > 0)
					{
						_userMgr.DelegatorID = _delgID;
						_userMgr.DelgProfileID = _delgPro;
					}

					// A transaction id of 0 makes PerformMsgAction act on the whole message rather
					// than on one transaction.
					_xsactID = model.TransactID.ConvertToLong();
					_action = model.Command.ConvertToInt();
					_txtApprovalReply = model.TxtApprovalReply.NullToString();
					_IsNotify = model.IsNotify;

					List<Owner> owners = new List<Owner>() { _owner };
					List<long> selectedUsers = new List<long>();
					// A null or empty selection leaves an empty list, and that empty list is what
					// forward and assign receive.
					if (model.SelectedUser != null && model.SelectedUser.Any())
					{
						selectedUsers = model.SelectedUser.Select(a => a.ConvertToLong()).ToList();
					}

					// A code that matches no case does nothing here, and the logging step below
					// does nothing for it either.
					switch (_action)
					{
						case 103:
							// Forward Action
							_userMgr.ForwardMsgListToUser(owners, selectedUsers);
							break;
						case 111:
							// Assign Action							
							_userMgr.AssignMsgList(owners, selectedUsers);
							break;
						case 104:
							// Resend Action							
							_userMgr.ResendMsgList(owners);
							break;
						case 100:	// Move To Trash Action
						case 101:	// Delete Message Action
						case 102:	// Delete Message Permanently Action
						case 105:	// Retry Action
						case 106:	// Cancel Action
						case 107:	// Pause Action
						case 108:	// Resume Action
						case 114:	// Retry Failed Notify Action
						case 118:	// Send All Notifications Action
						case 121:	// Mark As Read Action
						case 122:	// Mark As UnRead Action
						case 124:	// Restore Message as New Action
							PerformMsgAction();
							break;
						case 112:	// Approve Action
						case 113:	// Disapprove Action
							// Code 112 passes true (approve) and 113 passes false (disapprove).
							ReplyApproval(_action == 112);
							break;
						// These codes change nothing; their only effect is the log entry written
						// below.
						case 109:	// Print Action
						case 116:	// Save PDF Action
						case 117:	// Save Tiff Action
							break;
					}

					// Runs after every dispatched action but writes only for 109, 116 and 117. If
					// the action throws, no log entry is written.
					LogActionPerformedOnUI(_action);
				}
				catch (GARTEVIOException)
				{
					throw;
				}
				catch (Exception)
				{
					throw;
				}

				return response;
			}

			private void PerformMsgAction()
			{
				// Loaded on every call, but read only by the permission checks for mark-as-read
				// and mark-as-unread.
				FENNOLIN.Entity.AppCodes.AppCode appCode = AppCodeExtension.Load();

				switch (_action)
				{
					case 105:	// Retry - Resend Fax
						// The same pattern repeats for retry, pause and resume: _xsactID 0 targets
						// every transaction of the owner's message, and any other value targets
						// just that transaction.
						if (_xsactID == 0)
							_userMgr.RetryFailedMsg(_owner);
						else
							_userMgr.RetryFailedXsact(_xsactID);
						break;
					case 107:	// Pause
						if (_xsactID == 0)
							_userMgr.PauseMsg(_owner);
						else
							_userMgr.PauseXsact(_xsactID);
						break;
					case 108:	// Resume
						if (_xsactID == 0)
							_userMgr.ResumeMsg(_owner);
						else
							_userMgr.ResumeXsact(_xsactID);
						break;
					case 106:	// Cancel
						List<string> cancelledXsactMsgList = new List<string>();
						if (_xsactID == 0)
						{
							cancelledXsactMsgList = _userMgr.CancelMsg(_owner);
						}
						else
						{
							cancelledXsactMsgList = _userMgr.CancelXsact(_xsactID);
						}

						// Whichever cancel call ran, its returned list is handed to
						// MessagesHelper.CancelFaxAsync.
						MessagesHelper.CancelFaxAsync(cancelledXsactMsgList);
						break;
					case 100:	// MoveToTrash										
					case 101:	// Delete
					case 102:	// DeletePermanently											
					// The shared case splits again on _action. Code 102 falls to the final else
					// and deletes permanently, and 124 moves the message to the
					// ViewType.InboxFailed folder.
					case 124:   // Restore to New
						if (_action == 100)
						{
							_userMgr.MoveMsgToTrash(_owner);
						}
						else if (_action == 101)
						{
							_userMgr.DeleteMsg(_owner);
						}
						else if (_action == 124)
						{
							_userMgr.MoveMsgListToFolder(new List<Owner>() { _owner }, ViewType.InboxFailed);
						}
						else
						{
							_userMgr.DeleteMsgPermanently(_owner);
						}
						break;
					case 114:	// RetryFailedNotifications
						if (_xsactID == 0)
						{
							_userMgr.RetryMsgFailedNotify(_owner);
						}
						else
						{
							// With a transaction id, a null IsNotify selects
							// RetryXsactFailedNotify, while any non-null value, even an empty
							// string, selects RetryFailedNotify.
							if (_IsNotify == null)
							{
								_userMgr.RetryXsactFailedNotify(_xsactID);
							}
							else
							{
								_userMgr.RetryFailedNotify(_xsactID);
							}
						}
						break;
					case 121:	// MarkAsRead
						// Throws with the localized permission text before the message is touched
						// when the app code disables reading; unread is handled the same way
						// below.
						if (!appCode.Message.ActionRead)
						{
							throw new Exception(MessageResource.PermissionRead);
						}
						_userMgr.MarkMsgAsRead(_owner);
						break;
					case 122:   // MarkAsUnRead
						if (!appCode.Message.ActionUnRead)
						{
							throw new Exception(MessageResource.PermissionUnRead);
						}
						_userMgr.MarkMsgAsUnread(_owner);
						break;
					case 118:   // SendAllNotifications
						_userMgr.ResendMsgAllNotifyList(new List<Owner>() { _owner });
						break;
				}

				return;
			}

			/// <summary>
			/// Uses the inherited _appReqID together with the reply text, which Handle passed
			/// through NullToString.
			/// </summary>
			private void ReplyApproval(bool approved)
			{
				try
				{
					if (approved)
					{
						_userMgr.ApproveMsg(_appReqID, _txtApprovalReply);
					}
					else
					{
						_userMgr.DisapproveMsg(_appReqID, _txtApprovalReply);
					}
				}
				catch (GARTEVIOException)
				{
					throw;
				}
				catch (Exception)
				{
					throw;
				}
			}

			/// <summary>
			/// Maps the three UI-only codes to their log calls for _msgID; every other code is
			/// ignored.
			/// </summary>
			private void LogActionPerformedOnUI(int action)
			{
				switch (action)
				{
					case 109:   // Print
						_userMgr.LogPrintLocal(_msgID);
						break;
					case 116:   // SaveAsPDF
						_userMgr.LogSaveAsPDF(_msgID);
						break;
					case 117:   // SaveAsTIFF
						_userMgr.LogSaveAsTIFF(_msgID);
						break;
				}
			}
		}
	}
}
