/*
 * Defines the MediatR requests, FluentValidation validators and handlers behind an address-book
 * contact group screen. A single contact row (Detail) is validated by its address type, then
 * CommandHandler saves it through IUserManager and reads the stored address back as a GridDetail
 * grid row. The client sends the collected rows inside GroupDetail; SaveHandler writes the group
 * and its member addresses and returns a Query carrying the saved key. GetGroupHandler turns a
 * Query back into the group's header fields. GetGridHandler turns a GridQuery into the member rows
 * and their count, in the same GridDetail shape that SaveHandler reads.
 */
using WelsaRix.Web.Localization.Global;
using FluentValidation;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace FENNOLIN.SL.User.AddressBook
{
    public sealed class GroupContact
    {
        public GroupContact()
        {
        }

        /// <summary>
        /// Request for one contact row. Its fields come from AddrGenericQuery, and its response is
        /// the GridDetail row that is shown in the group grid.
        /// </summary>
        public class Detail : AddrGenericQuery, IRequest<GridDetail>
        {
        }

        /// <summary>
        /// The failure names passed to AddFailure, such as "recipient_faxNumber", are screen field
        /// ids rather than property names, so each error is reported against the matching form
        /// field.
        /// </summary>
        public class DetailValidator : AbstractValidator<Detail>
        {
            public DetailValidator(BP.Identity.IIdentityCollaborator collaborator)
            {
                // The name failure is renamed to "recipient_name" so that it lines up with the
                // other recipient field errors.
                RuleFor(x => x.DisplayName).NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField").OverridePropertyName("recipient_name");

                // The rule is attached to NotifyEmail, but it reads the whole Detail from the
                // parent context because the check depends on AddressTypeID.
                RuleFor(m => m.NotifyEmail).Custom((list, context) =>
                {
                    Detail instance = (Detail)context.ParentContext.InstanceToValidate;
                    // An empty notify email is accepted. Fax contacts skip this check entirely,
                    // whatever the field holds; every other type must hold text that EmailParser
                    // accepts once trimmed.
                    if (!string.IsNullOrEmpty(list) && instance.AddressTypeID.GetEnumByValue<AddressType>() != AddressType.Fax)
                    {
                        var emailParser = new EmailParser(list.Trim());
                        if (!emailParser.IsValid)
                        {
                            context.AddFailure("recipient_email", emailParser.ErrorInfo);
                        }
                    }
                });

                // NotEmpty fails an AddressTypeID of 0. The custom part then checks only the field
                // that belongs to the chosen type, so fields for the other types are never
                // inspected.
                RuleFor(m => m.AddressTypeID).NotEmpty().Custom((list, context) =>
                {
                    Detail instance = (Detail)context.ParentContext.InstanceToValidate;
                    // For every branch, a missing or whitespace-only value adds RequiredField, and
                    // only a present value reaches its parser, so a single field never gets both
                    // failures.
                    switch (instance.AddressTypeID)
                    {
                        case (int)AddressType.Email:
                            if (string.IsNullOrWhiteSpace(instance.Email))
                                context.AddFailure("recipient_emailAddress", ErrorMessage.RequiredField);
                            else
                            {
                                var emailParser = new EmailParser(instance.Email.Trim());
                                if (!emailParser.IsValid)
                                    context.AddFailure("recipient_emailAddress", emailParser.ErrorInfo);
                            }
                            break;
                        // Fax, Mobile and Phone all go through TelcoParser; they differ only in
                        // the field they read and the error name they report.
                        case (int)AddressType.Fax:
                            if (string.IsNullOrWhiteSpace(instance.FaxNumber))
                                context.AddFailure("recipient_faxNumber", ErrorMessage.RequiredField);
                            else
                            {
                                var faxParser = new TelcoParser(instance.FaxNumber.Trim());
                                if (!faxParser.IsValid)
                                    context.AddFailure("recipient_faxNumber", faxParser.ErrorInfo);
                            }
                            break;
                        case (int)AddressType.Mobile:
                            if (string.IsNullOrWhiteSpace(instance.MobileNumber))
                                context.AddFailure("recipient_mobilenumber", ErrorMessage.RequiredField);
                            else
                            {
                                var mobileParser = new TelcoParser(instance.MobileNumber.Trim());
                                if (!mobileParser.IsValid)
                                    context.AddFailure("recipient_mobilenumber", mobileParser.ErrorInfo);
                            }
                            break;
                        case (int)AddressType.Phone:
                            if (string.IsNullOrWhiteSpace(instance.PhoneNumber))
                                context.AddFailure("recipient_phonenumber", ErrorMessage.RequiredField);
                            else
                            {
                                var telexParser = new TelcoParser(instance.PhoneNumber.Trim());
                                if (!telexParser.IsValid)
                                    context.AddFailure("recipient_phonenumber", telexParser.ErrorInfo);
                            }
                            break;
                        // Http and Ftp both need Url and are checked by UrlParser together with
                        // the trimmed username, password and format, and both report to
                        // "recipient_UrlAddress".
                        case (int)AddressType.Http:
                            if (string.IsNullOrWhiteSpace(instance.Url))
                                context.AddFailure("recipient_UrlAddress", ErrorMessage.RequiredField);
                            else
                            {
                                var httpParser = new UrlParser(instance.Url.Trim(), instance.Username.ConvertToString().Trim(), instance.Password.ConvertToString().Trim(), instance.Format.ConvertToString().Trim());
                                if (!httpParser.IsValid)
                                    context.AddFailure("recipient_UrlAddress", httpParser.ErrorInfo);
                            }
                            break;
                        case (int)AddressType.Ftp:
                            if (string.IsNullOrWhiteSpace(instance.Url))
                                context.AddFailure("recipient_UrlAddress", ErrorMessage.RequiredField);
                            else
                            {
                                var httpsParser = new UrlParser(instance.Url.Trim(), instance.Username.ConvertToString().Trim(), instance.Password.ConvertToString().Trim(), instance.Format.ConvertToString().Trim());
                                if (!httpsParser.IsValid)
                                    context.AddFailure("recipient_UrlAddress", httpsParser.ErrorInfo);
                            }
                            break;
                        // For File, only Path is required, but FileParser also receives the
                        // server, credentials and format, so any of those can make the entry
                        // invalid.
                        case (int)AddressType.File:
                            if (string.IsNullOrWhiteSpace(instance.Path))
                                context.AddFailure("recipient_path", ErrorMessage.RequiredField);
                            else
                            {
                                var printParser = new FileParser(instance.Server.ConvertToString().Trim(), instance.Path.Trim(), instance.Username.ConvertToString().Trim(), instance.Password.ConvertToString().Trim(), instance.Format.ConvertToString().Trim());
                                if (!printParser.IsValid)
                                    context.AddFailure("recipient_path", printParser.ErrorInfo);
                            }
                            break;
                        // Printer and RawFax only check that their field is present; no parser
                        // runs.
                        case (int)AddressType.Printer:
                            if (string.IsNullOrWhiteSpace(instance.Printer))
                                context.AddFailure("recipient_printer", ErrorMessage.RequiredField);
                            break;
                        case (int)AddressType.RawFax:
                            if (string.IsNullOrWhiteSpace(instance.Address))
                                context.AddFailure("recipient_address", ErrorMessage.RequiredField);
                            break;
                        // Any other type id falls back to requiring the generic Address field.
                        default:
                            if (string.IsNullOrWhiteSpace(instance.Address))
                                context.AddFailure("recipient_address", ErrorMessage.RequiredField);
                            break;
                    }
                });
            }
        }

        public class GridDetail : AddrGenericModel
        {
            public GridDetail()
            {
            }
        }
        /// <summary>
        /// Group save request. Action picks between creating a group and updating one in
        /// CreateOrGetContact, and ListDetail carries the member rows to store.
        /// </summary>
        public class GroupDetail : IRequest<Query>
        {
            public int Id { get; set; }

            /// <summary>
            /// Only 0, 1 and 2 are acted on: 0 creates a group, while 1 and 2 update the group
            /// named by Id, or create one when Id is 0.
            /// </summary>
            public int Action { get; set; }

            public string GroupName { get; set; }

            public string Description { get; set; }

            public int AddressBookId { get; set; }

            public int Visibility { get; set; }
            public List<GridDetail> ListDetail { get; set; }
        }
        public class GroupDetailValidator : AbstractValidator<GroupDetail>
        {
            public GroupDetailValidator()
            {
                RuleFor(x => x.GroupName).NotEmpty().WithLocalizedMessage(typeof(WelsaRix.Web.Localization.Global.ErrorMessage), "RequiredField");
                // The group must have at least one member row; a null list fails here as well. The
                // error is bound to the grid's total field instead of to ListDetail.
                RuleFor(x => x.ListDetail).Must(list => list != null && list.Count > 0).WithLocalizedMessage(typeof(WelsaRix.Web.Localization.Global.ErrorMessage), "RequiredField").OverridePropertyName("TotalGrid-gridContactGroupDetails");
            }
        }

        /// <summary>
        /// Grid response: GridDetail holds the member rows and Count holds how many rows the lookup
        /// returned.
        /// </summary>
        public class Model : IRequest
        {
            public int Size { get; set; }
            public List<GridDetail> GridDetail { get; set; }
            public string RowData { get; set; }
            public string ColumnData { get; set; }
            public string FolderName { get; set; }
            public int Count { get; set; }
        }

        public class GroupContactList : Pagination
        {
            public string Id { get; set; }
            public string SearchText { get; set; }
        }

        /// <summary>
        /// Serves both as SaveHandler's response, carrying the saved group's key, and as
        /// GetGroupHandler's request.
        /// </summary>
        public class Query : IRequest<GroupDetail>
        {
            public int Id { get; set; }
            public string XmlDefaultFilePath { get; set; }
        }

        /// <summary>
        /// Grid request. Id is the group contact id as text, and Take from Pagination controls
        /// whether any rows are loaded at all.
        /// </summary>
        public class GridQuery : Pagination, IRequest<Model>
        {
            public string Id { get; set; }
            public string SearchText { get; set; }
            public string FolderName { get; set; }
            public string XmlDefaultFilePath { get; set; }
        }



        /// <summary>
        /// Handles one contact row added to the group grid, turning a Detail into a persisted
        /// address and the row that represents it.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<Detail, GridDetail>
        {
            private readonly IUserManager _userManager;
            private readonly IObjRetrieval _objRetrieval;

            public CommandHandler(IUserManager userManager, IObjRetrieval objRetrieval)
            {
                _userManager = userManager;
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// The flow is: build the address list from the request, save the contact with that
            /// list, then reload the saved address so that the returned row reflects what was
            /// stored.
            /// </summary>
            public async Task<GridDetail> Handle(Detail model, CancellationToken cancellationToken)
            {
                bool isUrl = false;
                // Both isUrl and status are passed by ref, so GetContactAddrList is free to change
                // them.
                short status = Convert.ToInt16(model.AddressTypeID);
                List<ContactAddress> genericAddress = ConversionUtils.GetContactAddrList(ref isUrl, ref status, model);
                // ConvertToString is applied to the name and company before they are stored on the
                // contact.
                Entity.Dir.Contact contact = new Entity.Dir.Contact
                {
                    DisplayName = model.DisplayName.ConvertToString(),
                    CompName = model.CompanyName.ConvertToString(),
                    PreferAddressTypeID = model.AddressTypeID,
                    IsContactGrpViewOnly = model.IsContactGroupViewOnly,
                    AddrBookID = model.AddressBookID,
                    IsRRFOn = model.IsRRFOn,
                    IsRRSOn = model.IsRRSOn
                };

                ContactAddress modelOut = _userManager.SaveGenericContact(contact, genericAddress);
                ConversionUtils.GetCanonicalAddr(model.AddressTypeID, model);
                // The ID returned by the save is used to re-read the address; type, display
                // address and notify address in the result come from this stored copy.
                var cont = _objRetrieval.GetAddress(modelOut.AddressID);

                // Name, company and receipt flags come from the local contact object, Sequence is
                // echoed from the request, and the IDs are sent back as strings to match
                // GridDetail.
                return new GridDetail
                {
                    ContactID = cont.ContactID.ConvertToString(),
                    AddressID = cont.AddressID.ConvertToString(),
                    DisplayName = contact.DisplayName.ConvertToString(),
                    CompanyName = contact.CompName.ConvertToString(),
                    AddressTypeID = cont.AddressTypeID,
                    AddressTypeLabel = cont.AddressTypeID.ConvertToInt().AddressType(),
                    Sequence = model.Sequence,
                    DisplayAddress = cont.DisplayAddress.FormatDisplayAddr(),
                    NotifyAddr = cont.NotifyAddress.FormatNotiAddr(),
                    IsRRFOn = contact.IsRRFOn.ToBoolean(),
                    IsRRSOn = contact.IsRRSOn.ToBoolean()
                };
            }
        }

        /// <summary>
        /// Saves a group together with its member addresses and answers with the group's key
        /// wrapped in a Query.
        /// </summary>
        public sealed class SaveHandler : IRequestHandler<GroupDetail, Query>
        {
            private readonly IUserManager _userManager;
            private readonly IObjRetrieval _objRetrieval;

            public SaveHandler(IUserManager userManager, IObjRetrieval objRetrieval)
            {
                _userManager = userManager;
                _objRetrieval = objRetrieval;
            }

            public async Task<Query> Handle(GroupDetail model, CancellationToken cancellationToken)
            {
                // Repeats the name check inside the handler. A null or empty GroupName throws
                // before anything is saved.
                if (string.IsNullOrEmpty(model.GroupName)) { throw new ArgumentNullException("GroupName", ErrorMessage.RequiredGroupName); }

                model.GroupName = model.GroupName ?? "";
                // The description must be made non-null before CreateOrGetContact runs, because
                // both of its paths call Trim on it and would throw on null.
                model.Description = model.Description ?? "";
                // A null member list becomes empty, so ConvertToCntAddr then sends no addresses
                // instead of throwing.
                model.ListDetail = model.ListDetail ?? new List<GridDetail>();

                Entity.Dir.Contact oModel = new Entity.Dir.Contact();
                oModel = CreateOrGetContact(model);

                long PrimoryKey = _userManager.SaveContactGrp(oModel, ConvertToCntAddr(model));

                // The long key is narrowed with int.Parse. A key above int.MaxValue, for example
                // 3000000000, throws OverflowException instead of returning.
                return new Query()
                {
                    Id = int.Parse(PrimoryKey.ToString())
                };
            }

            /// <summary>
            /// Maps each grid row to a ContactAddress link that holds only the IDs and the two
            /// receipt flags, NOR and NOS.
            /// </summary>
            private List<ContactAddress> ConvertToCntAddr(GroupDetail model)
            {
                List<ContactAddress> oCntAddr = new List<ContactAddress>();
                foreach (var item in model.ListDetail)
                {
                    long intAddressId = 0;
                    // TryParse leaves 0 when the text is null or not numeric, so a row with
                    // AddressID "abc" becomes address 0 instead of failing.
                    long.TryParse(item.AddressID, out intAddressId);
                    long intContactID = 0;
                    long.TryParse(item.ContactID, out intContactID);

                    oCntAddr.Add(new ContactAddress()
                    {
                        AddressID = intAddressId,
                        ContactID = intContactID,
                        NOR = item.IsRRFOn,
                        NOS = item.IsRRSOn

                    });
                }
                return oCntAddr;
            }
            /// <summary>
            /// Picks the contact to save: a new one, or the stored group with its editable fields
            /// overwritten.
            /// </summary>
            private Entity.Dir.Contact CreateOrGetContact(GroupDetail model)
            {
                Entity.Dir.Contact oModel = new Entity.Dir.Contact();
                // Any Action other than 0, 1 or 2 falls through and returns the blank Contact
                // created above.
                if (model.Action == 0)
                { oModel = CreateContact(model); }
                else if (model.Action == 1 || model.Action == 2)
                {
                    // Updating needs an existing id. With Id 0, actions 1 and 2 behave like a
                    // create.
                    if (model.Id != 0)
                    {
                        // The stored contact is loaded first, so fields that this form does not
                        // edit keep their saved values.
                        oModel = _objRetrieval.GetContact(Convert.ToInt64(model.Id));
                        oModel.ContactID = Convert.ToInt64(model.Id);
                        oModel.DisplayName = model.GroupName;
                        oModel.AddrBookID = Convert.ToInt32(model.AddressBookId);
                        oModel.VisibilityID = Convert.ToInt32(model.Visibility);
                        oModel.Desc = model.Description.Trim();
                    }
                    else
                    { oModel = CreateContact(model); }
                }

                return oModel;

            }
            /// <summary>
            /// A new group contact with no ContactID set. The name and description are trimmed, and
            /// the description is already non-null from Handle.
            /// </summary>
            private Entity.Dir.Contact CreateContact(GroupDetail model)
            {
                return new Entity.Dir.Contact
                {
                    AddrBookID = Convert.ToInt32(model.AddressBookId),
                    DisplayName = model.GroupName.Trim(),
                    VisibilityID = Convert.ToInt32(model.Visibility),
                    Desc = model.Description.Trim()
                };
            }
        }
        /// <summary>
        /// Loads a group's header fields for editing.
        /// </summary>
        public sealed class GetGroupHandler : IRequestHandler<Query, GroupDetail>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IGridRetrieval _gridRetrieval;

            public GetGroupHandler(IObjRetrieval objRetrieval, IGridRetrieval gridRetrieval)
            {
                _objRetrieval = objRetrieval;
                _gridRetrieval = gridRetrieval;
            }

            public async Task<GroupDetail> Handle(Query model, CancellationToken cancellationToken)
            {
                // An id of 0 is rejected up front.
                if (model.Id == 0) { throw new ArgumentNullException("Id", ErrorMessage.RequiredId); }
                var oModel = _objRetrieval.GetContact(model.Id);

                IEnumerable<object> dtGroup = _gridRetrieval.GetGroupContactDt(model.Id);
                // Only the header fields are filled; ListDetail stays null in this response. The
                // long ContactID is narrowed with int.Parse, so it must fit in an int.
                return new GroupDetail()
                {
                    Id = int.Parse(oModel.ContactID.ToString()),
                    GroupName = oModel.DisplayName,
                    Description = oModel.Desc,
                    AddressBookId = oModel.AddrBookID,
                    Visibility = oModel.VisibilityID
                };

            }
        }

        /// <summary>
        /// Supplies the member rows for a group's grid.
        /// </summary>
        public sealed class GetGridHandler : IRequestHandler<GridQuery, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IGridRetrieval _gridRetrieval;

            public GetGridHandler(IObjRetrieval objRetrieval, IGridRetrieval gridRetrieval)
            {
                _objRetrieval = objRetrieval;
                _gridRetrieval = gridRetrieval;
            }

            public async Task<Model> Handle(GridQuery model, CancellationToken cancellationToken)
            {
                Model oModel = new Model() { GridDetail = new List<GridDetail>() };
                // A Take of 0 returns an empty list with Count 0, without reading or checking Id.
                if (model.Take != 0)
                {
                    long intContactID = 0;
                    long.TryParse(model.Id, out intContactID);
                    // An Id that is missing, non-numeric or "0" all parse to 0, and each of them
                    // throws here.
                    if (intContactID == 0) { throw new ArgumentNullException("Id", ErrorMessage.RequiredId); }

                    IEnumerable<object> dtGroup = _gridRetrieval.GetGroupContactDt(intContactID);
                    oModel.GridDetail = PopulateViewState(dtGroup);
                    // Count is the total number of rows GetGroupContactDt returned, the same rows
                    // that were mapped above.
                    oModel.Count = dtGroup.Count();
                }
                return oModel;
            }
            private List<ContactAddress> ConvertToCntAddr(GroupDetail model)
            {
                List<ContactAddress> oCntAddr = new List<ContactAddress>();
                foreach (var item in model.ListDetail)
                {
                    long intAddressId = 0;
                    long.TryParse(item.AddressID, out intAddressId);
                    long intContactID = 0;
                    long.TryParse(item.ContactID, out intContactID);

                    oCntAddr.Add(new ContactAddress()
                    {
                        AddressID = intAddressId,
                        ContactID = intContactID,
                        NOR = item.IsRRFOn,
                        NOS = item.IsRRSOn

                    });
                }
                return oCntAddr;
            }
            private Entity.Dir.Contact CreateOrGetContact(GroupDetail model)
            {
                Entity.Dir.Contact oModel = new Entity.Dir.Contact();
                if (model.Action == 0)
                { oModel = CreateContact(model); }
                else if (model.Action == 1 || model.Action == 2)
                {
                    if (model.Id != 0)
                    {
                        oModel = _objRetrieval.GetContact(Convert.ToInt64(model.Id));
                        oModel.ContactID = Convert.ToInt64(model.Id);
                        oModel.DisplayName = model.GroupName;
                        oModel.PreferAddressTypeID = Convert.ToInt32(model.AddressBookId);
                        oModel.VisibilityID = Convert.ToInt32(model.Visibility);
                        oModel.Desc = model.Description.Trim();
                    }
                    else
                    { oModel = CreateContact(model); }
                }

                return oModel;

            }
            private Entity.Dir.Contact CreateContact(GroupDetail model)
            {
                return new Entity.Dir.Contact
                {
                    PreferAddressTypeID = Convert.ToInt32(model.AddressBookId),
                    DisplayName = model.GroupName.Trim(),
                    VisibilityID = Convert.ToInt32(model.Visibility),
                    Desc = model.Description.Trim()
                };
            }


            /// <summary>
            /// Each row is a loosely typed record whose column names start with "x". A missing key
            /// throws KeyNotFoundException, and a null value in a column read with ToString throws
            /// NullReferenceException, whereas CanonicalAddress and NotifyAddr go through
            /// ConvertToString.
            /// </summary>
            private List<GridDetail> PopulateViewState(IEnumerable<object> dtGrp)
            {
                List<GridDetail> lst = new List<GridDetail>();
                return dtGrp.Select(x =>
                {
                    // The cast through dynamic lets each row be read by column name as an
                    // IDictionary<string, object>.
                    IDictionary<string, object> dictObject = (dynamic)x;
                    return new GridDetail
                    {
                        AddressID = dictObject["xAddressID"].ToString(),
                        ContactID = dictObject["xContactID"].ToString(),
                        IsRRFOn = ConversionUtils.ToBoolean(dictObject["xIsRRFOn"]),
                        IsRRSOn = ConversionUtils.ToBoolean(dictObject["xIsRRSOn"]),
                        DisplayName = dictObject["xDisplayName"].ToString(),
                        CompanyName = dictObject["xCompanyName"].ToString(),
                        DisplayAddress = dictObject["xDisplayAddress"].FormatDisplayAddr(),
                        CanonicalAddress = ConversionUtils.EncryptCanonicalAddressPassword(dictObject["xCanonicalAddress"].ConvertToString(), "pwd"),
                        EncryptStatus = FENNOLIN.SL.Common.EncryptStatus.Encrypted,
                        AddressTypeID = dictObject["xAddressTypeID"].ConvertToInt(),
                        AddressTypeLabel = dictObject["xAddressTypeID"].ConvertToInt().AddressType(),
                        NotifyAddr = ConversionUtils.ConvertToString(dictObject["xNotifyAddr"]).FormatNotiAddr()
                    };
                }).ToList();
            }
        }
    }
}
