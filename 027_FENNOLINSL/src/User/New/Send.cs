/*
 * Sends a composed message as a broadcast, and ModelValidator requires a non-empty SenderName.
 * SendWebMessageCommandHandler.Handle resolves the acting account and builds the message from the
 * posted fields. It turns the recipient and document grid JSON into lists, loads attachment bytes
 * from the encrypted temp paths InitNewMessage produced, fills tracking values from the form data,
 * and passes everything to IUserManager.BroadcastMessage. An empty recipient or document list
 * throws before anything is sent, and attachment DocUids go to RemoveAttachment only after the
 * broadcast returns.
 */
using WebRes = WelsaRix.Web.Localization.Global;
using userWebRes = WelsaRix.Web.Localization.User.New;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Msg;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Common;
using FluentValidation;
using MediatR;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Filters;
using System.Web.Mvc;
using System.Web.Security;
using static System.Globalization.CultureInfo;
using System.Linq.Expressions;
using Newtonsoft.Json;
using FENNOLIN.SL.Extension;
using FENNOLIN.DL;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BL.UT.Val;
using FENNOLIN.SL.User.Messages;

namespace FENNOLIN.SL.User.New
{
    public sealed class Send
    {
        public Send() { }

        /// <summary>
        /// A response object for this command.
        /// </summary>
        public class Response : IRequest
        {
            /// <summary>
            /// Holds the localized completion text set after the broadcast call returns.
            /// </summary>
            public string Result { get; set; }
        }

        /// <summary>
        /// A model which encapsulates parameters for this comand.
        /// </summary>
        public class Model : IRequest<Response>
        {
            /// <summary>
            /// Any posted value is replaced in Handle by a freshly built TrackingKey.
            /// </summary>
            public FENNOLIN.SL.User.Messages.TrackingKey Tracking { get; set; }
            public string SenderName { get; set; }
            public string Subject { get; set; }
            public string SenderCompany { get; set; }
            public string Priority { get; set; }
            public string Note { get; set; }
            public string Schedule { get; set; }
            public string BillingCode { get; set; }
            public bool NotifyMessageSuccess { get; set; }
            public bool NotifyMessageFailure { get; set; }
            public bool EnableBatchNotification { get; set; }
            public bool SendRawFax { get; set; }
            public bool SendMultipleContact { get; set; }
            public string Filter { get; set; }
            /// <summary>
            /// Its second '|'-separated field is the recipient category that Handle reads.
            /// </summary>
            public string ContactValue { get; set; }
            /// <summary>
            /// A JSON array of name/value pairs from the form, used to look up tracking values.
            /// </summary>
            public string FormData { get; set; }
            /// <summary>
            /// JSON arrays of recipient records and of document view models.
            /// </summary>
            public string RecpGridData { get; set; }
            public string DocGridData { get; set; }
            public string DelegatorID { get; set; }
            public string DelgProID { get; set; }
            public bool ReceiveForward { get; set; }
        }

        /// <summary>
        /// Defines rules for validating the model for this command.
        /// </summary>
        public class ModelValidator : AbstractValidator<Model>
        {
            public ModelValidator()
            {
                // Attaches the localized RequiredField message to the SenderName rule.
                LocalizedMessageExtensions.WithLocalizedMessage<Model, string>(
                    RuleFor(m => m.SenderName).NotEmpty(),
                    typeof(WebRes.ErrorMessage),
                    "RequiredField");
            }
        }

        /// <summary>
        /// Defines command handlers for this command.
        /// </summary>
        public sealed class SendWebMessageCommandHandler : IRequestHandler<Model, Response>
        {
            private readonly IUserManager _userManager;

            private readonly IAuthUserContext _authUserContext;

            public SendWebMessageCommandHandler(IAuthUserContext authUserContext, IUserManager userManager)
            {
                this._authUserContext = authUserContext;
                this._userManager = userManager;
            }

