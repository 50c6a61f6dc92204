/*
 * Handles three kinds of MediatR request for a web layer. The first two build grid rows: each
 * takes the grid's current rows as a JSON string, adds a new entry and returns the whole list. For
 * an ad hoc recipient, a FluentValidation validator first checks the fields that the chosen
 * delivery type needs. The handler then parses the address into display and canonical forms, may
 * attach a notification e-mail, may save the recipient as an address-book contact, and appends the
 * row. For a server document, the handler merges the new document into the grid and orders
 * attachments first. The third handler returns uploaded file bytes stored in the web session under
 * the file name.
 */
namespace FENNOLIN.SL.User.New
{
    using WelsaRix.Web.Localization;
    using Global = WelsaRix.Web.Localization.Global;
    using FluentValidation;
    using FENNOLIN.BL.UT.Parser;
    using FENNOLIN.BL.UT.Val;
    using FENNOLIN.BP.Identity;
    using FENNOLIN.BP.IF.Dir;
    using FENNOLIN.BP.IF.Retr;
    using FENNOLIN.Entity.Dir;
    using FENNOLIN.Entity.Msg;
    using FENNOLIN.Entity.Sdk;
    using FENNOLIN.SL.Common;
    using FENNOLIN.SL.Context;
    using FENNOLIN.SL.Extension;
    using MediatR;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    /// <summary>
    /// Groups the request, validator and handler for adding a recipient typed into the form, which
    /// is not yet a saved contact.
    /// </summary>
    public sealed class AdHocUser
    {
        public class Response : IRequest
        {
            /// <summary>
            /// Holds the whole grid after the add: the rows the client posted back, then the new
            /// recipient.
            /// </summary>
            public List<OBRecipientVM> RecpList { get; set; }
        }

        /// <summary>
        /// Holds raw form strings. RecipientDelivery carries the numeric AddressType value, and it
        /// decides which of the other fields the validator and handler read.
        /// </summary>
        public class RecepientModel
        {
            public string RecipientName { get; set; }

            public string RecipientCompany { get; set; }

            public string RecipientEmail { get; set; }

            public string RecipientDelivery { get; set; }

            public string RecipientFaxNumber { get; set; }

            public string RecipientAddressEmail { get; set; }

            public string RecipientAddress { get; set; }

            public string RecipientPhoneNumber { get; set; }

            public string RecipientServer { get; set; }

            public string RecipientPath { get; set; }

            public string RecipientUrl { get; set; }

            public string RecipientUserID { get; set; }

            public string RecipientUserPassword { get; set; }

            public string RecipientPrinter { get; set; }

            public string RecipientFormat { get; set; }

            /// <summary>
            /// Only the exact lowercase string "true" turns on saving to the address book; "True"
            /// or "on" count as false.
            /// </summary>
            public string RecipientAddAddressBook { get; set; }

            /// <summary>
            /// Holds the target address book ID as text. It is converted with Convert.ToInt32 only
            /// when saving, so it must be numeric whenever RecipientAddAddressBook is "true".
            /// </summary>
            public string RecipientDDLAddAdrressBook { get; set; }
        }

        public class Model : IRequest<Response>
        {
            public RecepientModel RecepientModel { get; set; }

            /// <summary>
            /// Holds a JSON array of the recipient rows already in the grid. It is deserialized and
            /// the new row is appended after it.
            /// </summary>
            public string RecpGridData { get; set; }

            /// <summary>
            /// Holds the delegator user ID as text. Empty means no delegation, and a value is
            /// applied to the user manager only when it converts to a number above zero.
            /// </summary>
            public string DelegatorID { get; set; }

            public string DelgProID { get; set; }
        }

