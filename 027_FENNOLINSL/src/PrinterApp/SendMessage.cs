/*
 * Handles a MediatR request that turns a submitted web form into an outbound message and returns
 * the number assigned to it. The handler decodes the JSON strings carried in the request (form
 * fields and recipient grid), builds the message header from MessageModel, adds an optional cover
 * page and an optional attachment, and fills tracking values by matching form field names to
 * tracking record keys. Everything is then passed in one call to the user manager's SendPDMessage.
 */
namespace FENNOLIN.SL.PrinterApp
{
    using FENNOLIN.BP.IF.Dir;
    using FENNOLIN.BP.IF.Retr;
    using FENNOLIN.Entity.Cfg;
    using FENNOLIN.Entity.Msg;
    using FENNOLIN.SL.Common;
    using FENNOLIN.SL.Extension;
    using FENNOLIN.SL.User.Messages;
    using MediatR;

    using Newtonsoft.Json;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web;

    public sealed class SendMessage
    {
        /// <summary>
        /// Carries only the created message number, as a string.
        /// </summary>
        public class Response : IRequest
        {           
            public string MsgNo { get; set; }
        }

        public class MessageModel
        {
            public string TxtFrom { get; set; } = string.Empty;
            public string TxtCompany { get; set; } = string.Empty;
            public string TxtSubject { get; set; } = string.Empty;
            public string TxtNotes { get; set; } = string.Empty;
            public string TxtBillingCode { get; set; } = string.Empty;

            public bool ChkNotifyFailed { get; set; }
            public bool ChkNotifySuccess { get; set; }

            public string TxtApprovalReq { get; set; } = string.Empty;

            public int DeliveryType { get; set; }   // 0 = Send / 1 = Hold

            public TrackingKey Tracking { get; set; }
        }

        /// <summary>
        /// FormData and RecpGridData are JSON strings; CoverPage holds a numeric document id;
        /// DocumentPath is an attachment source path.
        /// </summary>
        public class Model : IRequest<Response>
        {
            public MessageModel MessageModel { get; set; }
            public string UserId { get; set; }
            public TrackingKey Tracking { get; set; }

            public string CoverPage { get; set; } = string.Empty;
            public string FormData { get; set; } = string.Empty;
            public string RecpGridData { get; set; } = string.Empty;
            public string DocumentPath { get; set; } = string.Empty;
        }

        public sealed class SendWebMessageCommandHandler : IRequestHandler<Model, Response>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IUserManager _userManager;

            public SendWebMessageCommandHandler(IUserManager userManager, IObjRetrieval objRetrieval)
            {                
                this._userManager = userManager;
                this._objRetrieval = objRetrieval;
            }

            public async Task<Response> Handle(Model model, CancellationToken cancellationToken)
            {
                Response response = new Response();

                long userId = 0;
                // A missing or non-numeric user id leaves userId at 0.
                long.TryParse(model.UserId, out userId);

                MessageModel messageModel = model.MessageModel;

                Dictionary<string, string> formData = null;
                // Form fields become a name-to-value map; duplicate field names make ToDictionary
                // throw.
                if (!string.IsNullOrEmpty(model.FormData))
                    formData = JsonConvert.DeserializeObject<List<FormModel>>(model.FormData).ToDictionary(a => a.Name, a => a.Value);

                // Only subject and notes are guarded against null; the other text fields rely on
                // their string.Empty defaults and must not be null.
                OBMessage message = new OBMessage()
                {
                    SenderName = messageModel.TxtFrom.Trim(),
                    SenderCompName = messageModel.TxtCompany.Trim(),

                    Subject = (messageModel.TxtSubject ?? string.Empty).Trim(),
                    Notes = (messageModel.TxtNotes ?? string.Empty).Trim(),
                    BillingCode = messageModel.TxtBillingCode.Trim(),

                    HoldPreview = Convert.ToBoolean(messageModel.DeliveryType),

                    ApprovalDesc = messageModel.TxtApprovalReq.Trim(),

                    NotifySendFailed = messageModel.ChkNotifyFailed,
                    NotifySendSuccess = messageModel.ChkNotifySuccess
                };

                List<OBRecipient> recipients = new List<OBRecipient>();
                List<OBRecipientVM> obRecipients = JsonConvert.DeserializeObject<List<OBRecipientVM>>(model.RecpGridData);
                // A null deserialization result leaves the recipient list empty.
                if (obRecipients != null)
                {
                    obRecipients = obRecipients.RebindOBRecipientLongForSave();
                    foreach (OBRecipient obRecipient in obRecipients)
                        recipients.Add(obRecipient);
                }
                
                List<OBDocument> documents = new List<OBDocument>();

                if (!string.IsNullOrEmpty(model.CoverPage))
                {
                    // long.Parse throws when CoverPage is not a number after trimming.
                    FENNOLIN.Entity.Doc.Document coverPage = _objRetrieval.GetDocument(long.Parse(model.CoverPage.Trim()));
                    OBDocument coverDoc = new OBDocument()
                    {
                        Sequence = 0,
                        DocumentID = coverPage.DocumentID,
                        FileName = coverPage.DocName,
                        DocType = DocTypes.CoverPage,
                        IsMerge = true
                    };
                    documents.Add(coverDoc);
                }

                if (!string.IsNullOrEmpty(model.DocumentPath))
                {
                    // Every "@" in the path is turned into "+" before it is stored.
                    string sourcePath = string.IsNullOrWhiteSpace(model.DocumentPath) ? model.DocumentPath : model.DocumentPath.ToString().Replace("@", "+");
                    // The sequence follows the cover page: 2 when a cover page was added, 1
                    // otherwise.
                    documents.Add(new OBDocument() { Sequence = documents.Count + 1, AttachSourcePath = sourcePath, IsMerge = false, DocType = DocTypes.Attachment });
                }

                // Any Tracking value sent in is replaced here by a key built for this user.
                messageModel.Tracking = new TrackingKey(_objRetrieval, 0, userId, false, "0");

                List<TrackRec> trackRecs = messageModel.Tracking.GetTrackRecs();
                if (trackRecs.Any())
                {
                    foreach (TrackRec trackRec in trackRecs)
                    {
                        // For tracking type 1 the records are cast to TrackCfg and keyed by
                        // TrackCfgID; otherwise by TrackRecID.
                        string trackingPK = (messageModel.Tracking.TrackingType == 1) ? ((TrackCfg)trackRec).TrackCfgID.ToString().Trim() :
                                                                                        trackRec.TrackRecID.ToString().Trim();

                        string txtTrackingPK = string.Format("txtTrack{0}", trackingPK);
                        string ddlTrackingPK = string.Format("ddlTrack{0}", trackingPK);

                        // Example: key 42 looks up "txtTrack42" first and then "ddlTrack42", so a
                        // text box value wins; records with neither field keep their value.
                        if (formData != null && formData.ContainsKey(txtTrackingPK))
                            trackRec.TrackValue = formData[txtTrackingPK];

                        else if (formData != null && formData.ContainsKey(ddlTrackingPK))
                            trackRec.TrackValue = formData[ddlTrackingPK];
                    }
                }

                // Header, documents, recipients and tracking records are sent in one call, and the
                // returned object supplies the message number.
                OBMsgCreated result = _userManager.SendPDMessage(message, documents, recipients, trackRecs);

                response.MsgNo = result.MessageNo.ToString();
                
                return response;
            }
        }
    }
}
