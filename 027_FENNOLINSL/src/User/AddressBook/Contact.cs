/*
 * Contact-management requests for a user's address book, handled through MediatR: nested request
 * classes carry the input, and each nested handler serves one of them. QueryHandler lists contacts
 * from one of three grid sources and flattens the dynamic rows into ContactDetail records.
 * GetHandler turns a stored contact's canonical addresses back into the flat Detail form,
 * DetailValidator applies cross-field rules to that form, and SaveCommandHandler rebuilds the
 * address list from it and saves it. NewContactHandler fills the editor's drop-down lists and
 * builds its toolbar buttons from an XML file and a role-based Action flag set. Move, delete and
 * visibility changes go straight to the user manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using MediatR;
using FluentValidation;
using FluentValidation.Validators;
using FENNOLIN.BP;
using FENNOLIN.BP.Identity;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.Entity.Xml;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Dir;
using FENNOLIN.BL.Data;
using Global = WelsaRix.Web.Localization.Global;
using AddressType = FENNOLIN.Entity.Sdk.AddressType;
using FENNOLIN.DL.XML;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using System.Threading.Tasks;
using System.Threading;
using System.Web;
using System.Collections;
using System.Web.Configuration;
using System.IO;
using WelsaRix.Web.Localization;
using System.Reflection;
using System.Xml.Serialization;

namespace FENNOLIN.SL.User.AddressBook
{
    public sealed class Contact
    {
        #region Lookup method
        /// <summary>
        /// Builds the toolbar flag set for the new-contact screen. The private, public and disable
        /// buttons are always on, and only role id 1 also gets the global-visibility button, so
        /// that role ends up with four buttons and every other role with three.
        /// </summary>
        private static Action ProcessDllAccess(int roleId)
        {
            Action access = new Action();
            access.TlbbtnVisibilityPrivate = true;
            access.TlbbtnVisibilityPublic = true;
            access.TlbbtnDisableContact = true;
            if (roleId == 1)
            {
                access.TlbbtnVisibilityGlobal = true;
            }

            return access;
        }

        /// <summary>
        /// Turns the true flags of an Action into button models grouped by section. Buttons are
        /// looked up by property name, so each true property needs an XML button whose Name matches
        /// it exactly, or the indexer throws KeyNotFoundException. Two XML buttons with the same
        /// Name make ToDictionary throw.
        /// </summary>
        private static Dictionary<string, List<ActionButtonModel>> GenerateActionButtonModel(Action accessValue, string actionMsgXMLPath)
        {
            var actionButtonDict = GenerateButtonCollection(actionMsgXMLPath).ToDictionary(a => a.Name, a => a);
            List<ActionButtonModel> actionButtonList = new List<ActionButtonModel>();
            // Reflection reads every public property of Action and casts it to bool. A new
            // property on Action must therefore be a bool and must have a button of the same name
            // in the XML.
            foreach (var prop in accessValue.GetType().GetProperties())
            {
                if ((bool)prop.GetValue(accessValue))
                {
                    string propName = prop.Name;
                    ActionButtonModel resultButton = actionButtonDict[propName];
                    // The CSS class is derived from the flag name: TlbbtnDisableContact gives
                    // "btn-action btn-TlbbtnDisableContact". The button object from the freshly
                    // read collection is changed in place.
                    resultButton.Class = "btn-action btn-" + propName;
                    actionButtonList.Add(resultButton);
                }
            }

            // Each section's buttons are sorted by Separator first and then by Order converted to
            // an integer. Order values "10" and "2" therefore sort as 2 before 10, not in text
            // order.
            return actionButtonList.GroupBy(a => a.Section).ToDictionary(a => a.Key, a => a.OrderBy(b => b.Separator).ThenBy(b => b.Order.ConvertToInt()).ToList());
        }

        /// <summary>
        /// Reads the whole ButtonCollection from the XML file at the given path on every call, with
        /// no caching, and returns its buttons as a new list.
        /// </summary>
        private static List<ActionButtonModel> GenerateButtonCollection(string DefaultFilePath)
        {
            string mstrFilePath = DefaultFilePath;
            XmlSerializer serializer = new XmlSerializer(typeof(ButtonCollection));
            StreamReader reader = new StreamReader(mstrFilePath);
            var buttonCollection = (ButtonCollection)serializer.Deserialize(reader);
            reader.Close();

            return buttonCollection.Buttons.ToList();
        }
        #endregion

        /// <summary>
        /// Result of a contact-list query. ContactList holds the mapped rows, RowData is the same
        /// list serialized to JSON for the grid, ColumnData describes the grid columns, and Count
        /// is the total row count used for paging.
        /// </summary>
        public class Model : IRequest
        {
            public int Size { get; set; }
            public string Message { get; set; }
            public List<ContactDetail> ContactList { get; set; }
            public string RowData { get; set; }
            public string ColumnData { get; set; }
            public string FolderName { get; set; }
            public int Count { get; set; }
        }

        /// <summary>
        /// Moves the listed contact ids into the address book given by AddressBookId.
        /// </summary>
        public class Move : IRequest
        {
            public List<long> ContactList { get; set; }
            public int AddressBookId { get; set; }
        }

        /// <summary>
        /// Deletes every contact whose id is in ContactList.
        /// </summary>
        public class Delete : IRequest
        {
            public List<long> ContactList { get; set; }
        }

        /// <summary>
        /// Flat editing form for one contact, both produced by GetHandler and saved by
        /// SaveCommandHandler. The save returns a Get request that carries the stored contact id.
        /// </summary>
        public class Detail : IRequest<Get>
        {
            /// <summary>
            /// Greater than zero together with a positive ContactId makes the save start from the
            /// contact's stored addresses rather than from an empty list.
            /// </summary>
            public int Action { get; set; }
            public long ContactId { get; set; }
            public int AddressBookId { get; set; }
            public string DisplayName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string LastName { get; set; }
            public string CompanyName { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// Numeric code of the preferred address type. The validator makes the matching field
            /// required: 1 Email, 2 FaxNumber, 3 HttpAddress, 4 FtpAddress, 5 FileFolderName, 7
            /// MobileNumber, 9 RawFax, 10 PhoneNumber.
            /// </summary>
            public int PreferAddress { get; set; }
            public int Visibility { get; set; }
            public bool IsRffOn { get; set; }
            public bool IsRssOn { get; set; }
            public string Email { get; set; }
            public string DeliveryEmail { get; set; }
            public string FaxNumber { get; set; }
            public string PhoneNumber { get; set; }
            public string MobileNumber { get; set; }
            public string FtpAddress { get; set; }
            public string FtpLogin { get; set; }
            /// <summary>
            /// When HttpPasswordIsEncrypted is true, this holds the encrypted form sent by
            /// GetHandler, and the save decrypts it before storing. The Ftp and File password pairs
            /// below follow the same rule.
            /// </summary>
            public string FtpPassword { get; set; }
            public bool FtpPasswordIsEncrypted { get; set; }
            public string FtpDelivery { get; set; }
            public string HttpAddress { get; set; }
            public string HttpLogin { get; set; }
            public string HttpPassword { get; set; }
            public bool HttpPasswordIsEncrypted { get; set; }
            public string HttpDelivery { get; set; }
            /// <summary>
            /// May hold several parts joined by "||". The first part becomes the display address
            /// and the whole string becomes the canonical address.
            /// </summary>
            public string NetworkPrinter { get; set; }
            public string RawFax { get; set; }
            public string FileServerName { get; set; }
            public string FileFolderName { get; set; }
            public string FileLogin { get; set; }
            public string FilePassword { get; set; }
            public bool FilePasswordIsEncrypted { get; set; }
            public string FileDelivery { get; set; }
            public string CsidCallerId { get; set; }
        }

        /// <summary>
        /// Validation rules for Detail. Most rules read sibling fields through GetDetail, so each
        /// address field is required only when PreferAddress selects it, and is parsed only when it
        /// is non-empty.
        /// </summary>
        public class DetailValidator : AbstractValidator<Detail>
        {
            public DetailValidator(IIdentityCollaborator collaborator, IObjRetrieval objRetrieval)
            {
                // DisplayName is the one field that is always required, whatever address type is
                // preferred.
                RuleFor(m => m.DisplayName)
                   .NotEmpty()
                   .WithLocalizedMessage(typeof(Global.ErrorMessage), "RequiredField");

                RuleFor(m => m.Email)
                    .Custom((list, context) =>
                    {
                        var detail = GetDetail(context);
                        // With email preferred (1), a blank or whitespace-only value fails as
                        // required. Otherwise a non-empty value is run through EmailParser and the
                        // parser's error text becomes the failure message.
                        if (detail.PreferAddress == 1)
                        {
                            if (string.IsNullOrEmpty(list.ConvertToString().Trim()))
                            {
                                context.AddFailure(Global.ErrorMessage.RequiredField);
                            }
                        }
                        else if (!string.IsNullOrEmpty(list))
                        {
                            AddrParser addrParser = new EmailParser(list.Trim());
                            if (!addrParser.IsValid)
                            {
                                context.AddFailure(addrParser.ErrorInfo);
                            }
                        }
                    });

                // Fax is required when PreferAddress is 2. A non-empty value must parse as a
                // telephone-style number.
                RuleFor(m => m.FaxNumber)
                    .Custom((list, context) =>
                        CheckAddress(context, GetDetail(context).PreferAddress == 2, list, () => new TelcoParser(list.Trim())));

                // Raw fax has no parser, so the only rule is that it must be non-empty when
                // PreferAddress is 9.
                RuleFor(m => m.RawFax)
                    .Custom((list, context) =>
                        CheckAddress(context, GetDetail(context).PreferAddress == 9, list, null));

                RuleFor(m => m.MobileNumber)
                    .Custom((list, context) =>
                        CheckAddress(context, GetDetail(context).PreferAddress == 7, list, () => new TelcoParser(list.Trim())));

                RuleFor(m => m.PhoneNumber)
                    .Custom((list, context) =>
                        CheckAddress(context, GetDetail(context).PreferAddress == 10, list, () => new TelcoParser(list.Trim())));

                RuleFor(m => m.HttpAddress)
                    .Custom((list, context) =>
                    {
                        var detail = GetDetail(context);
                        // The HTTP parser is given the address together with login, password and
                        // delivery format, so a failure can come from any of these four fields,
                        // yet it is reported against HttpAddress.
                        CheckAddress(context, detail.PreferAddress == 3, list, () => new UrlParser(detail.HttpAddress.Trim(),
                            detail.HttpLogin.ConvertToString().Trim(), detail.HttpPassword.ConvertToString().Trim(), detail.HttpDelivery.ConvertToString().Trim()));
                    });

                RuleFor(m => m.FtpAddress)
                    .Custom((list, context) =>
                    {
                        var detail = GetDetail(context);
                        // Same check as HTTP, using the FTP field set, and it applies when
                        // PreferAddress is 4.
                        CheckAddress(context, detail.PreferAddress == 4, list, () => new UrlParser(detail.FtpAddress.Trim(),
                            detail.FtpLogin.ConvertToString().Trim(), detail.FtpPassword.ConvertToString().Trim(), detail.FtpDelivery.ConvertToString().Trim()));
                    });

                RuleFor(m => m.FileFolderName)
                    .Custom((list, context) =>
                    {
                        var detail = GetDetail(context);
                        // For file delivery the folder name is the required field when
                        // PreferAddress is 5. Server, login, password and delivery format are all
                        // passed to FileParser together with it.
                        CheckAddress(context, detail.PreferAddress == 5, list, () => new FileParser(detail.FileServerName.ConvertToString().Trim(),
                            detail.FileFolderName.ConvertToString().Trim(), detail.FileLogin.ConvertToString().Trim(),
                            detail.FilePassword.ConvertToString().Trim(), detail.FileDelivery.ConvertToString().Trim()));
                    });
            }

            /// <summary>
            /// Gets the whole Detail being validated from the parent context, which lets a rule on
            /// one property look at the other fields. It assumes the validator is run on a
            /// ValidationContext&lt;Detail&gt;.
            /// </summary>
            private static Detail GetDetail(CustomContext context)
            {
                return ((ValidationContext<Detail>)context.ParentContext).InstanceToValidate;
            }

            /// <summary>
            /// Shared required-and-parse check. A blank preferred value fails as required and
            /// returns at once, so no parser error is added on top of it. A null createParser means
            /// presence is the only rule. The parser is passed as a factory so that it is built
            /// only when there is a non-empty value to parse. Its constructor trims the value, and
            /// a null value would make that throw.
            /// </summary>
            private static void CheckAddress(CustomContext context, bool isPreferred, string value, Func<AddrParser> createParser)
            {
                if (isPreferred && string.IsNullOrEmpty(value.ConvertToString().Trim()))
                {
                    context.AddFailure(Global.ErrorMessage.RequiredField);
                    return;
                }

                if (createParser != null && !string.IsNullOrEmpty(value))
                {
                    AddrParser addrParser = createParser();
                    if (!addrParser.IsValid)
                    {
                        context.AddFailure(addrParser.ErrorInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Requests the Detail form of one contact. It is also what a save returns, carrying the id
        /// that SaveContact produced.
        /// </summary>
        public class Get : IRequest<Detail>
        {
            public long ContactId { get; set; }
        }

        /// <summary>
        /// Input for the new-contact screen. A non-empty AddrBookXMLPath switches on the domain
        /// part, which loads the domain address book whose id is Id. ActionButtonsXMLPath is the
        /// file that button definitions are read from.
        /// </summary>
        public class NewContactRequest : IRequest<NewContactResponse>
        {
            public string UserId { get; set; }
            public string UserName { get; set; }
            public string DomainName { get; set; }
            public string AddrBookXMLPath { get; set; }
            public int Id { get; set; }
            public string ActionButtonsXMLPath { get; set; }
        }

        public class NewImportRequest : IRequest<NewImportResponse>
        {
            public string UserId { get; set; }
        }

        /// <summary>
        /// One grid row. All values are strings because they are copied or formatted from dynamic
        /// data columns, and any column missing from a row leaves its property null.
        /// </summary>
        public class ContactDetail
        {
            public string Id { get; set; }
            public string DisplayName { get; set; }
            public string ContactType { get; set; }
            public string ContactTypeId { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string CompanyName { get; set; }
            public string PreferAddress { get; set; }
            public string Visibility { get; set; }
            public string VisibilityID {get; set; }
            public string Address { get; set; }
            public string AddressType { get; set; }
            public string NotifyAddress { get; set; }
        }

        /// <summary>
        /// Option lists for the contact editor. Both file-format preferences start as PDF, and the
        /// handler overwrites them from the user's configuration.
        /// </summary>
        public class NewContactDropDownList
        {
            public ConversionUtils.FormatFile UserPreferPrintSaveFormat { get; set; } = ConversionUtils.FormatFile.PDF;
            public ConversionUtils.FormatFile UserPreferFileFormat { get; set; } = ConversionUtils.FormatFile.PDF;
            public ConfigType<string, IEnumerable<SelectListItem>> ContactVisibilityList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> ContactPreferAddrTypeList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> ContactAddrBookList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> NetworkPrinterList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> ContactGroupPreferAddrTypeList { get; set; }
        }

        /// <summary>
        /// EnableCrud starts true and is never changed by the handlers in this class. DomainForm,
        /// DomainId, IsExternal and IsAllowEditDomain are set only when the request names an
        /// address-book XML path.
        /// </summary>
        public class NewContactResponse : IRequest
        {
            public NewContactDropDownList NewContactDropDownList { get; set; }
            public DomainForm DomainForm { get; set; }
            public bool EnableCrud { get; set; } = true;
            public bool IsExternal { get; set; }
            public bool IsAllowEditDomain { get; set; }
            public long DomainId { get; set; }
            public ConfigXML ConfigXML { get; set; }
        }

        public class ConfigXML
        {
            /// <summary>
            /// Keyed by button Section, with each list already sorted for display by
            /// GenerateActionButtonModel.
            /// </summary>
            public Dictionary<string, List<ActionButtonModel>> SectionMap { get; set; }
        }

        /// <summary>
        /// Toolbar button switches. Each property name must match a button Name in the
        /// action-buttons XML, and every property must be a bool, because GenerateActionButtonModel
        /// reflects over all of them.
        /// </summary>
        public class Action
        {
            public bool TlbbtnVisibilityPublic { get; set; }
            public bool TlbbtnVisibilityPrivate { get; set; }
            public bool TlbbtnVisibilityGlobal { get; set; }
            public bool TlbbtnDisableContact { get; set; }
        }

        public class NewImportResponse
        {
            public ConversionUtils.FormatFile UserPreferFileFormat { get; set; } = ConversionUtils.FormatFile.PDF;
        }

        /// <summary>
        /// Applies a visibility change, coded by Action, to every listed contact.
        /// </summary>
        public class ActionRecords : IRequest
        {
            public int Action { get; set; }
            public List<long> ContactIds { get; set; }
        }

        public class AddressBookListQuery : Pagination
        {
            public string SearchText { get; set; }
            public string AddressBookId { get; set; }
            public string AddressBookType { get; set; }
        }

        /// <summary>
        /// Id must parse as an int. 0 selects all books (shared contacts), and any other value
        /// selects one address book. XmlDefaultFilePath and FolderName choose the grid column
        /// layout.
        /// </summary>
        public class Query : Pagination, IRequest<Model>
        {
            public string Id { get; set; }
            public string SearchText { get; set; }
            public string FolderName { get; set; }
            public string XmlDefaultFilePath { get; set; }
            public string AddressBookType { get; set; }
        }

        public class DomainForm
        {
            public ConfigType<string, IEnumerable<SelectListItem>> VisibilityList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> AddrBookTypeList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> ConnTypeList { get; set; }
            public string[] MoveArray { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IGridRetrieval gridRetrieval, IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Normalizes the paging and sort input, fetches rows from one of three sources, and
            /// maps each dynamic row to a ContactDetail. The model it returns carries both the list
            /// and its JSON copy.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // An empty direction becomes "NONE" so that Enum.Parse below always gets a name.
                // Any other text is upper-cased and trimmed first, so " asc" is parsed as "ASC". A
                // name that is not in OrderBy throws.
                request.Direction = string.IsNullOrEmpty(request.Direction) ? "NONE" : request.Direction;
                // No Take means no page limit (int.MaxValue), and no Page means page 1. For
                // example, Take 25 with Page 3 asks the source for the third block of 25 rows.
                int intPageSize = request.Take != null ? (int)request.Take : int.MaxValue;
                int intPageNo = request.Page != null ? (int)request.Page : 1;
                OrderBy enmDirection = (OrderBy)Enum.Parse(typeof(OrderBy), request.Direction.ToUpper().Trim());
                request.SortBy = FormatSort(request.SortBy);
                // Throws FormatException when Id is not an integer, before any data is read.
                int addressBookId = int.Parse(request.Id);

                IEnumerable<dynamic> obj = null;
                bool allBooks = addressBookId == 0;
                var mobjModel = new Model();
                int totalRows = 0;

                if (allBooks)
                {
                    // The shared-contact source is paged and sorted server-side, and it reports
                    // the full match count through ItemCount after the call. That count must be
                    // read right after the call that produced it.
                    obj = _gridRetrieval.GetSharedContactDt(intPageNo, intPageSize, request.SortBy,
                        enmDirection, request.SearchText);
                    totalRows = _gridRetrieval.ItemCount;
                }
                else
                {
                    // An external domain book has its own source, which takes no paging or sort
                    // arguments. Its total is simply the number of rows returned, which means the
                    // result is enumerated once here for Count and again by the mapping below.
                    if (request.AddressBookType == "domain" && _objRetrieval.GetDomainAddrBook(addressBookId).IsAddrBookExt.GetValueOrDefault())
                    {
                        obj = _gridRetrieval.GetExtDmnABContactDt(addressBookId, request.SearchText);
                        totalRows = obj.Count();
                    }
                    else
                    {
                        obj = _gridRetrieval.GetAddrBookContactDt(intPageNo, intPageSize, request.SortBy, enmDirection, addressBookId,
                        request.SearchText);
                        totalRows = _gridRetrieval.ItemCount;
                    }
                }

                var query = obj.Select(x =>
                {
                    // Each dynamic row is read as a string-keyed dictionary, so the source rows
                    // must implement IDictionary<string, object>. Each column is copied only if
                    // present, which keeps one mapper usable for all three sources.
                    IDictionary<string, object> data = x;
                    var cd = new Contact.ContactDetail();

                    // The id comes from xContactID when the row has it and falls back to xSeq
                    // otherwise. A row with neither key throws KeyNotFoundException.
                    if (data.ContainsKey("xContactID"))
                    {
                        cd.Id = data["xContactID"].ConvertToString();
                    }
                    else
                    {
                        cd.Id = data["xSeq"].ConvertToString();
                    }

                    if (data.ContainsKey("xCompanyName"))
                    {
                        cd.CompanyName = data["xCompanyName"].ConvertToString();
                    }

                    if (data.ContainsKey("xContactType"))
                    {
                        cd.ContactType = data["xContactTypeID"].ConvertToInt().ContactType();
                    }

                    if (data.ContainsKey("xContactTypeID"))
                    {
                        cd.ContactTypeId = data["xContactTypeID"].ConvertToString();
                    }

                    if (data.ContainsKey("xDisplayName"))
                    {
                        cd.DisplayName = data["xDisplayName"].ConvertToString();
                    }

                    if (data.ContainsKey("xFirstName"))
                    {
                        cd.FirstName = data["xFirstName"].ConvertToString();
                    }

                    if (data.ContainsKey("xLastName"))
                    {
                        cd.LastName = data["xLastName"].ConvertToString();
                    }

                    if (data.ContainsKey("xPreferAddress"))
                    {
                        cd.PreferAddress = data["xPreferAddress"].FormatPrefAddr();
                    }

                    if (data.ContainsKey("xVisibilityID"))
                    {
                        // The visibility id is parsed as an int for its display name, which throws
                        // on a non-numeric value. The raw id text is kept as well, in
                        // VisibilityID.
                        cd.Visibility = int.Parse(data["xVisibilityID"].ConvertToString()).Visibility();
                        cd.VisibilityID = data["xVisibilityID"].ConvertToString();
                    }

                    if (data.ContainsKey("xAddress"))
                    {
                        cd.Address = data["xAddress"].ConvertToString();
                    }

                    if (data.ContainsKey("xAddressTypeID"))
                    {
                        cd.AddressType = data["xAddressTypeID"].ConvertToInt().AddressType();
                    }

                    if (data.ContainsKey("xNotifyAddress"))
                    {
                        cd.NotifyAddress = data["xNotifyAddress"].FormatNotiAddr();
                    }

                    return cd;
                });

                // ToList runs the deferred mapping once. The JSON in RowData is made from that
                // list, so both always describe the same rows.
                mobjModel.ContactList = query.ToList();
                mobjModel.RowData = mobjModel.ContactList.ToJsonString();
                mobjModel.ColumnData = UserAddressBookHelper.SetGridColumn(request.XmlDefaultFilePath, request.FolderName);
                mobjModel.Count = totalRows;

                return await Task.FromResult(mobjModel);
            }

            /// <summary>
            /// Maps a lower-case grid column name to the data column it sorts on: "displayname"
            /// gives "xDisplayName" and "visibility" gives "xVisibilityName". Null, empty or any
            /// unlisted name gives an empty string. Matching is case-sensitive, so "DisplayName"
            /// also gives "".
            /// </summary>
            private string FormatSort(string request)
            {
                if(string.IsNullOrEmpty(request))
                {
                    return string.Empty;
                }

                var value = string.Empty;

                switch (request)
                {
                    case "companyname":
                        value = "xCompanyName";
                        break;
                    case "contacttype":
                        value = "xContactType";
                        break;
                    case "displayname":
                        value = "xDisplayName";
                        break;
                    case "firstname":
                        value = "xFirstName";
                        break;
                    case "lastname":
                        value = "xLastName";
                        break;
                    case "preferaddress":
                        value = "xPreferAddress";
                        break;
                    case "visibility":
                        value = "xVisibilityName";
                        break;
                    case "address":
                        value = "xAddress";
                        break;
                    case "notifyaddress":
                        value = "xNotifyAddress";
                        break;
                }

                return value;
            }
        }

        public sealed class MoveCommandHandler : IRequestHandler<Move>
        {
            private readonly IUserManager _userManager;

            public MoveCommandHandler(IUserManager userManager)
            {
                _userManager = userManager;
            }

            /// <summary>
            /// Passes the ids and the target book straight to the user manager, with no checks
            /// here.
            /// </summary>
            public async Task Handle(Move model, CancellationToken cancellationToken)
            {
                _userManager.MoveContactList(model.ContactList, model.AddressBookId);
            }
        }

        public sealed class DeleteCommandHandler : IRequestHandler<Delete>
        {
            private readonly IUserManager _userManager;

            public DeleteCommandHandler(IUserManager userManager)
            {
                _userManager = userManager;
            }

            /// <summary>
            /// Passes the id list straight to the user manager, with no checks here.
            /// </summary>
            public async Task Handle(Delete model, CancellationToken cancellationToken)
            {
                _userManager.DeleteContactList(model.ContactList);
            }
        }

        public sealed class SaveCommandHandler : IRequestHandler<Detail, Get>
        {
            private readonly IUserManager _userManager;
            private readonly IObjRetrieval _objRetrieval;

            public SaveCommandHandler(IUserManager userManager, IObjRetrieval objRetrieval)
            {
                _userManager = userManager;
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Saves a contact built from the Detail form and returns the stored contact id. Every
            /// nullable text field is first turned into "", because the Trim calls here and in
            /// ParseAddress would throw on null. The contact is always saved as a direct, non-self
            /// contact with no sync object id.
            /// </summary>
            public async Task<Get> Handle(Detail model, CancellationToken cancellationToken)
            {
                model.CompanyName = model.CompanyName ?? "";
                model.Description = model.Description ?? "";
                model.FirstName = model.FirstName ?? "";
                model.MiddleName = model.MiddleName ?? "";
                model.LastName = model.LastName ?? "";
                model.CsidCallerId = model.CsidCallerId ?? "";
                model.Email = model.Email ?? "";
                model.FaxNumber = model.FaxNumber ?? "";
                model.FileFolderName = model.FileFolderName ?? "";
                model.FileLogin = model.FileLogin ?? "";
                // An empty password is stored as "". A password flagged as encrypted (as sent by
                // GetHandler) is decrypted first, so the value passed on to address parsing is
                // always the plain one. The FTP and HTTP passwords below follow the same rule.
                model.FilePassword = string.IsNullOrEmpty(model.FilePassword) ? "" :
                    model.FilePasswordIsEncrypted ? AddrParser.Decrypt(model.FilePassword) : model.FilePassword;
                model.FileServerName = model.FileServerName ?? "";
                model.FtpAddress = model.FtpAddress ?? "";
                model.FtpLogin = model.FtpLogin ?? "";
                model.FtpPassword = string.IsNullOrEmpty(model.FtpPassword) ? "" :
                    model.FtpPasswordIsEncrypted ? AddrParser.Decrypt(model.FtpPassword) : model.FtpPassword;
                model.HttpAddress = model.HttpAddress ?? "";
                model.HttpPassword = string.IsNullOrEmpty(model.HttpPassword) ? "" :
                    model.HttpPasswordIsEncrypted ? AddrParser.Decrypt(model.HttpPassword) : model.HttpPassword;
                model.HttpLogin = model.HttpLogin ?? "";
                model.MobileNumber = model.MobileNumber ?? "";
                model.NetworkPrinter = model.NetworkPrinter ?? "";
                model.PhoneNumber = model.PhoneNumber ?? "";
                model.RawFax = model.RawFax ?? "";

                FENNOLIN.Entity.Dir.Contact instance = new FENNOLIN.Entity.Dir.Contact
                {
                    ContactID = model.ContactId,
                    AddrBookID = model.AddressBookId,
                    DisplayName = model.DisplayName.Trim(),
                    FirstName = model.FirstName.Trim(),
                    MiddleName = model.MiddleName.Trim(),
                    LastName = model.LastName.Trim(),
                    CompName = model.CompanyName.Trim(),
                    VisibilityID = model.Visibility,
                    PreferAddressTypeID = model.PreferAddress,
                    IsRRFOn = model.IsRffOn,
                    IsRRSOn = model.IsRssOn,
                    Desc = model.Description.Trim(),
                    IsSelfContact = false,
                    AddressList = new List<ContactAddress>(),
                    ContactTypeID = (int)ContactEntityType.Direct,
                    SyncObjectID = string.Empty
                };

                // The address list is built against instance.ContactID. For a new contact this is
                // the form's ContactId, typically 0, and in that case no stored addresses are
                // loaded.
                var addressList = GetAddressList(model.Action, instance.ContactID, model);
                long result = _userManager.SaveContact(instance, addressList);

                return new Get
                {
                    ContactId = result
                };
            }

            /// <summary>
            /// Builds the full address list for the save, one address type at a time. When val and
            /// contactID are both positive, it starts from the contact's stored addresses, so
            /// existing entries are updated in place or marked removed. New entries are added only
            /// for types that have a value in the form.
            /// </summary>
            private List<ContactAddress> GetAddressList(int val, long contactID, Detail model)
            {
                List<ContactAddress> mobjAddresses = new List<ContactAddress>();

                if (val > 0 && contactID > 0)
                {
                    mobjAddresses = _objRetrieval.GetContact(contactID).AddressList;
                }

                // An address found in the stored list is updated and then added again, so the list
                // holds it twice. Distinct at the end removes such repeats, since an object
                // compares equal to itself. Each block below repeats this lookup, parse, clean and
                // add sequence for one type.
                var temp1 = LookupAddrList(mobjAddresses, (int)AddressType.Email);
                temp1 = ParseAddress((int)AddressType.Email, temp1, contactID, model);
                if (temp1 != null)
                {
                    temp1 = CleanContactAddress(temp1);
                    mobjAddresses.Add(temp1);
                }

                var temp2 = LookupAddrList(mobjAddresses, (int)AddressType.Fax);
                temp2 = ParseAddress((int)AddressType.Fax, temp2, contactID, model);
                if (temp2 != null)
                {
                    temp2 = CleanContactAddress(temp2);
                    mobjAddresses.Add(temp2);
                }

                var temp3 = LookupAddrList(mobjAddresses, (int)AddressType.Http);
                temp3 = ParseAddress((int)AddressType.Http, temp3, contactID, model);
                if (temp3 != null)
                {
                    temp3 = CleanContactAddress(temp3);
                    mobjAddresses.Add(temp3);
                }

                var temp4 = LookupAddrList(mobjAddresses, (int)AddressType.Ftp);
                temp4 = ParseAddress((int)AddressType.Ftp, temp4, contactID, model);
                if (temp4 != null)
                {
                    temp4 = CleanContactAddress(temp4);
                    mobjAddresses.Add(temp4);
                }

                var temp5 = LookupAddrList(mobjAddresses, (int)AddressType.File);
                temp5 = ParseAddress((int)AddressType.File, temp5, contactID, model);
                if (temp5 != null)
                {
                    temp5 = CleanContactAddress(temp5);
                    mobjAddresses.Add(temp5);
                }

                var temp6 = LookupAddrList(mobjAddresses, (int)AddressType.Printer);
                temp6 = ParseAddress((int)AddressType.Printer, temp6, contactID, model);
                if (temp6 != null)
                {
                    temp6 = CleanContactAddress(temp6);
                    mobjAddresses.Add(temp6);
                }

                var temp7 = LookupAddrList(mobjAddresses, (int)AddressType.Mobile);
                temp7 = ParseAddress((int)AddressType.Mobile, temp7, contactID, model);
                if (temp7 != null)
                {
                    temp7 = CleanContactAddress(temp7);
                    mobjAddresses.Add(temp7);
                }

                var temp9 = LookupAddrList(mobjAddresses, (int)AddressType.RawFax);
                temp9 = ParseAddress((int)AddressType.RawFax, temp9, contactID, model);
                if (temp9 != null)
                {
                    temp9 = CleanContactAddress(temp9);
                    mobjAddresses.Add(temp9);
                }

                var temp10 = LookupAddrList(mobjAddresses, (int)AddressType.Phone);
                temp10 = ParseAddress((int)AddressType.Phone, temp10, contactID, model);
                if (temp10 != null)
                {
                    temp10 = CleanContactAddress(temp10);
                    mobjAddresses.Add(temp10);
                }

                var temp12 = LookupAddrList(mobjAddresses, (int)AddressType.CSID);
                temp12 = ParseAddress((int)AddressType.CSID, temp12, contactID, model);
                if (temp12 != null)
                {
                    temp12 = CleanContactAddress(temp12);
                    mobjAddresses.Add(temp12);
                }

                // The distinct list still includes stored addresses marked IsRemoved, so the user
                // manager receives both the updates and the removals.
                return mobjAddresses.Distinct().ToList();
            }

            /// <summary>
            /// Replaces null text fields with "" and a null IsSync with false, changing the address
            /// in place before it is saved.
            /// </summary>
            private ContactAddress CleanContactAddress(ContactAddress item)
            {
                item.CompanyName = item.CompanyName ?? "";
                item.DisplayName = item.DisplayName ?? "";
                item.IsSync = item.IsSync.GetValueOrDefault();
                item.NotifyAddress = item.NotifyAddress ?? "";

                return item;
            }

            /// <summary>
            /// Returns the first stored address of the given type, or null when there is none. Only
            /// one address per type is ever edited.
            /// </summary>
            private ContactAddress LookupAddrList(List<ContactAddress> list, int addrType)
            {
                return list.Find(ca => ca.AddressTypeID == addrType);
            }

            /// <summary>
            /// Fills one address of the given type from the form, or decides to drop it. A
            /// non-blank form value updates the stored address, or a new one, with display and
            /// canonical text, the primary flag and both NOR and NOS set to true. A blank value
            /// marks a stored address (AddressID &gt; 0) as removed, and an address that was never
            /// stored becomes null, so nothing is added. An unparsable value throws with the
            /// parser's error text.
            /// </summary>
            private ContactAddress ParseAddress(int addrType, ContactAddress address, long contactID, Detail model)
            {
                ContactAddress instance = (address == null) ? new ContactAddress() : address;
                AddrParser addrParser = null;
                bool valid = false;

                switch (addrType)
                {
                    case (int)AddressType.Email: //Email
                        if (!string.IsNullOrWhiteSpace(model.Email.Trim()))
                        {
                            valid = true;
                            addrParser = new EmailParser(model.Email.Trim(), model.DeliveryEmail.ConvertToString().Trim());
                        }
                        break;

                    case (int)AddressType.Fax: //Fax
                        if (!string.IsNullOrWhiteSpace(model.FaxNumber.Trim()))
                        {
                            valid = true;
                            addrParser = new TelcoParser(model.FaxNumber.Trim());
                        }
                        break;

                    case (int)AddressType.Http: //Http
                        if (!string.IsNullOrWhiteSpace(model.HttpAddress.Trim()))
                        {
                            valid = true;
                            addrParser = new UrlParser(model.HttpAddress.Trim(), model.HttpLogin.ConvertToString().Trim(), model.HttpPassword.ConvertToString().Trim(), model.HttpDelivery.ConvertToString().Trim());
                        }
                        break;

                    case (int)AddressType.Ftp: //Ftp
                        if (!string.IsNullOrWhiteSpace(model.FtpAddress.Trim()))
                        {
                            valid = true;
                            addrParser = new UrlParser(model.FtpAddress.Trim(), model.FtpLogin.ConvertToString().Trim(), model.FtpPassword.ConvertToString().Trim(), model.FtpDelivery.ConvertToString().Trim());
                        }
                        break;

                    case (int)AddressType.File: //File
                        if (!string.IsNullOrWhiteSpace(model.FileFolderName.Trim()))
                        {
                            valid = true;
                            addrParser = new FileParser(model.FileServerName.ConvertToString().Trim(), model.FileFolderName.Trim(), model.FileLogin.ConvertToString().Trim(),
                            model.FilePassword.ConvertToString().Trim(), model.FileDelivery.ConvertToString().Trim());
                        }
                        break;

                    case (int)AddressType.Printer: //Printer
                        // Printer is the only case that checks emptiness without trimming, so a
                        // whitespace-only printer name still counts as a value.
                        if (!string.IsNullOrEmpty(model.NetworkPrinter))
                        {
                            valid = true;
                        }
                        break;

                    case (int)AddressType.Mobile: //Sms
                        if (!string.IsNullOrWhiteSpace(model.MobileNumber.Trim()))
                        {
                            valid = true;
                            addrParser = new TelcoParser(model.MobileNumber.Trim());
                        }
                        break;

                    case (int)AddressType.RawFax: //Raw Fax
                        if (!string.IsNullOrWhiteSpace(model.RawFax.Trim()))
                        {
                            valid = true;
                        }
                        break;

                    case (int)AddressType.Phone: //Voice
                        if (!string.IsNullOrWhiteSpace(model.PhoneNumber.Trim()))
                        {
                            valid = true;
                            addrParser = new TelcoParser(model.PhoneNumber.Trim());
                        }
                        break;

                    case (int)AddressType.CSID: //CSID/CallerId
                        if (!string.IsNullOrWhiteSpace(model.CsidCallerId.Trim()))
                        {
                            valid = true;
                        }
                        break;
                }

                if (valid)
                {
                    // Printer, raw fax and CSID have no parser. For those, raw fax and CSID use
                    // the trimmed form value for both display and canonical text. For a printer
                    // stored as "name||rest", the display is "name" and the canonical address is
                    // the whole string.
                    if (addrParser == null)
                    {
                        string[] delimiter = new[] { "||" };
                        // The split runs for all three parser-less types, which needs
                        // NetworkPrinter to be non-null. Handle's normalization to "" guarantees
                        // that.
                        var data = model.NetworkPrinter.Split(delimiter, StringSplitOptions.None);
                        instance.DisplayAddress = (addrType == (int)AddressType.RawFax) ? model.RawFax.Trim() :
                        (addrType == (int)AddressType.Printer) ? data[0].Trim() : model.CsidCallerId.Trim();
                        instance.CanonicalAddress = (addrType == (int)AddressType.RawFax) ? model.RawFax.Trim() :
                        (addrType == (int)AddressType.Printer) ? model.NetworkPrinter.Trim() : model.CsidCallerId.Trim();
                    }
                    else
                    {
                        if (!addrParser.IsValid)
                        {
                            throw new Exception(addrParser.ErrorInfo);
                        }
                        instance.DisplayAddress = addrParser.DisplayAddr;
                        instance.CanonicalAddress = addrParser.CanonicalAddr;
                    }
                    instance.AddressTypeID = addrType;
                    // Compares the numeric text of the preferred type with the type being built.
                    // The address becomes primary only when they are the same number, so a
                    // PreferAddress of 4 marks only the address whose type value is 4.
                    instance.IsPrimary = model.PreferAddress.ToString().Trim().Equals(addrType.ToString().Trim());
                    instance.NOR = true;
                    instance.NOS = true;
                }
                else
                {
                    if (instance.AddressID > 0)
                    {
                        instance.IsRemoved = true;
                    }
                    else
                    {
                        instance = null;
                    }
                }
                return instance;
            }
        }

        public sealed class GetHandler : IRequestHandler<Get, Detail>
        {
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;

            public GetHandler(IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Loads the stored contact and flattens it into the Detail form. Each known address
            /// type is parsed from its canonical text into the matching fields. Types the contact
            /// does not have leave their fields null, and if a type appears twice the later address
            /// overwrites the earlier one.
            /// </summary>
            public async Task<Detail> Handle(Get request, CancellationToken cancellationToken)
            {
                FENNOLIN.Entity.Dir.Contact entity = _objRetrieval.GetContact(request.ContactId);
                var result = new Detail();
                result.ContactId = entity.ContactID;
                result.DisplayName = entity.DisplayName;
                result.FirstName = entity.FirstName;
                result.MiddleName = entity.MiddleName;
                result.LastName = entity.LastName;
                result.CompanyName = entity.CompName;
                result.Description = entity.Desc;
                result.AddressBookId = entity.AddrBookID;
                // PreferAddressTypeID and the two flags below are converted through their text
                // form, so they must render as a valid integer or "True"/"False". Otherwise
                // parsing throws.
                result.PreferAddress = int.Parse(entity.PreferAddressTypeID.ToString());
                result.Visibility = entity.VisibilityID;
                result.IsRffOn = bool.Parse(entity.IsRRFOn.ToString());
                result.IsRssOn = bool.Parse(entity.IsRRSOn.ToString());

                foreach (var item in entity.AddressList)
                {
                    AddrParser parser;

                    switch (item.AddressTypeID)
                    {
                        case (int)AddressType.Email: //Email
                            parser = new EmailParser(item.CanonicalAddress);
                            result.Email = ((EmailParser)parser).Email;
                            // For email, the delivery format is kept in DeliveryEmail next to the
                            // plain address.
                            result.DeliveryEmail = (parser as EmailParser).FileFormat;
                            break;

                        case (int)AddressType.Fax: //Fax
                            parser = new TelcoParser(item.CanonicalAddress);
                            result.FaxNumber = (parser as TelcoParser).DisplayAddr;
                            break;

                        case (int)AddressType.Phone: //Phone
                            parser = new TelcoParser(item.CanonicalAddress);
                            result.PhoneNumber = (parser as TelcoParser).DisplayAddr;
                            break;

                        case (int)AddressType.Mobile: //Mobile
                            parser = new TelcoParser(item.CanonicalAddress);
                            result.MobileNumber = (parser as TelcoParser).DisplayAddr;
                            break;

                        case (int)AddressType.Http: //Http
                            parser = new UrlParser(item.CanonicalAddress);
                            result.HttpAddress = (parser as UrlParser).Address;
                            result.HttpLogin = (parser as UrlParser).AuthUsr;
                            // The password is sent out in its encrypted form. The flag is set only
                            // when the parser found a plain password, which tells the save to
                            // decrypt it again. An address without a password leaves the flag
                            // false.
                            result.HttpPassword = (parser as UrlParser).AuthPwdEncrypted;
                            result.HttpPasswordIsEncrypted = !string.IsNullOrEmpty((parser as UrlParser).AuthPwd);
                            result.HttpDelivery = (parser as UrlParser).FileFormat;
                            break;

                        case (int)AddressType.Ftp: //Ftp
                            parser = new UrlParser(item.CanonicalAddress);
                            result.FtpAddress = (parser as UrlParser).Address;
                            result.FtpLogin = (parser as UrlParser).AuthUsr;
                            result.FtpPassword = (parser as UrlParser).AuthPwdEncrypted;
                            result.FtpPasswordIsEncrypted = !string.IsNullOrEmpty((parser as UrlParser).AuthPwd);
                            result.FtpDelivery = (parser as UrlParser).FileFormat;
                            break;

                        case (int)AddressType.File: //File
                            parser = new FileParser(item.CanonicalAddress);
                            result.FileServerName = (parser as FileParser).Server;
                            result.FileFolderName = (parser as FileParser).Path;
                            result.FileLogin = (parser as FileParser).LoginName;
                            result.FilePassword = (parser as FileParser).PwdEncrypted;
                            // Same round-trip rule as HTTP: the encrypted file password is sent,
                            // flagged, and later decrypted by the save.
                            result.FilePasswordIsEncrypted = !string.IsNullOrEmpty((parser as FileParser).Password);
                            result.FileDelivery = (parser as FileParser).FileFormat;
                            break;

                        case (int)AddressType.Printer: //Printer
                            result.NetworkPrinter = item.CanonicalAddress.ToString().Trim();
                            break;

                        case (int)AddressType.RawFax: //Raw fax
                            result.RawFax = item.CanonicalAddress.ToString().Trim();
                            break;

                        case (int)AddressType.CSID: //CSID/Caller ID
                            result.CsidCallerId = item.CanonicalAddress.ToString().Trim();
                            break;
                    }
                }

                return result;
            }
        }

        public sealed class NewContactHandler : IRequestHandler<NewContactRequest, NewContactResponse>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private NewContactResponse model = new NewContactResponse();

            public NewContactHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Collects every option list for the contact editor and, when an address-book XML path
            /// is given, the domain settings for that book. It then adds the role-based toolbar
            /// buttons. The result is written into the handler's model field, which is created once
            /// with the handler instance.
            /// </summary>
            public async Task<NewContactResponse> Handle(NewContactRequest request, CancellationToken cancellationToken)
            {
                string[] dictCollection = null;
                long UserID = 0;

                // The user id comes from the FxUserID claim. When the claim does not parse, it
                // stays 0 and all the lookups below run for user 0.
                long.TryParse(_authUserContext["FxUserID"], out UserID);
                dictCollection = _objRetrieval.GetAddressBookList();

                string userPreferPrintSaveFormat = _objRetrieval.GetConfigValue(UserID, "USER.PREFER.PRINT.SAVE.FORMAT");
                string userPreferFileFormat = _objRetrieval.GetConfigValue(UserID, "USER.PREFER.FILE.FORMAT");

                var dataTypeList = new List<RetrieveTypes>();
                dataTypeList.Add(RetrieveTypes.UserVisibility);
                dataTypeList.Add(RetrieveTypes.ContactPreferAddrType);
                dataTypeList.Add(RetrieveTypes.Printer);

                // The returned collection is read by position below, so indexes 0, 1 and 2 depend
                // on the order of dataTypeList: visibility, preferred address type, then printer.
                var dictUserDataCollection = DataRetrieval.GetUserDataSources(UserID, dataTypeList);

                var tempCollection = DataRetrieval.GetGeneralDataSources(UserID, RetrieveTypes.AddrType);

                var dictCollection2 = tempCollection.AddrTypeList();
                var newXmlItem = dictUserDataCollection[0].VisibilityList().ConvertDataSourcesToXml();
                var newXmlItem2 = dictUserDataCollection[1].AddrTypeList().ConvertDataSourcesToXml((Item)null, "AddressType");
                var newXmlItem3 = dictUserDataCollection[2].ConvertDataSourcesToXml();
                XmlItems newXmlItem4 = null;

                if (dictCollection != null)
                {
                    newXmlItem4 = dictCollection.ConvertDataSourcesToXml();
                }

                var newXmlItem5 = dictCollection2.ConvertDataSourcesToXml((Item)null, "AddressType");
                // The role id is worked out from the standard role claim together with the user
                // id. It drives both the domain edit permission and the toolbar buttons.
                var roleId = ConversionUtils.GetRoleID(_authUserContext["http://schemas.microsoft.com/ws/2008/06/identity/claims/role"], UserID).ConvertToInt();

                var dropDownList = new NewContactDropDownList
                {
                    ContactVisibilityList = newXmlItem.BuildConfigType(),
                    ContactPreferAddrTypeList = newXmlItem2.BuildConfigType(),
                    NetworkPrinterList = newXmlItem3.BuildConfigType(),
                    ContactAddrBookList = newXmlItem4 is null ? new ConfigType<string, IEnumerable<SelectListItem>>
                    {
                        Source = Enumerable.Empty<SelectListItem>()
                    } : newXmlItem4.BuildConfigType(),
                    ContactGroupPreferAddrTypeList = newXmlItem5.BuildConfigType(),
                    UserPreferPrintSaveFormat = userPreferPrintSaveFormat.EnumFileFormat(),
                    UserPreferFileFormat = userPreferFileFormat.EnumFileFormat()
                };

                model.NewContactDropDownList = dropDownList;

                // The domain part runs only for a non-empty AddrBookXMLPath. It loads the domain
                // address book whose id is request.Id and sets DomainId, DomainForm and IsExternal
                // from it.
                if (!string.IsNullOrEmpty(request.AddrBookXMLPath))
                {
                    var domain = _objRetrieval.GetDomainAddrBook(request.Id);
                    long domainId = domain.DomainID.ConvertToLong();
                    model.DomainId = domainId;
                    var visibilityCollection = DataRetrieval.GetUserDataSources(UserID, RetrieveTypes.UserVisibility).VisibilityList();
                    var newXmlItem6 = visibilityCollection.ConvertDataSourcesToXml((Item)null, "");
                    var contactAddrBookCollection = XMLString.Load<XmlItems>(Localize.ExtAuthXml());
                    var contactConnTypeCollection = DataRetrieval.GetGeneralDataSources(UserID, RetrieveTypes.ExternalConnType).ExtConnTypeList();
                    var newXmlItem8 = contactConnTypeCollection.ConvertDataSourcesToXml((Item)null, "");
                    var moveCollection = DataRetrieval.GetDomainDataSources(UserID, RetrieveTypes.AddrBook, domainId);
                    var newXmlItem9 = moveCollection.ConvertDataSourcesToXml((Item)null, "");
                    var dictCollection3 = DataRetrieval.GetDomainDataSources(UserID, RetrieveTypes.AddrBook, domainId);

                    // When the domain returns books, the address-book drop-down is replaced by
                    // that domain's books, overwriting the user-wide list set above.
                    if (dictCollection3 != null)
                    {
                        newXmlItem4 = dictCollection3.ConvertDataSourcesToXml((Item)null, "");
                        dropDownList.ContactAddrBookList = newXmlItem4.BuildConfigType();
                    }

                    model.DomainForm = new DomainForm
                    {
                        VisibilityList = newXmlItem6.BuildConfigType(),
                        AddrBookTypeList = contactAddrBookCollection.BuildConfigType(),
                        ConnTypeList = newXmlItem8.BuildConfigType(),
                        MoveArray = newXmlItem9.BuildStringArrayType()
                    };
                    model.IsExternal = domain.IsAddrBookExt.GetValueOrDefault();

                    // Editing the domain is allowed only when the USER.ADDRBOOK.EDIT setting is
                    // exactly "1" and the user's role id is at most the minimum role id that the
                    // address-book edit setting requires.
                    if (_authUserContext["USER.ADDRBOOK.EDIT"].Equals("1") && roleId <= _objRetrieval.GetABEditMinReqUserRole())
                    {
                        model.IsAllowEditDomain = true;
                    }
                }

                // The buttons come from the role's flag set and the XML at ActionButtonsXMLPath. A
                // flag with no matching button Name in that XML makes this call throw.
                var accessValue = Contact.ProcessDllAccess(roleId);
                var configXML = new ConfigXML
                {
                    SectionMap = Contact.GenerateActionButtonModel(accessValue, request.ActionButtonsXMLPath)
                };

                model.ConfigXML = configXML;

                return model;
            }
        }

        public sealed class NewImportHandler : IRequestHandler<NewImportRequest, NewImportResponse>
        {
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private NewImportResponse model = new NewImportResponse();

            public NewImportHandler(IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Reads the user's preferred file format from configuration, keyed by the FxUserID
            /// claim (0 when it does not parse), and converts it to the enum. The result replaces
            /// the PDF default set on the response.
            /// </summary>
            public async Task<NewImportResponse> Handle(NewImportRequest request, CancellationToken cancellationToken)
            {
                long userId = 0;
                long.TryParse(_authUserContext["FxUserID"], out userId);
                string userPreferFileFormat = _objRetrieval.GetConfigValue(userId, "USER.PREFER.FILE.FORMAT");

                model.UserPreferFileFormat = userPreferFileFormat.EnumFileFormat();

                return model;
            }
        }

        public sealed class ActionCommandHandler : IRequestHandler<ActionRecords>
        {
            private readonly IUserManager _userManager;

            public ActionCommandHandler(IUserManager userManager)
            {
                _userManager = userManager;
            }

            /// <summary>
            /// An empty id list is skipped without calling the user manager. Otherwise every listed
            /// contact gets the visibility change coded by Action.
            /// </summary>
            public async Task Handle(ActionRecords model, CancellationToken cancellationToken)
            {
                if (model.ContactIds.Any())
                {
                    _userManager.UpdateContactsVisibility(model.ContactIds, model.Action);
                }
            }
        }
    }
}
