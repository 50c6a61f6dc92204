/*
 * Serves a message's tracking fields through two MediatR requests: a Query builds the tracking
 * records and an HTML form for one message, and a SaveModel writes edited values back. The query
 * handler picks a tracking key from the message's record count and type, builds a TrackingKey over
 * it, and returns the records, the rendered HTML and the key details. The client sends those key
 * details back in SaveModel. The command handler then rebuilds the same TrackingKey, fills its
 * records from the submitted form fields and saves them under the message named in the request.
 */
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Threading.Tasks;

namespace FENNOLIN.SL.User.Messages
{
	public class Tracking
	{
		#region request and response

		#region Model

		/// <summary>
		/// Parameter to get data.
		/// </summary>
		public class Model : IRequest
		{
			public Model()
			{
				// A new Model starts with an empty, non-null Records sequence, so it can be
				// enumerated before a handler fills it.
				this.Records = Enumerable.Empty<FENNOLIN.Entity.Msg.TrackRec>();
			}

			public int TrackingType { get; set; }

			public IEnumerable<FENNOLIN.Entity.Msg.TrackRec> Records { get; set; }

			public bool NewTracking { get; set; }

			public string HtmlFormat { get; set; }

			public TrackingKeyInfo TrackingKeyInfo { get; set; }
		}

		#endregion Model

		/// <summary>
		/// Key details that the query returns and SaveModel carries back, so both handlers build
		/// TrackingKey from the same user, message, flag and key number.
		/// </summary>
		public class TrackingKeyInfo
		{
			public string UserId { get; set; }
			public string MessageId { get; set; }
			public bool ShowValue { get; set; }
			public int TrackingKey { get; set; }
		}

		#region Query

		/// <summary>
		/// Manipulated paramters to get data
		/// </summary>
		public class Query : MessageViewer.BaseModel, IRequest<Model>
		{
		}

		#endregion

		#region SaveModel

		/// <summary>
		/// Parameter given by user to insert
		/// </summary>
		public class SaveModel : MessageViewer.BaseModel, IRequest
		{
			/// <summary>
			/// The command handler parses this as an integer and treats any nonzero value as true.
			/// </summary>
			public string TrackingType { get; set; }
			public FormModel[] TrackingFormData { get; set; }
			public TrackingKeyInfo TrackingKeyInfo { get; set; }
		}

		#endregion

		#endregion request and response

		#region Handlers

		public sealed class QueryHandler : MVBaseHandler<MessageViewer.BaseModel>, IRequestHandler<Query, Model>
		{
			private readonly FENNOLIN.BP.IF.Retr.IObjRetrieval _objRetrieval;
			private readonly IAuthUserContext _authUserContext;
			private readonly FENNOLIN.BL.IF.Data.IMsgRetrieval _msgRetrieval;

			public QueryHandler(IAuthUserContext authUserContext, FENNOLIN.BP.IF.Retr.IObjRetrieval objRetrieval, FENNOLIN.BL.IF.Data.IMsgRetrieval msgRetrieval)
			{
				_authUserContext = authUserContext;
				_objRetrieval = objRetrieval;
				_msgRetrieval = msgRetrieval;
			}

			public async Task<Model> Handle(Query request, System.Threading.CancellationToken cancellationToken)
			{
				_authUserId = ConversionUtils.ConvertToLong(_authUserContext["FxUserID"]);

				Model retVal = new Model();

				// InitData runs before _msgID and _userMsgID are read below.
				InitData(request);
				FENNOLIN.Entity.Msg.MsgDetails message = _objRetrieval.GetMessage(_msgID, false);
				FENNOLIN.Entity.Sdk.MessageDetails2 userMessage = _msgRetrieval.GetUserMsgByUserMsgId(_userMsgID);

				_trackRecCount = message.TrackRecCount;
				_msgType = (!string.IsNullOrEmpty(message.StatusID.ToString()) ? message.MessageTypeID : 0);

				int trackingKey = 2;
				bool showValue = true;
				long msgId = _msgID;

				// The owner comes from the user message when one is found for _userMsgID,
				// otherwise from the message itself. This id feeds both the retrieval object and
				// the returned key.
				long msgUserID = (userMessage != null) ? ConversionUtils.ConvertToLong(userMessage.UserID_MsgOwners) : message.UserID;

				// A manual message with no tracking records yet is treated as new tracking: key 1,
				// values hidden, and message id 0 instead of the message's own id. Every other
				// case keeps key 2, shown values and the real id.
				if (_trackRecCount == 0 && _msgType == enMessageType.Manual)
				{
					retVal.NewTracking = true;
					trackingKey = 1;
					showValue = false;
					msgId = 0;
				}
				TrackingKey objLoc = new TrackingKey(new FENNOLIN.BP.Retr.ObjRetrieval(msgUserID), msgId, msgUserID, showValue, trackingKey);


				retVal.Records = objLoc.GetTrackRecs();

				// When no records come back, each value cell carries the hide class; the template
				// is set before CreateTracking runs.
				string isEmptyClass = (retVal.Records.Any()) ? "" : "hide";
				objLoc.FormLayoutTemplate = "<tr><th class='TrackingTable-Label' style='background-color: #fff0; border-left: #f3f1f1 1px solid;'>{0}</th><td class='TrackingTable-Value " + isEmptyClass + "'><div class='displayView'>{1}</div><div class='actionView hide'>{2}</div></td></tr>";
				objLoc.CreateTracking();

				retVal.TrackingType = objLoc.TrackingType;
				// These values go back to the client as they are. The ids become strings here and
				// are converted back to long in the command handler.
				retVal.TrackingKeyInfo = new TrackingKeyInfo { UserId = ConversionUtils.ConvertToString(msgUserID), MessageId = ConversionUtils.ConvertToString(msgId), ShowValue = showValue, TrackingKey = trackingKey };
				retVal.HtmlFormat = objLoc.TrackingInfoHtml;


				return retVal;
			}
		}