        public class RecepientModelValidator : AbstractValidator<Model>
        {
            public RecepientModelValidator(IIdentityCollaborator collaborator)
            {
                // RecipientEmail is the optional notification address. It is checked only when
                // non-empty and the delivery type is not Fax, and it is trimmed before parsing.
                this.RuleFor(m => m.RecepientModel.RecipientEmail).Custom((list, context) =>
                {
                    // The rule's own value is the e-mail string, so the parent instance is cast
                    // back to Model to reach the sibling delivery field.
                    var model = (Model)context.ParentContext.InstanceToValidate;
                    if (!string.IsNullOrEmpty(list) && model.RecepientModel.RecipientDelivery.GetEnumByValue<AddressType>() != AddressType.Fax)
                    {
                        AddrParser addrParser = new EmailParser(list.Trim());
                        if (!addrParser.IsValid)
                        {
                            context.AddFailure("recipient_email", addrParser.ErrorInfo);
                        }
                    }
                });

                // Checks the address field that belongs to the chosen delivery type. A delivery
                // type with no case below adds no failure from this rule.
                this.RuleFor(m => m.RecepientModel.RecipientDelivery).NotEmpty().Custom((list, context) =>
                {
                    var model = ((Model)context.ParentContext.InstanceToValidate).RecepientModel;
                    var intType = model.RecipientDelivery.ConvertToInt();
                    switch (intType)
                    {
                        case (int)AddressType.Email:
                            // Each failure is keyed by a form-field name rather than a model
                            // property path, so the message is reported against that input.
                            if (string.IsNullOrEmpty(model.RecipientAddressEmail))
                            {
                                context.AddFailure("recipient_addressEmail", Global.Message.ValRequiredMsg);
                            }
                            else
                            {
                                AddrParser addrParser = new EmailParser(model.RecipientAddressEmail.Trim());
                                if (!addrParser.IsValid)
                                {
                                    context.AddFailure("recipient_addressEmail", addrParser.ErrorInfo);
                                }
                            }

                            break;
                        // Fax, Mobile and Phone all go through TelcoParser; only the field that is
                        // read and the failure key differ.
                        case (int)AddressType.Fax:
                            if (string.IsNullOrEmpty(model.RecipientFaxNumber))
                            {
                                context.AddFailure("recipient_faxNumber", Global.Message.ValRequiredMsg);
                            }
                            else
                            {
                                AddrParser addrParser = new TelcoParser(model.RecipientFaxNumber.Trim());
                                if (!addrParser.IsValid)
                                {
                                    context.AddFailure("recipient_faxNumber", addrParser.ErrorInfo);
                                }
                            }

                            break;
                        case (int)AddressType.Mobile:
                        case (int)AddressType.Phone:
                            if (string.IsNullOrEmpty(model.RecipientPhoneNumber))
                            {
                                context.AddFailure("recipient_phonenumber", Global.Message.ValRequiredMsg);
                            }
                            else
                            {
                                AddrParser addrParser = new TelcoParser(model.RecipientPhoneNumber.Trim());
                                if (!addrParser.IsValid)
                                {
                                    context.AddFailure("recipient_phonenumber", addrParser.ErrorInfo);
                                }
                            }

                            break;
                        // Http and Ftp run the same URL check. UserID, password and format go into
                        // the parser as well, so a bad credential or format can also fail the URL
                        // field.
                        case (int)AddressType.Http:
                            if (string.IsNullOrEmpty(model.RecipientUrl))
                            {
                                context.AddFailure("recipient_addressUrl", "This field is required.");
                            }
                            else
                            {
                                // ConvertToString is applied before Trim on the optional fields so
                                // that a missing user ID, password or format still reaches the
                                // parser.
                                AddrParser addrParser = new UrlParser(model.RecipientUrl.ConvertToString().Trim(), model.RecipientUserID.ConvertToString().Trim(), model.RecipientUserPassword.ConvertToString().Trim(), model.RecipientFormat.ConvertToString().Trim());
                                if (!addrParser.IsValid)
                                {
                                    context.AddFailure("recipient_addressUrl", addrParser.ErrorInfo);
                                }
                            }

                            break;
                        case (int)AddressType.Ftp:
                            if (string.IsNullOrEmpty(model.RecipientUrl))
                            {
                                context.AddFailure("recipient_addressUrl", Global.Message.ValRequiredMsg);
                            }
                            else
                            {
                                AddrParser addrParser = new UrlParser(model.RecipientUrl.ConvertToString().Trim(), model.RecipientUserID.ConvertToString().Trim(), model.RecipientUserPassword.ConvertToString().Trim(), model.RecipientFormat.ConvertToString().Trim());
                                if (!addrParser.IsValid)
                                {
                                    context.AddFailure("recipient_addressUrl", addrParser.ErrorInfo);
                                }
                            }

                            break;
                        // Presence is tested on RecipientPath alone, but FileParser also receives
                        // server, credentials and format, and its failure is reported on
                        // recipient_path.
                        case (int)AddressType.File:
                            if (string.IsNullOrEmpty(model.RecipientPath))
                            {
                                context.AddFailure("recipient_path", Global.Message.ValRequiredMsg);
                            }
                            else
                            {
                                AddrParser addrParser = new FileParser(model.RecipientServer.ConvertToString().Trim(), model.RecipientPath.ConvertToString().Trim(), model.RecipientUserID.ConvertToString().Trim(), model.RecipientUserPassword.ConvertToString().Trim(), model.RecipientFormat.ConvertToString().Trim());
                                if (!addrParser.IsValid)
                                {
                                    context.AddFailure("recipient_path", addrParser.ErrorInfo);
                                }
                            }

                            break;
                        // Printer, RawFax and CSID only require a non-empty value; no parser
                        // checks their format.
                        case (int)AddressType.Printer:
                            if (string.IsNullOrEmpty(model.RecipientPrinter))
                            {
                                context.AddFailure("recipient_printer", Global.Message.ValRequiredMsg);
                            }

                            break;

                        case (int)AddressType.RawFax:
                            if (string.IsNullOrEmpty(model.RecipientAddress))
                            {
                                context.AddFailure("recipient_address", Global.Message.ValRequiredMsg);
                            }

                            break;
                        case (int)AddressType.CSID:
                            if (string.IsNullOrEmpty(model.RecipientAddress))
                            {
                                context.AddFailure("recipient_address", Global.Message.ValRequiredMsg);
                            }

                            break;
                    }
                });
            }
        }