            public async Task<Response> Handle(Model model, CancellationToken cancellationToken)
            {
                Response response = new Response();
                long fxUserID = ConversionUtils.ConvertToLong(_authUserContext["FxUserID"]);
                long delegatorID = 0;
                int delgProID = 0;

                if (!string.IsNullOrEmpty(model.DelegatorID))
                {
                    delegatorID = ConversionUtils.ConvertToLong(model.DelegatorID);
                }
                if (!string.IsNullOrEmpty(model.DelgProID))
                {
                    delgProID = ConversionUtils.ConvertToInt(model.DelgProID);
                }
                // The user manager acts for the delegator only when a positive delegator ID is
                // posted; otherwise its delegator fields are not touched.
                if (delegatorID > 0)
                {
                    _userManager.DelegatorID = delegatorID;
                    _userManager.DelgProfileID = delgProID;
                }
                FENNOLIN.BP.IF.Retr.IObjRetrieval objRetrieval = BP.ProviderBP.CreateObjRetrieval(
                    delegatorID > 0 ? delegatorID : fxUserID);

                Dictionary<string, string> fMp = null;

                if (!string.IsNullOrEmpty(model.FormData))
                {
                    // Example: [{"Name":"txtTrack12","Value":"A1"}] maps txtTrack12 to A1; a
                    // repeated Name makes ToDictionary throw.
                    fMp = JsonConvert
                        .DeserializeObject<List<FormModel>>(model.FormData)
                        .ToDictionary(a => a.Name, a => a.Value);
                }

                // Null Subject or Note become empty strings, a null Schedule becomes empty, and
                // Priority must hold an integer such as " 2 ", which trims and converts to 2.
                OBMessage objMessage = new OBMessage
                {
                    BillingCode = model.BillingCode,
                    Subject = (model.Subject ?? string.Empty).Trim(),
                    Notes = (model.Note ?? string.Empty).Trim(),
                    ScheduleDate = model.Schedule != null ? model.Schedule.ToString() : string.Empty,
                    NotifySendBatch = model.EnableBatchNotification,
                    NotifySendFailed = model.NotifyMessageFailure,
                    NotifySendSuccess = model.NotifyMessageSuccess,
                    Priority = Convert.ToInt32(model.Priority.Trim()),
                };

                // A JSON "null" grid yields no list, leaving list_Recp empty so the no-recipient
                // error below is thrown.
                List<BroadcastContact.Record> listRecp = JsonConvert.DeserializeObject<List<BroadcastContact.Record>>(model.RecpGridData);
                List<OBRecipient> list_Recp = new List<OBRecipient>();
                // Example: ContactValue "abc | 7" gives cat 7; a value with no '|' makes the index
                // throw.
                var cat = Convert.ToInt32(model.ContactValue.Trim().Split('|')[1].Trim());

                if (listRecp != null)
                {
                    list_Recp = GetRecpList(listRecp, cat, model.SendRawFax);
                }
                if (list_Recp.Count == 0)
                {
                    throw new Exception(LocalizationMsg("ErrNoRecp", "No recipients added"));
                }

                // Every posted document is kept; only attachments have their bytes loaded and
                // their DocUid recorded for removal after sending.
                List<OBDocumentVM> list_Doc = JsonConvert.DeserializeObject<List<OBDocumentVM>>(model.DocGridData);

                List<string> list_AddUids = new List<string>();
                List<OBDocument> list_Doc_True = new List<OBDocument>();
                if (list_Doc != null)
                {
                    foreach (var item in list_Doc)
                    {
                        // The view model is used as an OBDocument, with its string DocumentIDVM
                        // converted to the numeric DocumentID.
                        OBDocument objDoc = item;
                        objDoc.DocumentID = ConversionUtils.ConvertToLong(item.DocumentIDVM);
                        if (item.DocType == DocTypes.Attachment)
                        {
                            list_AddUids.Add(item.DocUid);
                            // EncryptedFilePath holds the temp path InitNewMessage encrypted;
                            // decrypting it gives the file whose bytes travel with the message.
                            string encPath = FileHelper.DecryptPath(item.EncryptedFilePath);
                            objDoc.FileBytes = FileHelper.GetFile(encPath);
                        }
                        list_Doc_True.Add(objDoc);
                    }
                }
                if (list_Doc_True.Count == 0)
                {
                    throw new Exception(LocalizationMsg("ErrNoDoc", "No document(s) added!"));
                }

                #region Tracking Key implementation
                // Rebuilt with the resend/forward flag false and an empty Mid for the same account
                // IDs used above.
                model.Tracking = new TrackingKey(objRetrieval, delegatorID, fxUserID, false, "");

                List<TrackRec> _List_TrackRec = model.Tracking.GetTrackRecs();
                if (_List_TrackRec.Any())
                {
                    foreach (TrackRec _TRS in _List_TrackRec)
                    {
                        // TrackingType 1 keys form fields by TrackCfgID, any other type by
                        // TrackRecID. Example: TrackCfgID 12 looks up "txtTrack12" first and
                        // "ddlTrack12" only if the text key is absent; with neither present,
                        // TrackValue is left as it was.
                        string _TrkID = model.Tracking.TrackingType == 1 ? _TRS.TrackCfgID.ToString().Trim() : _TRS.TrackRecID.ToString().Trim();
                        string txtKeyTrack = string.Format("txtTrack{0}", _TrkID);
                        string ddlKeyTrack = string.Format("ddlTrack{0}", _TrkID);

                        if (fMp != null)
                        {
                            if (fMp.ContainsKey(txtKeyTrack))
                            {
                                _TRS.TrackValue = fMp[txtKeyTrack];
                            }
                            else if (fMp.ContainsKey(ddlKeyTrack))
                            {
                                _TRS.TrackValue = fMp[ddlKeyTrack];
                            }
                        }
                    }
                }
                #endregion Tracking Key implementation

                // The tracking records passed here carry the values set from the form above.
                _userManager.BroadcastMessage(objMessage
                    , list_Doc_True
                    , list_Recp
                    , _List_TrackRec
                    , model.SendMultipleContact);
                response.Result = LocalizationMsg("ResultSent", "Broadcast message complete.");

                // Remove Attachment
                RemoveAttachment.QueryHandler attdel = new RemoveAttachment.QueryHandler();
                await attdel.Handle(new RemoveAttachment.Query() { DocUids = list_AddUids.ToArray() }, cancellationToken);

                return response;
            }