		public sealed class CommandHandler : IRequestHandler<SaveModel>
		{
			private readonly FENNOLIN.BP.IF.Dir.IUserManager _userManager;
			private readonly FENNOLIN.BP.IF.Retr.IObjRetrieval _objRetrieval;
			private readonly IAuthUserContext _authUserContext;

			public CommandHandler(IAuthUserContext authUserContext, FENNOLIN.BP.IF.Dir.IUserManager userManager, FENNOLIN.BP.IF.Retr.IObjRetrieval objRetrieval)
			{
				_authUserContext = authUserContext;
				_userManager = userManager;
				_objRetrieval = objRetrieval;
			}

			public async Task Handle(SaveModel model, System.Threading.CancellationToken cancellationToken)
			{
				long userId = ConversionUtils.ConvertToLong(_authUserContext["FxUserID"]);

				long msgId = ConversionUtils.ConvertToInt64(model.ID);
				// Records are read from the tracking key's message and written to the saved one: the
				// signed-in user (whom the injected retrieval answers for) must reach both as owner,
				// approver or delegatee, as the viewer checks; admins act on their users' messages.
				long keyMsgId = ConversionUtils.ConvertToLong(model.TrackingKeyInfo.MessageId);
				// The role claim is lowercased and searched for the substring, so any role name
				// containing admin skips both checks. A key message id of 0, as the query returns
				// for new tracking, skips the second check.
				if (!_authUserContext[ClaimTypes.Role].ToLower().Contains("admin")
					&& (!_objRetrieval.IsMsgAccessible(msgId) || (keyMsgId > 0 && !_objRetrieval.IsMsgAccessible(keyMsgId))))
				{
					throw new GARTEVIOException(HttpStatusCode.Forbidden);
				}
				// "1" gives true and "0" false; text that is not an integer makes int.Parse throw.
				bool newTracking = Convert.ToBoolean(int.Parse(model.TrackingType));

				Dictionary<string, string> trackRecCollection = null;

				// Form entries with a null or empty Id are dropped; two entries with the same Id
				// make ToDictionary throw.
				FormModel[] trackingFormData = model.TrackingFormData.Where(a => !string.IsNullOrEmpty(a.Id)).ToArray();

				// With no usable entries the dictionary stays null, and the loop below leaves
				// every TrackValue unchanged.
				if (trackingFormData.Any())
				{
					trackRecCollection = trackingFormData.ToDictionary(a => a.Id, a => a.Value);
				}

				// Built from the key details the query returned, but with showValue always true,
				// unlike the query's new-tracking case.
				TrackingKey objLoc = new TrackingKey(new FENNOLIN.BP.Retr.ObjRetrieval(ConversionUtils.ConvertToLong(model.TrackingKeyInfo.UserId)), keyMsgId, ConversionUtils.ConvertToLong(model.TrackingKeyInfo.UserId), true, model.TrackingKeyInfo.TrackingKey);
				objLoc.CreateTracking();

				List<FENNOLIN.Entity.Msg.TrackRec> resultRecord = objLoc.GetTrackRecs();

				if (resultRecord.Any())
				{
					foreach (FENNOLIN.Entity.Msg.TrackRec result in resultRecord)
					{
						// Tracking type 1 matches form fields by configuration id and other types
						// by record id; for example, TrackCfgID 7 gives the keys txtTrack7 and
						// ddlTrack7.
						string trackId = (objLoc.TrackingType == 1 ? result.TrackCfgID.ToString().Trim() : result.TrackRecID.ToString().Trim());

						string tracktxtKey = string.Format("txtTrack{0}", trackId);
						string trackddlKey = string.Format("ddlTrack{0}", trackId);

						// When both keys are present, the text field wins over the dropdown.
						if (trackRecCollection != null && trackRecCollection.ContainsKey(tracktxtKey))
						{
							result.TrackValue = ConversionUtils.ConvertToString(trackRecCollection[tracktxtKey]);
						}
						else if (trackRecCollection != null && trackRecCollection.ContainsKey(trackddlKey))
						{
							result.TrackValue = trackRecCollection[trackddlKey];
						}
					}
				}

				// Records are saved under the request's message id, not the key's, so tracking
				// read with message id 0 is stored against the real message.
				msgId = ConversionUtils.ConvertToLong(model.ID);

				_userManager.SaveMsgTrackRec(msgId, resultRecord);
			}
		}

		#endregion Handlers

	}
}
