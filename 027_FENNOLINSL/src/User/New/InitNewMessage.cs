/*
 * Builds the view model for the compose-message page, either blank or prefilled from an existing
 * message when resending or forwarding. QueryHandler.Handle parses the Query strings and picks the
 * delegator or the current user as the account to read from. It then loads dropdown sources and
 * send settings, and fills sender, subject, recipients and documents from the source message, or
 * sender, company and default cover page for a new message. Source attachments are copied to temp
 * files whose encrypted paths go into the model and whose entries join the session
 * "FileAttachment" list. Tracking is created next, and dropdown HTML is rendered last, once every
 * Value is final.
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
using FENNOLIN.SL.Extension;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BL.UT.Val;
using System.IO;
using MemoryRespository = System.Web.HttpContext;

namespace FENNOLIN.SL.User.New
{
    public sealed class InitNewMessage
    {
        public InitNewMessage() { }

        /// <summary>
        /// A model which encapsulates parameters for this comand.
        /// </summary>
        public class Model : IRequest
        {
            /// <summary>
            /// Filled by QueryHandler.Handle; SourceMsgID and ReceiveForward keep their defaults
            /// (null and false) unless Query.Rf is non-empty.
            /// </summary>
            public NewMessageModel NewMessageModel { get; set; }
            public bool ReceiveForward { get; set; }
            public string SourceMsgID { get; set; }
        }

        /// <summary>
        /// A model which encapsulates parameters for this comand.
        /// </summary>
        public class Query : IRequest<Model>
        {
            /// <summary>
            /// All fields arrive as strings; DelegatorID and DelgProID become 0 when null or empty,
            /// and any non-empty Rf switches the handler into resend or forward mode.
            /// </summary>
            public string DelegatorID { get; set; }
            public string DelgProID { get; set; }
            public string Rf { get; set; }
            /// <summary>
            /// Umid is converted to Int64 and read only in resend or forward mode.
            /// </summary>
            public string Umid { get; set; }
            /// <summary>
            /// Des is a ';'-separated list of page numbers, read only when forwarding.
            /// </summary>
            public string Des { get; set; }
            public string Mid { get; set; }
        }

        /// <summary>
        /// Defines command handlers for this command.
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                this._authUserContext = authUserContext;
                this._objRetrieval = objRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                Model returnValue = new Model();
                NewMessageModel newMessageModel = new NewMessageModel();
                // The signed-in user's ID; it is the account read when no delegator is given, and
                // the file-format preferences below are read for it even when a delegator is
                // given.
                long fxUserID = ConversionUtils.ConvertToLong(_authUserContext["FxUserID"]);
                long delegatorID = 0;
                int delgProID = 0;

                bool isResendOrForward = false;
                bool isResend = false;
                // Reuses the attachment list already in session, or starts an empty one; new temp
                // attachments are appended to it, and the list is written back only when source
                // documents are rebuilt.
                List<CFileAttachment> listFileAttchment = HttpContext.Current.Session["FileAttachment"] as List<CFileAttachment> ?? new List<CFileAttachment>();

                if (!string.IsNullOrEmpty(request.DelegatorID))
                {
                    delegatorID = ConversionUtils.ConvertToLong(request.DelegatorID);
                }
                if (!string.IsNullOrEmpty(request.DelgProID))
                {
                    delgProID = ConversionUtils.ConvertToInt(request.DelgProID);
                }
                if (!string.IsNullOrEmpty(request.Rf))
                {
                    isResendOrForward = true;
                    // Example: Rf "R" gives isResend true; Rf "f" gives isResend false, so the
                    // message is forwarded.
                    isResend = request.Rf.ToLowerInvariant().Equals("r");
                }

                // Example: delegatorID 0 and fxUserID 15 gives id 15; any positive delegatorID is
                // used instead.
                long id = delegatorID > 0 ? delegatorID : fxUserID;
                FENNOLIN.BP.RFMessage rfMessage = null;
                IObjRetrieval objRetrieval = BP.ProviderBP.CreateObjRetrieval(id);
                List<RetrieveTypes> retrieveList = new List<RetrieveTypes>();

                if (isResendOrForward)
                {
                    long uMsgID = ConversionUtils.ConvertToInt64(request.Umid);

                    // Loads the source message; its RecvForward flag decides whether the first
                    // data source requested is UMessageRec or UMessage.
                    rfMessage = objRetrieval.GetRFMessage(uMsgID, isResend, delegatorID);
                    returnValue.SourceMsgID = rfMessage.MessageID.ToString();

                    if (rfMessage.RecvForward)
                    {
                        retrieveList.Add(RetrieveTypes.UMessageRec);
                        returnValue.ReceiveForward = true;
                    }
                    else
                    {
                        retrieveList.Add(RetrieveTypes.UMessage);
                    }
                } else
                {
                    retrieveList.Add(RetrieveTypes.UMessage);
                }
                // The order of retrieveList fixes the positions in dsList: index 0 is the message
                // source chosen above, then User, Queue and UserOther.
                retrieveList.Add(RetrieveTypes.User);
                retrieveList.Add(RetrieveTypes.Queue);
                retrieveList.Add(RetrieveTypes.UserOther);

                List<System.Collections.IDictionary> dsList = DataRetrieval.GetUserDataSources(id, retrieveList);

                // dsList[0] feeds the recipient address types, [1] the printers, [2] the
                // priorities and [3] the address books; these indexes hold only while the returned
                // list follows retrieveList's order.
                newMessageModel.DdlRecpAddrType.Source = Localize.AddrTypeList(dsList[0]).ConvertDataSourcesToSelectListItem();
                newMessageModel.DdlPrinter.Source = dsList[1].ConvertDataSourcesToSelectListItem();
                // Default priority comes from the auth context; in resend or forward mode the
                // source message's priority overwrites it below.
                newMessageModel.DdlPriority.Value =_authUserContext["QUEUE.PRIORITY"];
                newMessageModel.DdlPriority.Source = Localize.PriorityList(dsList[2]).ConvertDataSourcesToSelectListItem();
                newMessageModel.DdlAddToAddrBk.Source = dsList[3].ConvertDataSourcesToSelectListItem();

                // Send settings are read for delegatorID, which is 0 when no delegator is given.
                List<UserConfig> userSendMsgSetting = objRetrieval.GetSendMsgSetting(delegatorID);

                newMessageModel.Recipient_faxNumber = objRetrieval.GetUserTelco(0);
                // Each notify setting is parsed as an integer, so "0" gives false and "1" or any
                // other non-zero integer gives true; the raw strings are kept in the hidden fields
                // below.
                newMessageModel.ChkNotifyFailed = Convert.ToBoolean(int.Parse(GetUserSettingValue(userSendMsgSetting, "USER.MSG.SEND.FAIL")));
                newMessageModel.ChkNotifySuccess = Convert.ToBoolean(int.Parse(GetUserSettingValue(userSendMsgSetting, "USER.MSG.SEND.SUCCESS")));
                newMessageModel.ChkNotifyBatch = Convert.ToBoolean(int.Parse(GetUserSettingValue(userSendMsgSetting, "USER.MSG.SEND.BATCH")));
                newMessageModel.HfMSF = GetUserSettingValue(userSendMsgSetting, "USER.MSG.SEND.FAIL");
                newMessageModel.HfMSS = GetUserSettingValue(userSendMsgSetting, "USER.MSG.SEND.SUCCESS");
                newMessageModel.HfMSB = GetUserSettingValue(userSendMsgSetting, "USER.MSG.SEND.BATCH");

                newMessageModel.DdlRecpAddrType.Value = GetUserSettingValue(userSendMsgSetting, "FAX.SEND.DEFAULT.ADDR.TYPE");
                string userPrefPrintSave = objRetrieval.GetConfigValue(fxUserID, "USER.PREFER.PRINT.SAVE.FORMAT");
                newMessageModel.UserPreferPrintSaveFormat = ConversionUtils.EnumFileFormat(userPrefPrintSave);
                newMessageModel.UserPreferPrintSaveFormatHtml = newMessageModel.UserPreferPrintSaveFormat.ToString();

                string userPrefFileForm = objRetrieval.GetConfigValue(fxUserID, "USER.PREFER.FILE.FORMAT");
                newMessageModel.UserPreferFileFormat = ConversionUtils.EnumFileFormat(userPrefFileForm);

                if (isResendOrForward)
                {
                    newMessageModel.TxtFrom = rfMessage.Message.SenderName;
                    newMessageModel.TxtCompany = rfMessage.Message.SenderCompName;
                    // The subject gets a localized Resend or Forward prefix plus ": ", e.g. a
                    // resend of "Invoice" becomes the Resend text followed by ": Invoice".
                    newMessageModel.TxtSubject = string.Format("{0}{1}", isResend ? userWebRes.NewMessages.Resend + ": " : userWebRes.NewMessages.Forward + ": ", rfMessage.Message.Subject); //MultipleLanguage
                    newMessageModel.TxtNotes = rfMessage.Message.Notes;
                    newMessageModel.DdlPriority.Value = rfMessage.Message.Priority.ToString();
                    newMessageModel.TxtBillingCode = rfMessage.Message.BillingCode;

                    // Recipients are copied only when resending and the source has at least one; a
                    // forward starts with no recipients.
                    if (rfMessage.RecipientList.Count > 0
                        & isResend)
                    {
                        newMessageModel.RecpList = ConversionUtils.RebindOBRecipientLong(rfMessage.RecipientList);
                    }

                    string des = request.Des;

                    // A blank Des or a resend rebuilds the source message's documents; a forward
                    // with Des instead gets one attachment carrying the deselected pages.
                    if (string.IsNullOrWhiteSpace(des) | isResend)
                    {
                        if (rfMessage.DocumentList.Count > 0)
                        {
                            List<OBDocumentVM> list_Doc_VM = ConversionUtils.RebindOBDocumentLong(rfMessage.DocumentList);
                            List<OBDocumentVM> item_temp = new List<OBDocumentVM>();

                            // Cover pages come first, then all other documents, each group ordered
                            // by Sequence. Example: cover(3), doc(1), cover(1) becomes cover(1),
                            // cover(3), doc(1).
                            List<OBDocumentVM> list_Type_Cover = list_Doc_VM.Where((x) => x.DocType == DocTypes.CoverPage).OrderBy((x) => x.Sequence).ToList();
                            item_temp.AddRange(list_Type_Cover);

                            List<OBDocumentVM> list_Type_Others = list_Doc_VM.Where((x) => x.DocType != DocTypes.CoverPage)
                                .OrderBy((x) => x.Sequence).ToList();
                            item_temp.AddRange(list_Type_Others);
                            newMessageModel.DocList = item_temp;

                            // Only attachments are copied: each is fetched over HTTP from its
                            // source path and storage, saved as a temp file named DocUid plus the
                            // original extension, and its path is encrypted into the model so Send
                            // can decrypt and read it.
                            List<OBDocumentVM> docList = newMessageModel.DocList.FindAll(x => x.DocType == DocTypes.Attachment);
                            foreach (OBDocumentVM doc in docList)
                            {
                                string fileext = Path.GetExtension(doc.FileName);
                                string filePath = FileHelper.UploadToTemp(doc.DocUid + fileext, FileHelper.GetFileViaHttp(doc.AttachSourcePath, "", doc.StorageID));

                                doc.EncryptedFilePath = FileHelper.EncryptFilePath(filePath);

                                listFileAttchment.Add(new CFileAttachment()
                                {
                                    Id = doc.DocUid,
                                    Name = doc.FileName,
                                    Path = filePath
                                });
                            }
                            // Writing the list back keeps the new temp files listed for later
                            // requests in the same session.
                            HttpContext.Current.Session["FileAttachment"] = listFileAttchment;
                        }
                    }
                    else
                    {
                        List<OBDocument> list = new List<OBDocument>();
                        // Example: Des " 2; 5;;" splits into " 2" and " 5" (empty entries
                        // dropped), trimmed to pages 2 and 5; a non-numeric entry makes
                        // Convert.ToInt32 throw.
                        string[] sDoc = des.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                        /* Convert string array to int list */
                        List<int> deselectPage = new List<int>();
                        foreach (string p in sDoc)
                        {
                            deselectPage.Add(Convert.ToInt32(p.Trim()));
                        }

                        // The single forward document is an attachment named from the source
                        // message ID with a .tif extension, e.g. "1234.tif", at Sequence 1.
                        list.Add(new OBDocument()
                        {
                            DeselectedPages = deselectPage,
                            IsMerge = false,
                            DocType = DocTypes.Attachment,
                            FileName = string.Format("{0}.tif", rfMessage.MessageID),
                            Sequence = 1
                        });

                        newMessageModel.DocList = ConversionUtils.RebindOBDocumentLong(list);
                    }
                }
                else
                {
                    // For a new message the sender defaults to the user's display name and changes
                    // below only when sending for a delegator.
                    newMessageModel.TxtFrom = _authUserContext["USER.DISPLAY.NAME"];
                    if (delegatorID > 0)
                    {
                        FENNOLIN.Entity.Dir.DelgProfile dp = objRetrieval.GetDelgProfile(delgProID);
                        // The delegator's name falls back to DelgUserName when DelgDisplayName is
                        // null.
                        string senderName = dp.DelgDisplayName ?? dp.DelgUserName;

                        string sendonbehalf = userWebRes.NewMessages.SendOnBehalf;
                        string sendonbehalfof = userWebRes.NewMessages.SendOnBehalfOf;
                        string sendAs = userWebRes.NewMessages.SendAs;

                        // None keeps the user's name; Behalf formats the user's and delegator's
                        // names into the on-behalf text; Using shows only the delegator's name.
                        // Any other value leaves TxtFrom and DelgInfo unchanged.
                        switch (dp.AllowSend)
                        {
                            case (int)DelgAllowSend.None:
                                break;
                            case (int)DelgAllowSend.Behalf:
                                newMessageModel.TxtFrom = string.Format(sendonbehalf, newMessageModel.TxtFrom, senderName);
                                newMessageModel.DelgInfo = string.Format(sendonbehalfof, senderName);
                                break;
                            case (int)DelgAllowSend.Using:
                                newMessageModel.TxtFrom = senderName;
                                newMessageModel.DelgInfo = string.Format(sendAs, senderName);
                                break;
                        }
                    }

                    newMessageModel.TxtCompany = GetUserSettingValue(userSendMsgSetting, "COMPANY.NAME");

                    // A default cover page is added only when this setting holds a document ID and
                    // that document exists.
                    string userCoverPage = GetUserSettingValue(userSendMsgSetting, "USER.DEFAULT.COVER.PAGE");
                    if (!string.IsNullOrWhiteSpace(userCoverPage))
                    {
                        Document doc = objRetrieval.GetDocument(Convert.ToInt64(userCoverPage));
                        System.Text.StringBuilder value = new System.Text.StringBuilder();
                        if (doc != null)
                        {
                            // Packs the document as "id|name|type|merge|" for AddServerDoc, e.g.
                            // "42|Cover|3|True|"; the trailing '|' adds an empty last field that
                            // is never read.
                            value.AppendFormat("{0}|", doc.DocumentID);
                            value.AppendFormat("{0}|", doc.DocName);
                            value.AppendFormat("{0}|", doc.DocTypeID);
                            value.AppendFormat("{0}|", doc.IsMerge);
                            newMessageModel.DocList = AddServerDoc(value.ToString(), newMessageModel);
                        }
                    }
                }


                // Tracking takes the resend/forward flag and Mid and is created before the model
                // is returned.
                newMessageModel.Tracking = new FENNOLIN.SL.User.Messages.TrackingKey(objRetrieval, delegatorID, fxUserID, isResendOrForward, request.Mid);
                newMessageModel.Tracking.CreateTracking();

                returnValue.NewMessageModel = newMessageModel;

                // Option HTML is rendered last so each list shows its final Value, including a
                // priority replaced from a source message.
                returnValue.NewMessageModel.DdlRecpAddrTypeHtml = ConversionUtils.CreateOptionList(returnValue.NewMessageModel.DdlRecpAddrType.Value, 
                    returnValue.NewMessageModel.DdlRecpAddrType.Source).ToString();
                returnValue.NewMessageModel.DdlPrinterHtml = ConversionUtils.CreateOptionList(returnValue.NewMessageModel.DdlPrinter.Value,
                    returnValue.NewMessageModel.DdlPrinter.Source).ToString();
                returnValue.NewMessageModel.DdlPriorityHtml = ConversionUtils.CreateOptionList(returnValue.NewMessageModel.DdlPriority.Value,
                    returnValue.NewMessageModel.DdlPriority.Source).ToString();
                returnValue.NewMessageModel.DdlAddToAddrBkHtml = ConversionUtils.CreateOptionList(returnValue.NewMessageModel.DdlAddToAddrBk.Value,
                    returnValue.NewMessageModel.DdlAddToAddrBk.Source).ToString();

                return returnValue;
            }

            /// <summary>
            /// Matches ConfigID ignoring case and surrounding whitespace and returns the first
            /// match's value, e.g. " user.msg.send.fail" matches "USER.MSG.SEND.FAIL"; the value is
            /// read straight from the match, so callers pass IDs present in the list.
            /// </summary>
            private string GetUserSettingValue(List<UserConfig> list, string configID)
            {
                return list.Find(uc => uc.ConfigID.ToUpperInvariant().Trim().Equals(configID.ToUpperInvariant().Trim())).ConfigValue;
            }

            /// <summary>
            /// Appends one document described by "id|name|type|merge" to messageVM.DocList in place
            /// and returns that same list; an ID already in the list leaves it unchanged.
            /// </summary>
            private List<OBDocumentVM> AddServerDoc(string document, NewMessageModel messageVM)
            {
                try
                {
                    string[] list = document.Split('|');
                    long docID = Convert.ToInt64(list[0].Trim());
                    List<OBDocumentVM> currentList = messageVM.DocList;
                    bool isFound = true;
                    // isFound stays true only when no existing entry has the same DocumentID.
                    foreach (OBDocumentVM documentItem in currentList)
                    {
                        if (documentItem.DocumentID == docID)
                        {
                            isFound = false;
                            break;
                        }
                    }

                    if (isFound)
                    {
                        DocTypes docType = DocTypes.StandardDoc;
                        string docTypeString = list[2].Trim();
                        // A type number that DocTypes does not define falls back to StandardDoc; a
                        // non-numeric type makes int.Parse throw.
                        if (Enum.IsDefined(typeof(DocTypes),int.Parse(docTypeString)))
                        {
                            docType = (DocTypes)Enum.Parse(typeof(DocTypes), docTypeString);
                        }
                        // Sequence follows the current count, e.g. two existing documents give
                        // Sequence 3; each added document gets a fresh GUID as DocUid.
                        currentList.Add(new OBDocumentVM()
                        {
                            DocumentIDVM = docID.ToString(),
                            FileName = list[1].Trim(),
                            Sequence = currentList.Count + 1,
                            DocType = docType,
                            IsMerge = Convert.ToBoolean(list[3].Trim()),
                            DocUid = Guid.NewGuid().ToString()
                        });
                    }
                    return currentList;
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
        }
    }
}