            /// <summary>
            /// Builds one OBRecipient per record with trimmed company and display name; cat decides
            /// which address fields are copied, and with cat 7 the display address serves as both
            /// canonical and display address.
            /// </summary>
            private List<OBRecipient> GetRecpList(List<BroadcastContact.Record> listRecp, int cat, bool chkSndAsRaw)
            {
                List<OBRecipient> list_Recp = new List<OBRecipient>();
                foreach (BroadcastContact.Record recRecp in listRecp)
                {
                    OBRecipient objRecp = new OBRecipient
                    {
                        CompanyName = recRecp.CompanyName.ToString().Trim(),
                        Name = recRecp.DisplayName.ToString().Trim(),
                    };
                    if (cat == 7)
                    {
                        objRecp.CanonicalAddr = recRecp.DisplayAddress.ToString().Trim();
                        objRecp.DisplayAddr = recRecp.DisplayAddress.ToString().Trim();
                        // Raw sending gives RAWFAX; otherwise the address type is 2.
                        objRecp.AddressType = chkSndAsRaw ? (int) RecipientTypes.RAWFAX : 2;
                        // The record's TrackRecList is copied only when non-null; otherwise the
                        // recipient keeps its own value.
                        objRecp.TrackRecList = recRecp.TrackRecList != null ? recRecp.TrackRecList : objRecp.TrackRecList;
                    }
                    else
                    {
                        objRecp.IsRRSOn = recRecp.IsRRSOn;
                        objRecp.IsRRFOn = recRecp.IsRRFOn;
                        objRecp.CanonicalAddr = recRecp.CanonicalAddress.ToString().Trim();
                        objRecp.DisplayAddr = recRecp.DisplayAddress.ToString().Trim();

                        switch (cat)
                        {
                            // Categories 3, 5 and 6 take the notify list and either RAWFAX or the
                            // record's address type.
                            case 3:
                            case 6:
                            case 5:
                                objRecp.NotifyList = DataManipulate.GetNotifyAddrList(recRecp.NotifyAddr.ToString().Trim());
                                    objRecp.AddressType = chkSndAsRaw ? (int) RecipientTypes.RAWFAX : Convert.ToInt32(recRecp.AddressTypeID.ToString().Trim());
                                break;
                            // Every other category ignores the raw-fax choice and copies contact
                            // type, address type and address ID from the record; non-numeric
                            // values make the conversions throw.
                            default:
                                objRecp.NotifyList = DataManipulate.GetNotifyAddrList(recRecp.NotifyAddr.ToString().Trim());
                                objRecp.ContactTypeID = Convert.ToInt32(recRecp.ContactTypeID.ToString().Trim());
                                objRecp.AddressType = Convert.ToInt32(recRecp.AddressTypeID.ToString().Trim());
                                objRecp.AddressID = Convert.ToInt64(recRecp.AddressID.ToString().Trim());
                                break;
                        }
                    }
                    list_Recp.Add(objRecp);
                }
                return list_Recp;
            }

            /// <summary>
            /// Looks up code in the userWebRes.Broadcast resources for the current UI culture and
            /// returns it trimmed; a missing entry returns msg, e.g. an absent "ErrNoRecp" gives
            /// "No recipients added".
            /// </summary>
            public string LocalizationMsg(string code, string msg)
            {
                string returnValue = msg;
                string _retVal = new System.Resources.ResourceManager(typeof(userWebRes.Broadcast)).GetString(code);
                if (_retVal != null)
                {
                    returnValue = _retVal.ToString().Trim();
                }
                return returnValue;
            }
        }
    }
}