        public sealed class AdHocUserCommandHandler : IRequestHandler<Model, Response>
        {
            private readonly IUserManager _userManager;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
         
            public AdHocUserCommandHandler(IUserManager userManager, IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _authUserContext = authUserContext;
                _userManager = userManager;
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Runs without awaiting anything, so the whole method completes synchronously. It
            /// relies on the validator having passed, because conversions below are not guarded.
            /// </summary>
            public async Task<Response> Handle(Model model, CancellationToken cancellationToken)
            {
                Response response = new Response();

                // Both values stay 0 when the form omits them. Zero means the contact is saved
                // without delegation.
                long userID = 0;
                int delgProID = 0;

                if (!string.IsNullOrEmpty(model.DelegatorID))
                {
                    userID = model.DelegatorID.ConvertToLong();
                }

                if (!string.IsNullOrEmpty(model.DelgProID))
                {
                    delgProID = model.DelgProID.ConvertToInt();
                }

                //BUILD OBRecipientVM and ADD pend object and/or contact object
                var recpName = model.RecepientModel.RecipientName.ConvertToString();
                var recpCompany = model.RecepientModel.RecipientCompany.ConvertToString();
                var recpDelivery = model.RecepientModel.RecipientDelivery.ConvertToString();
                var recpEmail = model.RecepientModel.RecipientAddressEmail.ConvertToString();
                var recpAddress = model.RecepientModel.RecipientAddress.ConvertToString();
                var recpFax = model.RecepientModel.RecipientFaxNumber.ConvertToString();
                var recpPhone = model.RecepientModel.RecipientPhoneNumber.ConvertToString();
                var recpUserID = model.RecepientModel.RecipientUserID.ConvertToString();
                var recpUserPassword = model.RecepientModel.RecipientUserPassword.ConvertToString();
                var recpServer = model.RecepientModel.RecipientServer.ConvertToString();
                var recpPath = model.RecepientModel.RecipientPath.ConvertToString();
                var recpUrl = model.RecepientModel.RecipientUrl.ConvertToString();
                var recpNotifyEmail = model.RecepientModel.RecipientEmail.ConvertToString();
                var recpPrinter = model.RecepientModel.RecipientPrinter.ConvertToString();
                // FileFormat() maps the selected format string into the form that the e-mail, URL
                // and file parsers receive.
                var recpFileFormat = model.RecepientModel.RecipientFormat.ConvertToString().FileFormat();
                var isAdd = model.RecepientModel.RecipientAddAddressBook.ConvertToString() == "true" ? true : false;
                var abID = model.RecepientModel.RecipientDDLAddAdrressBook.ConvertToString();

                // Convert.ToInt32 throws FormatException if the delivery value is not numeric. New
                // rows are always marked as internal contacts.
                OBRecipientVM obRecip = new OBRecipientVM()
                {
                    Name = recpName,
                    CompanyName = recpCompany,
                    AddressType = Convert.ToInt32(recpDelivery),
                    ContactTypeID = (int)ContactTypes.Internal,
                };

                // Address type values below 6, plus Mobile and Phone, get display and canonical
                // forms from a parser; any other type copies the raw text into both.
                if (obRecip.AddressType < 6 || obRecip.AddressType == (int)AddressType.Mobile || obRecip.AddressType == (int)AddressType.Phone)
                {
                    AddrParser addrParser = null;
                    switch (obRecip.AddressType)
                    {
                        case (int)AddressType.Email:
                            addrParser = new EmailParser(recpEmail, recpFileFormat);
                            break;

                        case (int)AddressType.Fax:
                            addrParser = new TelcoParser(recpFax);
                            break;

                        case (int)AddressType.Mobile:
                        case (int)AddressType.Phone:
                            addrParser = new TelcoParser(recpPhone);
                            break;

                        case (int)AddressType.Http:
                        case (int)AddressType.Ftp:
                            addrParser = new UrlParser(recpUrl, recpUserID, recpUserPassword, recpFileFormat);
                            break;

                        case (int)AddressType.File:
                            addrParser = new FileParser(recpServer, recpPath, recpUserID, recpUserPassword, recpFileFormat);
                            break;
                    }

                    // Only the display form is passed through HidePassword with the "pwd" key; the
                    // canonical form keeps the parser's output unchanged.
                    obRecip.DisplayAddr = DataManipulate.HidePassword(addrParser.DisplayAddr, "pwd");
                    obRecip.CanonicalAddr = addrParser.CanonicalAddr;
                }
                else
                {
                    // Printer rows use the printer name. Every other non-parsed type, such as
                    // RawFax or CSID, uses RecipientAddress for both forms.
                    obRecip.DisplayAddr = obRecip.AddressType == (int)AddressType.Printer ? recpPrinter : recpAddress;
                    obRecip.CanonicalAddr = obRecip.AddressType == (int)AddressType.Printer ? recpPrinter : recpAddress;
                }

                // A notification e-mail is added only when one was entered and the delivery itself
                // is not Email. For example, a Fax delivery with a notify address gets one notify
                // entry, while an Email delivery ignores the field.
                if (!string.IsNullOrWhiteSpace(recpNotifyEmail) && obRecip.AddressType.GetEnumByValue<AddressType>() != AddressType.Email)
                {
                    // The file format comes from the configuration of the logged-in user
                    // (FxUserID), not the delegator. It is upper-cased before going into
                    // EmailParser.
                    var userID2 = _authUserContext["FxUserID"].ConvertToLong();
                    var userFileFormat = _objRetrieval.GetConfigValue(userID2, "USER.PREFER.FILE.FORMAT").EnumFileFormat();

                    EmailParser emailParser = new EmailParser(recpNotifyEmail, userFileFormat.ToString().ToUpper());


                    obRecip.NotifyList.Add(new OBNotify()
                    {
                        AddressTypeID = (int)AddressType.Email,
                        DisplayAddress = emailParser.DisplayAddr,
                        CanonicalAddress = emailParser.CanonicalAddr
                    });

                    // Both flags are turned on only here, so a recipient without a notification
                    // keeps the defaults of OBRecipientVM. These values are later copied to the
                    // contact and its primary address.
                    obRecip.IsRRFOn = true;

                    obRecip.IsRRSOn = true;

                    // The grid's text column is built from the masked notify entries joined by
                    // commas.
                    obRecip.NotifyListVM = string.Join(",", obRecip.NotifyList.MaskPassword());
                }

                if (isAdd)
                {

                    // The delegation IDs are set on the shared user manager before SaveContact, so
                    // the save runs on behalf of the delegator when one was given.
                    if (userID > 0)
                    {
                        _userManager.DelegatorID = userID;
                        _userManager.DelgProfileID = delgProID;
                    }

                    var contact = new Contact()
                    {
                        CompName = obRecip.CompanyName,
                        DisplayName = obRecip.Name,
                        IsRRFOn = obRecip.IsRRFOn,
                        IsRRSOn = obRecip.IsRRSOn,
                        PreferAddressTypeID = obRecip.AddressType,
                        AddrBookID = Convert.ToInt32(abID),
                        ContactTypeID = (int)ContactTypes.Internal,
                    };

                    // The delivery address goes first and is marked primary. Each notification
                    // address follows as a non-primary entry with both NOS and NOR set.
                    var contactAddress = new List<ContactAddress>()
                    {
                        new ContactAddress()
                        {
                            AddressTypeID = obRecip.AddressType,
                            DisplayAddress = obRecip.DisplayAddr,
                            CanonicalAddress = obRecip.CanonicalAddr,
                            IsPrimary = true,
                            NOR = obRecip.IsRRFOn,
                            NOS = obRecip.IsRRSOn
                        },
                    };

                    if (obRecip.NotifyList.Count > 0)
                    {
                        foreach (var notif in obRecip.NotifyList)
                        {
                            contactAddress.Add(new ContactAddress()
                            {
                                AddressTypeID = notif.AddressTypeID,
                                DisplayAddress = notif.DisplayAddress,
                                CanonicalAddress = notif.CanonicalAddress,
                                NOS = true,
                                NOR = true
                            });
                        }
                    }

                    _userManager.SaveContact(contact, contactAddress);
                }

                //BUILD List of OBRecipientVM
                List<OBRecipientVM> _oldDataList = JsonConvert.DeserializeObject<List<OBRecipientVM>>(model.RecpGridData);
                //Merge old data list and new list
                response.RecpList = new List<OBRecipientVM>();

                response.RecpList.AddRange(_oldDataList);
                response.RecpList.Add(obRecip);

                // Runs after the append so that the new row gets a place in the renumbered
                // sequence.
                response.RecpList.ResetOBRecipientSeqForView();

                return response;
            }
        }
    }

    /// <summary>
    /// Adds one document picked on the server to the client's document grid.
    /// </summary>
    public sealed class AddServerDoc
    {
        public class Response : IRequest
        {
            public List<OBDocumentVM> DocList { get; set; }
        }

        public class Model : IRequest<Response>
        {
            public string SelectedDocId { get; set; }

            public string DocGridData { get; set; }
        }

        public sealed class AddServerDocCommandHandler : IRequestHandler<Model, Response>
        {
            private readonly IObjRetrieval _objRetrieval;

            public AddServerDocCommandHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<Response> Handle(Model model, CancellationToken cancellationToken)
            {
                var response = new Response();

                // DocGridData must be a JSON array of the current grid rows, since the result is
                // merged below.
                var dataGridList = JsonConvert.DeserializeObject<List<OBDocumentVM>>(model.DocGridData);

                // The list holds one ID, so Distinct has nothing to remove. For example, "42"
                // yields the single ID 42, which is converted to long below.
                var lstDoc = new List<string>() { model.SelectedDocId }.Distinct();

                // The document rows for the selected IDs are built through the retrieval service
                // before the merge.
                var docList = lstDoc.Select(a => a.ConvertToLong()).ToList().CreateOBDocument(_objRetrieval);

                response.DocList = new List<OBDocumentVM>();

                // Merge combines the existing grid rows with the new documents; the combined list
                // is then split by type.
                var DocumentList = dataGridList.Merge(docList);

                // Attachments come first and the other documents follow, each group sorted by
                // Sequence. For example, rows Attachment 2, Normal 1 and Attachment 1 come out as
                // Attachment 1, Attachment 2, Normal 1. OrderBy is stable, so equal sequences keep
                // their merged order.
                var attachDocList = DocumentList.Where(x => x.DocType == DocTypes.Attachment).OrderBy(x => x.Sequence).ToList();

                response.DocList.AddRange(attachDocList);

                var normalDocList = DocumentList.Where(x => x.DocType != DocTypes.Attachment).OrderBy(x => x.Sequence).ToList();

                response.DocList.AddRange(normalDocList);

                return response;
            }
        }
    }

    /// <summary>
    /// Returns the bytes of a previously uploaded file from the web session, looked up by file
    /// name.
    /// </summary>
    public class AttachDocTest
    {
        public class Model : IRequest
        {
            public byte[] FileByte { get; set; }

            public string FileName { get; set; }

            public string ContentType { get; set; }
        }

        /// <summary>
        /// The query carries only the file name, which is used as the key into the session
        /// dictionary.
        /// </summary>
        public class Query : IRequest<Model>
        {
            public string FileName { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // The as cast gives null when the session has no "UploadAttach" entry or holds
                // another type. The lookup then finds nothing and no exception is thrown.
                var dicUploadAttach = System.Web.HttpContext.Current.Session["UploadAttach"] as Dictionary<string, byte[]>;

                byte[] byteRetrieved = null;

                // ContainsKey throws ArgumentNullException for a null FileName, so the query must
                // carry a name.
                if (dicUploadAttach != null && dicUploadAttach.ContainsKey(request.FileName))
                {
                    byteRetrieved = dicUploadAttach[request.FileName];
                }

                // FileByte is null when the file is not in the session, and ContentType is never
                // set. Callers must handle both.
                return new Model { FileByte = byteRetrieved, FileName = request.FileName };
            }
        }
    }
}
