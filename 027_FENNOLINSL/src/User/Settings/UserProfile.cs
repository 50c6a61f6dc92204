/*
 * Serves a user's profile-settings page as MediatR request and handler pairs nested in one class.
 * PersonalInfohandler and GridHandler read the current contact from IObjRetrieval.GetUserContact
 * and shape it for the page: name fields, address-type and printer dropdowns, and a grid row per
 * address whose canonical form is split into per-type dialog fields. Those dialog fields come back
 * through AddAddressValidator and AddAddresshandler, which rebuild display and canonical forms
 * with the matching address parser. SavePersonalInfohandler adjusts the posted primary flags,
 * converts the string-typed rows into entities and passes everything to IUserManager.SaveUser.
 * Passwords travel encrypted inside canonical addresses and are decrypted again before parsing or
 * saving.
 */
namespace FENNOLIN.SL.User.Settings
{
    using FluentValidation;
    using FENNOLIN.BL.Data;
    using FENNOLIN.BL.IF.Data;
    using FENNOLIN.BL.UT.Parser;
    using FENNOLIN.BL.UT.Val;
    using FENNOLIN.BP.IF.Dir;
    using FENNOLIN.BP.IF.Retr;
    using FENNOLIN.Entity.Dir;
    using FENNOLIN.Entity.ViewModels;
    using FENNOLIN.Entity.Xml;
    using FENNOLIN.SL.Context;
    using FENNOLIN.SL.Extension;
    using WelsaRix.Web.Localization.Global;
    using MediatR;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Claims;
    using System.Security.Principal;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web.Mvc;

    /// <summary>
    /// Holds the nested request, model, validator and handler types; an instance carries no state
    /// of its own.
    /// </summary>
    public sealed class UserProfile
    {
        public UserProfile()
        { 
        }

        #region Response Model

        /// <summary>
        /// Carries no data: the handler takes the user from GetUserContact rather than from the
        /// request.
        /// </summary>
        public class PersonalInfoQuery : IRequest<PersonalInfoModel>
        {
            public PersonalInfoQuery()
            {
            }
        }

        /// <summary>
        /// Page model filled by PersonalInfohandler from the contact, the user record, the user's
        /// address-type and printer sources and a per-user config value.
        /// </summary>
        public class PersonalInfoModel
        {
            public string UserName { get; set; }
            public string DisplayName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string LastName { get; set; }

            /// <summary>
            /// Set only when the preferred address type id is non-zero; otherwise it stays null.
            /// </summary>
            public string PerferAddressName { get; set; } 

            /// <summary>
            /// HTML option markup built by ConversionUtils.CreateOption from a value-to-text
            /// dictionary of the address types.
            /// </summary>
            public string AddressTypeOptions { get; set; }

            public string PrinterOptions { get; set; }

            /// <summary>
            /// Value holds the preferred address type id as a string and Source the select items
            /// that the handler searches for its display name.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> PreferedAddressType { get; set; }

            /// <summary>
            /// Enum name of the chosen format, for example "PDF" when the default is kept.
            /// </summary>
            public string UserPreferFileFormatHtml => UserPreferFileFormat.ToString();

            /// <summary>
            /// Starts at PDF, but PersonalInfohandler replaces it with the result of EnumFileFormat
            /// on the user's stored config value.
            /// </summary>
            public ConversionUtils.FormatFile UserPreferFileFormat { get; set; } = ConversionUtils.FormatFile.PDF;
        }

        /// <summary>
        /// A contact address extended with grid and dialog fields; GridHandler splits the canonical
        /// address into the Txt and Ddl fields by address type, and AddAddressValidator and
        /// AddAddresshandler read those same fields to rebuild an address.
        /// </summary>
        public class PersonalAddress : ContactAddress
        {
            public string AddressTypeName { get; set; }
            
            /// <summary>
            /// CrDate rendered with its default ToString form for display.
            /// </summary>
            public string date { get; set; }

            /// <summary>
            /// One-based position among the rows GridHandler keeps after filtering out landline
            /// types.
            /// </summary>
            public int rowNumber { get; set; }

            /// <summary>
            /// Same value as DisplayAddress, also passed through HidePassword.
            /// </summary>
            public string RowDisplayAddress { get; set; }


            public string TxtEmail { get; set; } = null;
            public string TxtAddr { get; set; } = null;

            public string TxtUrl { get; set; } = null;

            public string TxtTelco { get; set; } = null;

            public string TxtUid { get; set; } = null;
            /// <summary>
            /// Holds the password in the encrypted form the parser returns, not in plain text, when
            /// filled by GridHandler.
            /// </summary>
            public string TxtPwd { get; set; } = null;
            /// <summary>
            /// True when TxtPwd is non-empty after parsing; AddAddresshandler decrypts TxtPwd only
            /// when this flag is set.
            /// </summary>
            public bool TxtPwdIsEncrypted { get; set; } = false;

            
            public string TxtSvr { get; set; } = null;
            public string TxtPath { get; set; } = null;

            /// <summary>
            ///  PrinterName
            /// </summary>
            public string DdlPrinterName { get; set; } = null;

            /// <summary>
            /// printerUrl
            /// </summary>
            public string DdlPrinterValue { get; set; } = null;

            /// <summary>
            /// File format read from the parser for Email, Http, Https and File addresses; left
            /// null for other types.
            /// </summary>
            public string DdlFormat { get; set; } = null;
        }

        /// <summary>
        /// Builds the personal-info model for the current user from the contact, the user record
        /// and two per-user data sources.
        /// </summary>
        public class PersonalInfohandler
           : IRequestHandler<PersonalInfoQuery, PersonalInfoModel>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IDocRetrieval _docRetrieval;
            private readonly IXmlRetrieval _xmlRetr;

            private readonly IDelgRetrieval _delgRetrieval;


            public PersonalInfohandler(
                IDelgRetrieval delgRetrieval,
                IXmlRetrieval xmlRetr,
                IDocRetrieval docRetrieval,
                IObjRetrieval objRetrieval,
                IAuthUserContext authUserContext,
                IGridRetrieval gridRetrieval
                )
            {
                this._objRetrieval = objRetrieval;
                this._authUserContext = authUserContext;
                this._gridRetrieval = gridRetrieval;
                this._docRetrieval = docRetrieval;
                this._xmlRetr = xmlRetr;
                this._delgRetrieval = delgRetrieval;
            }

            /// <summary>
            /// Reads the contact first because its UserID keys every later lookup: the user record,
            /// the data sources and the file-format config value.
            /// </summary>
            public async Task<PersonalInfoModel> Handle(PersonalInfoQuery request, CancellationToken cancellationToken)
            {
                var cnt = this._objRetrieval.GetUserContact();
                var userId = Convert.ToInt64(cnt.UserID);
                // The user record supplies only UserName; every other name field comes from the
                // contact.
                var usr = this._objRetrieval.GetUser(userId);

                // The code reads index 0 as the address-type source and index 1 as the printer
                // source, so the order of this list must stay in step with those indexes.
                var dataRetrContext = new List<RetrieveTypes>() { RetrieveTypes.AddrType, RetrieveTypes.PrinterDefinition1 };
                var ddSources = DataRetrieval.GetUserDataSources(userId, dataRetrContext);

                var dd1 = ddSources[0];
                // Turns the address types into an XML-backed list whose Items give Value and Text
                // pairs and which BuildConfigType turns into a select source.
                var dd1States = ConversionUtils.ConvertDataSourcesToXml(dd1.AddrTypeList(), attrib: "AddressType");

                var dd2 = ddSources[1];


                var usequence = new PersonalInfoModel()
                {
                    UserName = usr.UserName,
                    DisplayName = cnt.DisplayName,
                    FirstName = cnt.FirstName,
                    MiddleName = cnt.MiddleName,
                    LastName = cnt.LastName,

                    PreferedAddressType = dd1States.BuildConfigType(),

                    AddressTypeOptions = ConversionUtils.CreateOption(dd1States.Items.ToDictionary(i => i.Value, i => i.Text)),
                    PrinterOptions = ConversionUtils.ToDropDownHtml(dd2,true),
                };

                // Overwrites the value that BuildConfigType produced with the contact's own
                // preferred type, for example id 3 becomes "3".
                usequence.PreferedAddressType.Value = cnt.PreferAddressTypeID.ToString();

                // Per-user config entry; EnumFileFormat converts the stored string into the enum
                // that replaces the PDF default.
                var preferedFileFormat = this._objRetrieval.GetConfigValue(userId, "USER.PREFER.FILE.FORMAT");
                usequence.UserPreferFileFormat = preferedFileFormat.EnumFileFormat();

                // A preferred type id of 0 means none is set, so the name lookup is skipped and
                // PerferAddressName stays null.
                if (Convert.ToInt32(usequence.PreferedAddressType.Value) != 0)
                {
                    // Finds the select item whose value matches the preferred id; the first match
                    // is used, and an id missing from the source makes the [0] index throw
                    // ArgumentOutOfRangeException.
                    var filteredResult = usequence.PreferedAddressType.Source
                             .Where(p => p.Value == cnt.PreferAddressTypeID.ToString())
                             .ToList();

                    usequence.PerferAddressName = filteredResult[0].Text;
                }

                return usequence;
            }
        }

        public class GridQuery : IRequest<GridModel>
        {
            public int? Page { get; set; }
            public int? Limit { get; set; }
            public GridQuery()
            {
            }
        }
        
        /// <summary>
        /// Total is set to the number of records GridHandler builds.
        /// </summary>
        public class GridModel
        {
            public List<PersonalAddress> Records { get; set; }
            public int Total { get; set; }
        }

        /// <summary>
        /// Lists the current user's addresses as grid rows, with each canonical address split into
        /// the dialog fields of its type.
        /// </summary>
        public class GridHandler
          : IRequestHandler<GridQuery, GridModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IObjRetrieval _objRetrieval;

            public GridHandler(
              IGridRetrieval gridRetrieval
              , IObjRetrieval objRetrieval
              )
            {
                this._gridRetrieval = gridRetrieval;
                this._objRetrieval = objRetrieval;
            }

            public async Task<GridModel> Handle(GridQuery request, CancellationToken cancellationToken)
            {
                var gridModel = new GridModel();

                UserProfile UserProfile = new UserProfile();


                var cnt = this._objRetrieval.GetUserContact();
                var userId = Convert.ToInt64(cnt.UserID);
                var usr = this._objRetrieval.GetUser(userId);

                // As in PersonalInfohandler, index 0 of the result is read as the address-type
                // source.
                var dataRetrContext = new List<RetrieveTypes>() { RetrieveTypes.AddrType, RetrieveTypes.PrinterDefinition1 };
                var ddSources = DataRetrieval.GetUserDataSources(userId, dataRetrContext);

                var dd1 = ddSources[0];
                var dd1States = ConversionUtils.ConvertDataSourcesToXml(dd1.AddrTypeList(), attrib: "");

                // Built once and reused to look up each row's address type name inside the loop.
                var combineddd = dd1States.BuildConfigType();


                gridModel.Records = new List<PersonalAddress>();
                int i = 0;

                // Landline and LandlineSip addresses are filtered out of the grid before any row
                // is built.
                var excludedAddressTypes = new HashSet<int>() { (int)AddressType.Landline, (int)AddressType.LandlineSip };


                // ToList takes a snapshot, so rows keep the contact's address order minus the
                // excluded types.
                foreach (var obj in cnt.AddressList.Where(a => !excludedAddressTypes.Contains(a.AddressTypeID)).ToList())
                {
                    var canonicalAddress = obj.CanonicalAddress;
                    var addressTypeId = obj.AddressTypeID;

                    // Copies the base address fields unchanged except the two display strings,
                    // which pass through HidePassword with the "pwd" key.
                    var addressObj = new PersonalAddress()
                    {
                        AddressID = obj.AddressID,
                        AddressTypeID = addressTypeId,
                        CompanyName = obj.CompanyName,
                        ContactID = obj.ContactID,
                        CrDate = obj.CrDate,
                        date = obj.CrDate.ToString(),  
                        DisplayAddress = DataManipulate.HidePassword(obj.DisplayAddress, "pwd"),
                        RowDisplayAddress = DataManipulate.HidePassword(obj.DisplayAddress, "pwd"),
                        DisplayName = obj.DisplayName,
                        GroupContactID = obj.GroupContactID,
                        GroupListID = obj.GroupListID,
                        IsPrimary = obj.IsPrimary,
                        IsRemoved = obj.IsRemoved,
                        IsSync = obj.IsSync,
                        NOR = obj.NOR,
                        NOS = obj.NOS,
                        NotifyAddress = obj.NotifyAddress,
                        Sequence = obj.Sequence                 
                    };
                    // Type 0 leaves AddressTypeName null; a non-zero id missing from the source
                    // makes the [0] index throw.
                    if (Convert.ToInt32(obj.AddressTypeID) != 0)
                    {
                        var filteredResult = combineddd.Source
                                 .Where(p => p.Value == obj.AddressTypeID.ToString())
                                 .ToList();

                        addressObj.AddressTypeName = filteredResult[0].Text;
                    }

                    // The canonical address sent to the page has its password part encrypted;
                    // getContactAddress reverses this with DecryptCanonicalAddressPassword when a
                    // posted row has IsPwdEncrypted set.
                    addressObj.CanonicalAddress = ConversionUtils.EncryptCanonicalAddressPassword(canonicalAddress, "pwd");

                    // The counter advances only for kept rows: for Email, Landline and Http
                    // addresses, Email gets row 1 and Http row 2.
                    i++;
                    addressObj.rowNumber = i;

                    // An empty canonical address leaves every Txt and Ddl field null, so the row
                    // carries only the base fields.
                    if(!string.IsNullOrEmpty(canonicalAddress)) {
                        switch (addressTypeId)
                        {

                            // addrParser is declared in this case but shares the switch scope, so
                            // the Http, Https and File cases reuse the same variable with their
                            // own parser types.
                            case (int)AddressType.Email:
                                AddrParser addrParser = new EmailParser(canonicalAddress);
                                addressObj.TxtEmail =  ((EmailParser)addrParser).Email;
                                addressObj.DdlFormat = addrParser.FileFormat;
                                break;
                            // Only the display form of the number is kept; no file format is read
                            // for these types.
                            case (int)AddressType.Telco:
                            case (int)AddressType.Landline:
                            case (int)AddressType.LandlineSip:
                                var telcoParser = new TelcoParser(canonicalAddress);
                                addressObj.TxtTelco = telcoParser.DisplayAddr;
                                break;
                            // Http and Https share one path: URL, user name and encrypted password
                            // come from UrlParser, and the flag records whether a password was
                            // present.
                            case (int)AddressType.Http:
                            case (int)AddressType.Https:
                                addrParser = new UrlParser(canonicalAddress);
                                addressObj.TxtUrl =       ((UrlParser)addrParser).Address;
                                addressObj.TxtUid =       ((UrlParser)addrParser).AuthUsr;
                                addressObj.TxtPwd =       ((UrlParser)addrParser).AuthPwdEncrypted;
                                addressObj.TxtPwdIsEncrypted = !string.IsNullOrEmpty(addressObj.TxtPwd);
                                addressObj.DdlFormat = addrParser.FileFormat;
                                break;
                            // Server, path, login and encrypted password come from FileParser,
                            // with the same encrypted-flag rule as the URL case.
                            case (int)AddressType.File:
                                addrParser = new FileParser(canonicalAddress);
                                addressObj.TxtSvr =       ((FileParser)addrParser).Server;
                                addressObj.TxtPath =      ((FileParser)addrParser).Path;
                                addressObj.TxtUid =       ((FileParser)addrParser).LoginName;
                                addressObj.TxtPwd =       ((FileParser)addrParser).PwdEncrypted;
                                addressObj.TxtPwdIsEncrypted = !string.IsNullOrEmpty(addressObj.TxtPwd);
                                addressObj.DdlFormat = addrParser.FileFormat;
                                break;
                            // Name and value both take the raw canonical address.
                            case (int)AddressType.PrinterName:
                                addressObj.DdlPrinterName = canonicalAddress;
                                addressObj.DdlPrinterValue = canonicalAddress;
                                break;
                            case (int)AddressType.NCloud:
                                addressObj.TxtAddr = canonicalAddress;
                                break;
                            // Any other type keeps only the base fields copied above.
                            default:
                                break; 
                        }
                    }

                    gridModel.Records.Add(addressObj);
                }

                gridModel.Total = gridModel.Records.Count();

                return (gridModel);
            }
        }

        /// <summary>
        /// Posted save request; Choice is passed through to SaveUser and switches on the name-field
        /// rules in PersonalInfoValidator when it equals "UserContact".
        /// </summary>
        public class SavePersonalInfoModel : IRequest<SavePersonalInfoModelReturn>
        {
            public SavePersonalInfoUserContact UserContact { get; set; } 
            public ContactAddressList[] AddressList { get; set; }
           
            public string AddressListString { get; set; }

            public string Choice { get; set; }
        }

        /// <summary>
        /// All fields arrive as strings; PreferAddressTypeID is compared as text with the
        /// AddressTypeID of the posted rows, and SelectedPrimaryChckBox holds the AddressID of the
        /// checkbox that was changed.
        /// </summary>
        public class SavePersonalInfoUserContact
        {
            public string DisplayName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string LastName { get; set; }

            public string PreferAddressTypeID { get; set; }

            public string PrimaryEmail { get; set; }

            public string PrimaryEmailAddressID { get; set; }

            public string SelectedPrimaryChckBox { get; set; }

            /// <summary>
            /// Compared with the exact string "true", so any other casing or value counts as
            /// unchecked.
            /// </summary>
            public string SelectedPrimaryChckBoxValue { get; set; }
        }

        /// <summary>
        /// String-typed address row as posted; the handler compares IsPrimary with exact lowercase
        /// "true" and "false", and getContactAddress converts every field into the typed
        /// ContactAddress.
        /// </summary>
        public class ContactAddressList
        { 
            /// <summary>
            /// Defaults are valid input for the Convert calls in getContactAddress, so a row
            /// missing these fields still converts to 0, false or an empty string.
            /// </summary>
            public string AddressID { get; set; } = "0"; 
            public string AddressTypeID { get; set; } = "0";
            public string AddressTypeName { get; set; } = string.Empty;
            public string CanonicalAddress { get; set; } = string.Empty;
            public string CompanyName { get; set; } = string.Empty;
            public string ContactID { get; set; } = "0";
            public string CrDate { get; set; } = string.Empty;
            public string DisplayAddress { get; set; } = string.Empty;
            public string DisplayName { get; set; } = string.Empty;
            public string GroupContactID { get; set; } = "0";
            public string GroupListID { get; set; } = "0";
            public string IsPrimary { get; set; } = "false";
            public string IsRemoved { get; set; } = "false";
            public string IsSync { get; set; } = "false";
            public string NOR { get; set; } = "false";
            public string NOS { get; set; } = "false";
            public string NotifyAddress { get; set; } = string.Empty;
            public string Sequence { get; set; } = "0"; 


            // Encryption
            public bool IsPwdEncrypted { get; set; } = false;
        }

        public class SavePersonalInfoModelReturn
        {
            public string Result {get;set;}
        }

        /// <summary>
        /// Requires display, first and last name only when Choice is "UserContact";
        /// OverridePropertyName reports each failure under the bare field name instead of the
        /// nested UserContact path.
        /// </summary>
        public class PersonalInfoValidator : AbstractValidator<SavePersonalInfoModel>
        {
            public PersonalInfoValidator()
            {
                // UserContact 
                RuleFor(m => m.UserContact.DisplayName).NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField")
                    .When(m => m.Choice.Equals("UserContact")).OverridePropertyName("DisplayName");

                RuleFor(m => m.UserContact.FirstName).NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField")
                    .When(m => m.Choice.Equals("UserContact")).OverridePropertyName("FirstName");

                RuleFor(m => m.UserContact.LastName).NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField")
                    .When(m => m.Choice.Equals("UserContact")).OverridePropertyName("LastName");

            }
        }

        /// <summary>
        /// Conversion helper used by SavePersonalInfohandler; its two methods turn the string-typed
        /// posted contact and rows into Contact and ContactAddress entities using only their
        /// parameters.
        /// </summary>
        public class SavePersonalInfoObject : SavePersonalInfoModel
        {
            /// <summary>
            /// Copies the name fields and parses PreferAddressTypeID as an int, for example "3"
            /// becomes 3; a non-numeric value makes Convert.ToInt32 throw FormatException.
            /// </summary>
            public Contact getUserContact(SavePersonalInfoUserContact request)
            {
                var userContact = new Contact()
                {
                    DisplayName = request.DisplayName.NullToString(),
                    FirstName = request.FirstName.NullToString(),
                    MiddleName = request.MiddleName.NullToString(),
                    LastName = request.LastName.NullToString(),
                    PreferAddressTypeID = Convert.ToInt32(request.PreferAddressTypeID.NullToString())

                };
                return userContact;
            }

            /// <summary>
            /// Produces one ContactAddress per posted row in the same order; the text fields are
            /// trimmed before NullToString, so each of them must be non-null when it reaches this
            /// method.
            /// </summary>
            public List<ContactAddress> getContactAddress(List<ContactAddressList> AddressList)
            {
                List<ContactAddress> results = new List<ContactAddress>();

                foreach (var obj in AddressList)
                {
                    ContactAddress list = new ContactAddress();

                    list.AddressID = Convert.ToInt64(obj.AddressID.NullToString());
                    list.AddressTypeID = Convert.ToInt32(obj.AddressTypeID.NullToString());
                    // Encrypted rows, as sent out by GridHandler, are decrypted with the same
                    // "pwd" key before trimming; other rows are only trimmed.
                    list.CanonicalAddress = (obj.IsPwdEncrypted
                                             ? ConversionUtils.DecryptCanonicalAddressPassword(obj.CanonicalAddress.Trim(), "pwd")
                                             : obj.CanonicalAddress.Trim()).NullToString();
                    list.CompanyName = obj.CompanyName.Trim().NullToString();
                    list.ContactID = Convert.ToInt64(obj.ContactID.NullToString());
                    list.DisplayAddress = obj.DisplayAddress.Trim().NullToString();
                    list.DisplayName = obj.DisplayName.Trim().NullToString();
                    list.GroupContactID = Convert.ToInt64(obj.GroupContactID);
                    list.GroupListID = Convert.ToInt32(obj.GroupListID.NullToString());
                    // Convert.ToBoolean accepts "true" or "false" in any casing and throws
                    // FormatException for other text.
                    list.IsPrimary = Convert.ToBoolean(obj.IsPrimary);
                    list.IsRemoved = Convert.ToBoolean(obj.IsRemoved);
                    list.IsSync = Convert.ToBoolean(obj.IsSync);
                    list.NOR = Convert.ToBoolean(obj.NOR);
                    list.NOS = Convert.ToBoolean(obj.NOS);
                    list.NotifyAddress = obj.NotifyAddress.Trim().NullToString();
                    list.Sequence = Convert.ToInt32(obj.Sequence);


                    results.Add(list);
                }

                return results;
            }
        }

        /// <summary>
        /// Saves the contact and its addresses after rewriting the posted IsPrimary flags so that
        /// the preferred type and the changed checkbox leave one primary row where the branches
        /// below apply.
        /// </summary>
        public class SavePersonalInfohandler
            : IRequestHandler<SavePersonalInfoModel, SavePersonalInfoModelReturn>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IDocRetrieval _docRetrieval;
            private readonly IXmlRetrieval _xmlRetr;
            private readonly IDelgRetrieval _delgRetrieval;
            private readonly IUserManager _userManager;

            public SavePersonalInfohandler(
                IDelgRetrieval delgRetrieval,
                IXmlRetrieval xmlRetr,
                IDocRetrieval docRetrieval,
                IObjRetrieval objRetrieval,
                IAuthUserContext authUserContext,
                IGridRetrieval gridRetrieval,
                IUserManager userManager

                )
            {
                this._objRetrieval = objRetrieval;
                this._authUserContext = authUserContext;
                this._gridRetrieval = gridRetrieval;
                this._docRetrieval = docRetrieval;
                this._xmlRetr = xmlRetr;
                this._delgRetrieval = delgRetrieval;
                this._userManager = userManager;
            }

            public async Task<SavePersonalInfoModelReturn> Handle(SavePersonalInfoModel request, CancellationToken cancellationToken)
            {
                var choice = request.Choice;

                var obj = new SavePersonalInfoObject();

                var userContact = new Contact();
                var AddressList = new List<ContactAddress>();

                // Without posted rows, AddressList stays an empty list and only the contact part
                // reaches SaveUser.
                if (request.AddressList != null)
                {

                    // Branch for preferred type id "1": the row named by PrimaryEmailAddressID is
                    // made primary, then the checkbox is applied.
                    if(request.UserContact.PreferAddressTypeID.Equals("1")) {
                            var newPrimaryAddressID = request.UserContact.PrimaryEmailAddressID;
                            // Every row sharing the chosen AddressID is set to "true" when at
                            // least one of them is still "false"; other rows of that type are not
                            // cleared in this step.
                            var checkIsPrimary = request.AddressList.Where(a => (a.AddressID == newPrimaryAddressID) && a.IsPrimary.Equals("false")).Any();
                            var checkPrimary = request.AddressList.Where(a => (a.AddressID == newPrimaryAddressID));
                            if (checkPrimary.Any() && checkIsPrimary)
                            {
                                foreach (var rp in checkPrimary)
                                {
                                    rp.IsPrimary = "true";
                                }
                            }

                            //------- checkbox

                            var sCbId = request.UserContact.SelectedPrimaryChckBox; // The object

                            // An empty checkbox id means no checkbox changed, and the flags stay
                            // as set above.
                            if (!string.IsNullOrEmpty(sCbId))
                            {
                                // FirstOrDefault returns null when no row has this id, and sCb is
                                // then dereferenced if the checkbox value is "true", so the id
                                // must name a posted row.
                                var sCb = request.AddressList.Where(a => a.AddressID.Equals(sCbId)).FirstOrDefault();
                                // A checked box on a type other than "1" makes its row the only
                                // primary of that type: with rows A (type 2, "true") and B (type
                                // 2, "false"), checking B leaves B "true" and A "false".
                                if (request.UserContact.SelectedPrimaryChckBoxValue.Equals("true") && !sCb.AddressTypeID.Equals("1"))
                                {
                                    // false others
                                    var fromOther = request.AddressList.Where(a => a.AddressTypeID.Equals(sCb.AddressTypeID) && a.AddressID.Equals(sCbId)).ToList();
                                    if (fromOther.Any())
                                    {
                                        foreach (var ca in fromOther.ToList())
                                        {
                                            ca.IsPrimary = "true";
                                        }
                                    }
                                    var toTrue = request.AddressList.Where(a => a.AddressTypeID.Equals(sCb.AddressTypeID) && !a.AddressID.Equals(sCbId)).ToList();
                                    if (toTrue.Any())
                                    {
                                        foreach (var ca in toTrue.ToList())
                                        {
                                            ca.IsPrimary = "false";
                                        }
                                    }

                                }
                            }

                    } else if(!request.AddressList.Where(a=>a.AddressTypeID.Equals(request.UserContact.PreferAddressTypeID) && a.IsPrimary.Equals("true")).Any()) {
                        // if user change PerferType and there no available preferAddressType setting.
                       var selected = request.AddressList.Where(a=>a.AddressTypeID.Equals(request.UserContact.PreferAddressTypeID) && a.IsPrimary.Equals("false")).FirstOrDefault();
                        if (selected != null)
                        {
                            // Matches by AddressID, so every posted row sharing the selected id is
                            // promoted together.
                            var cas = request.AddressList.Where(a => a.AddressID.Equals(selected.AddressID)).ToList();
                            if (cas.Any())
                            {
                                foreach (var ca in cas.ToList())
                                {
                                    ca.IsPrimary = "true";
                                }
                            }
                        }
                    } else {
                        var cbId = request.UserContact.SelectedPrimaryChckBox; // The object

                        if (!string.IsNullOrEmpty(cbId))
                        {
                            var selectedCb = request.AddressList.Where(a => a.AddressID.Equals(cbId)).FirstOrDefault();
                            // selectedCb is null when the id names no row, and this line then
                            // throws.
                            if (selectedCb.AddressTypeID.Equals(request.UserContact.PreferAddressTypeID))
                            {
                                // true other
                                var fromOther = request.AddressList.Where(a => a.AddressTypeID.Equals(request.UserContact.PreferAddressTypeID) && a.AddressID.Equals(cbId)).ToList();
                                if (fromOther.Any())
                                {
                                    foreach (var ca in fromOther.ToList())
                                    {
                                        ca.IsPrimary = "true";
                                    }
                                }
                                var toTrue = request.AddressList.Where(a => a.AddressTypeID.Equals(request.UserContact.PreferAddressTypeID) && !a.AddressID.Equals(cbId)).ToList();
                                if (toTrue.Any())
                                {
                                    foreach (var ca in toTrue.ToList())
                                    {
                                        ca.IsPrimary = "false";
                                    }
                                }
                            } else if (request.UserContact.SelectedPrimaryChckBoxValue.Equals("true") && !selectedCb.AddressTypeID.Equals("1"))
                            {
                                // false others
                                var fromOther = request.AddressList.Where(a => a.AddressTypeID.Equals(selectedCb.AddressTypeID) && a.AddressID.Equals(cbId)).ToList();
                                if (fromOther.Any())
                                {
                                    foreach (var ca in fromOther.ToList())
                                    {
                                        ca.IsPrimary = "true";
                                    }
                                }
                                var toTrue = request.AddressList.Where(a => a.AddressTypeID.Equals(selectedCb.AddressTypeID) && !a.AddressID.Equals(cbId)).ToList();
                                if (toTrue.Any())
                                {
                                    foreach (var ca in toTrue.ToList())
                                    {
                                        ca.IsPrimary = "false";
                                    }
                                }

                            }
                        }
                    }

                    // Conversion runs after the flag rewrites, which changed the posted rows in
                    // place, so the entities carry the adjusted IsPrimary values.
                    AddressList = obj.getContactAddress(request.AddressList.ToList());
                }


                // Runs whether or not rows were posted, so UserContact must always be present.
                userContact = obj.getUserContact(request.UserContact);


                _userManager.SaveUser(userContact, AddressList, choice,ConversionUtils.ConvertToLong(request.UserContact.PrimaryEmailAddressID));

                // Result is "true" whenever SaveUser returns; any exception it throws propagates
                // to the caller.
                return new SavePersonalInfoModelReturn() { Result = "true" };
            }
        }

        /// <summary>
        /// Result of AddAddresshandler: the type id plus the display and canonical forms of one
        /// address built from the dialog fields.
        /// </summary>
        public class AddAddressModel
        {
            public int AddressTypeID { get; set; }
            public string DisplayAddress { get; set; }
            public string CanonicalAddress { get; set; }

        }

        public class AddAddressQuery : IRequest<AddAddressModel>
        {
            public PersonalAddress PersonalAddress { get; set; }
        }

        /// <summary>
        /// A single rule: AddressTypeID must be non-empty, which for an int rejects 0, and a custom
        /// check then requires and parses the dialog field of that type, reporting failures under
        /// the dialog control names.
        /// </summary>
        public class AddAddressValidator : AbstractValidator<AddAddressQuery>
        {
            public AddAddressValidator(FENNOLIN.BP.Identity.IIdentityCollaborator collaborator)
            {
                RuleFor(m => m.PersonalAddress.AddressTypeID).NotEmpty()
                .Custom((list, context) =>
                {
                    // Reads the whole query from the parent context because the checks need fields
                    // other than the one the rule targets.
                    var obj = ((AddAddressQuery)context.ParentContext.InstanceToValidate).PersonalAddress;
                    // The type id goes through its string form; if parsing fails addressType stays
                    // 0 and the default branch applies.
                    int.TryParse(obj.AddressTypeID.ConvertToString(), out int addressType);

                    switch (addressType)
                    {
                        case (int)AddressType.Email:
                            // A missing field is reported and returns before the parser runs, so
                            // the parser never receives a null or blank value.
                            if (string.IsNullOrWhiteSpace(obj.TxtEmail))
                            {
                                context.AddFailure("AddressDialog_Email", Message.ValRequiredMsg);
                                return;
                            }

                            var parser = new EmailParser(obj.TxtEmail.Trim());
                            if (!parser.IsValid)
                            {
                                context.AddFailure("AddressDialog_Email", parser.ErrorInfo);
                            }
                            break;
                        case (int)AddressType.Telco:
                            if (string.IsNullOrWhiteSpace(obj.TxtTelco))
                            {
                                context.AddFailure("AddressDialog_Number", Message.ValRequiredMsg);
                                return;
                            }
                            var telcoParser = new TelcoParser(obj.TxtTelco.Trim());
                            if (!telcoParser.IsValid)
                            {
                                context.AddFailure("AddressDialog_Number", telcoParser.ErrorInfo);
                            }
                            break;
                        // Landline types take the same required and TelcoParser checks as Telco,
                        // differing only in the variable name.
                        case (int)AddressType.Landline:
                        case (int)AddressType.LandlineSip:
                            if (string.IsNullOrWhiteSpace(obj.TxtTelco))
                            {
                                context.AddFailure("AddressDialog_Number", Message.ValRequiredMsg);
                                return;
                            }

                            var landlineParser = new TelcoParser(obj.TxtTelco.Trim());
                            if (!landlineParser.IsValid)
                            {
                                context.AddFailure("AddressDialog_Number", landlineParser.ErrorInfo);
                            }
                            break;
                        // Http and Https run identical checks; user name, password and format go
                        // through ConvertToString before Trim, while TxtUrl was already checked as
                        // non-blank above.
                        case (int)AddressType.Http:
                            if (string.IsNullOrWhiteSpace(obj.TxtUrl))
                            {
                                context.AddFailure("AddressDialog_AddressUrl", Message.ValRequiredMsg);
                                return;
                            }

                            var parser3 = new UrlParser(obj.TxtUrl.Trim(),obj.TxtUid.ConvertToString().Trim(),obj.TxtPwd.ConvertToString().Trim(),obj.DdlFormat.ConvertToString().Trim());
                            if (!parser3.IsValid)
                            {
                                context.AddFailure("AddressDialog_AddressUrl", parser3.ErrorInfo);
                            }
                            break;
                        case (int)AddressType.Https:
                            if (string.IsNullOrWhiteSpace(obj.TxtUrl))
                            {
                                context.AddFailure("AddressDialog_AddressUrl", Message.ValRequiredMsg);
                                return;
                            }

                            var parser4 = new UrlParser(obj.TxtUrl.Trim(), obj.TxtUid.ConvertToString().Trim(), obj.TxtPwd.ConvertToString().Trim(), obj.DdlFormat.ConvertToString().Trim());
                            if (!parser4.IsValid)
                            {
                                context.AddFailure("AddressDialog_AddressUrl", parser4.ErrorInfo);
                            }
                            break;
                        case (int)AddressType.File:
                            // Only the path is required; an empty server, user or password is
                            // passed on to FileParser as text.
                            if (string.IsNullOrWhiteSpace(obj.TxtPath))
                            {
                                context.AddFailure("AddressDialog_Path", Message.ValRequiredMsg);
                                return;
                            }

                            var parser5 = new FileParser(obj.TxtSvr.ConvertToString().Trim(), obj.TxtPath.Trim(), obj.TxtUid.ConvertToString().Trim(), obj.TxtPwd.ConvertToString().Trim(), obj.DdlFormat.ConvertToString().Trim());
                            if (!parser5.IsValid)
                            {
                                context.AddFailure("AddressDialog_Path", parser5.ErrorInfo);
                            }
                            break;
                        // Only the printer value is required; the printer name is not checked.
                        case (int)AddressType.PrinterName:
                            if (string.IsNullOrWhiteSpace(obj.DdlPrinterValue))
                            {
                                context.AddFailure("AddressDialog_Printer", Message.ValRequiredMsg);
                            }
                            break;
                        case (int)AddressType.NCloud:
                            if (string.IsNullOrWhiteSpace(obj.TxtAddr))
                            {
                                context.AddFailure("AddressDialog_Address", Message.ValRequiredMsg);
                            }
                            break;
                        // These two types pass validation with no field checks.
                        case (int)AddressType.PrinterLocal:
                            break;
                        case (int)AddressType.CopierFolder:
                            break;

                        // Any other type, including an unparsable id, requires TxtAddr.
                        default:
                            if (string.IsNullOrWhiteSpace(obj.TxtAddr))
                            {
                                context.AddFailure("AddressDialog_Address", Message.ValRequiredMsg);
                            }
                            break;
                    }
                });

            }
        }

        /// <summary>
        /// Rebuilds the display and canonical forms of one address from the dialog fields of its
        /// type.
        /// </summary>
        public class AddAddresshandler
            : IRequestHandler<AddAddressQuery, AddAddressModel>
        {

            public async Task<AddAddressModel> Handle(AddAddressQuery request, CancellationToken cancellationToken)
            {
                try
                {
                    // decrypt from ajax posted
                    var data = request.PersonalAddress;


                    var model = new AddAddressModel();

                    AddrParser addrParser = null;


                    // An unparsable type id leaves addressType at 0.
                    int.TryParse(data.AddressTypeID.ConvertToString(), out var addressType);

                    // Passwords that the grid sent out encrypted are decrypted before parsing; an
                    // empty one becomes an empty string.
                    if (data.TxtPwdIsEncrypted)
                    {
                        data.TxtPwd = string.IsNullOrEmpty(data.TxtPwd) ? string.Empty : AddrParser.Decrypt(data.TxtPwd);
                    }

                    // Only Email, the telco types, Http, Https and File build a parser; for NCloud
                    // and PrinterName the fields are used directly below, and any other type
                    // leaves addrParser null, so reading DisplayAddr below throws
                    // NullReferenceException.
                    switch (addressType)
                    {

                        case (int)AddressType.Email:
                            addrParser = new EmailParser(data.TxtEmail.Trim(), data.DdlFormat);
                            break;
                        case (int)AddressType.Telco:
                        case (int)AddressType.Landline:
                        case (int)AddressType.LandlineSip:
                            addrParser = new TelcoParser(data.TxtTelco.Trim());
                            break;
                        case (int)AddressType.Http:
                        case (int)AddressType.Https:
                            // Unlike the user name, the password is passed without Trim.
                            addrParser = new UrlParser(data.TxtUrl.Trim(), data.TxtUid.ConvertToString().Trim(), data.TxtPwd.ConvertToString(), data.DdlFormat);
                            break;
                        case (int)AddressType.File:
                            addrParser = new FileParser(data.TxtSvr.ConvertToString().Trim(), data.TxtPath.Trim(), data.TxtUid.ConvertToString().Trim(), data.TxtPwd.ConvertToString(), data.DdlFormat);
                            break;
                    }

                    model.AddressTypeID = addressType;
                    // NCloud uses TxtAddr for both forms; PrinterName shows DdlPrinterName and
                    // stores DdlPrinterValue; every other type takes both forms from its parser.
                    model.DisplayAddress   = addressType == (int)AddressType.NCloud ? data.TxtAddr : 
                                             addressType == (int)AddressType.PrinterName ? data.DdlPrinterName : addrParser.DisplayAddr;

                    model.CanonicalAddress = addressType == (int)AddressType.NCloud ? data.TxtAddr :
                                             addressType == (int)AddressType.PrinterName ? data.DdlPrinterValue : addrParser.CanonicalAddr;

                    return model;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Flat form of a candidate address; Type is the numeric address type id as text.
        /// </summary>
        public class AddAsNewQuery : IRequest<AddAsNewModel>
        {
            public string Type { get; set; }
            public string Address { get; set; }
            public string Number { get; set; }
            public string Format { get; set; }
            public string UID { get; set; }
            public string Password { get; set; }
            public string Printer { get; set; }
            public string Server { get; set; }
            public string Path { get; set; }
        }

        public class AddAsNewModel
        {
            public string Result { get; set; }
        }

        public class AddAsNewhandler
            : IRequestHandler<AddAsNewQuery, AddAsNewModel>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IDocRetrieval _docRetrieval;
            private readonly IXmlRetrieval _xmlRetr;
            private readonly IDelgRetrieval _delgRetrieval;
            private readonly IUserManager _userManager;

            public AddAsNewhandler(
                IDelgRetrieval delgRetrieval,
                IXmlRetrieval xmlRetr,
                IDocRetrieval docRetrieval,
                IObjRetrieval objRetrieval,
                IAuthUserContext authUserContext,
                IGridRetrieval gridRetrieval,
                IUserManager userManager

               )
            {
                this._objRetrieval = objRetrieval;
                this._authUserContext = authUserContext;
                this._gridRetrieval = gridRetrieval;
                this._docRetrieval = docRetrieval;
                this._xmlRetr = xmlRetr;
                this._delgRetrieval = delgRetrieval;
                this._userManager = userManager;
            }

            public async Task<AddAsNewModel> Handle(AddAsNewQuery request, CancellationToken cancellationToken)
            {

                // The parsers here only check the address: one the parser finds invalid throws
                // with its error, so "true" means the address can be added.
                var type = Convert.ToInt32(request.Type);
                switch (type)
                {

                    case (int)AddressType.Email:
                        // Values reach the parsers as posted, with no trimming and no
                        // required-field checks, unlike AddAddressValidator.
                        var parser = new EmailParser(request.Address, request.Format);
                        if (!parser.IsValid) throw new Exception(parser.ErrorInfo);

                        break;
                    case (int)AddressType.Telco:
                    case (int)AddressType.Landline:
                    case (int)AddressType.LandlineSip:
                        var telcoParser = new TelcoParser(request.Number);
                        if (!telcoParser.IsValid) throw new Exception(telcoParser.ErrorInfo);

                        break;
                    case (int)AddressType.Http:
                    case (int)AddressType.Https:
                        var httpParser = new UrlParser(request.Address, request.UID, request.Password, request.Format);
                        if (!httpParser.IsValid) throw new Exception(httpParser.ErrorInfo);

                        break;
                    case (int)AddressType.File:
                        var fileParser = new FileParser(request.Server, request.Path, request.UID, request.Password, request.Format);
                        if (!fileParser.IsValid) throw new Exception(fileParser.ErrorInfo);

                        break;
                }

                return new AddAsNewModel() { Result = "true" };
            }
        }
         
        /// <summary>
        /// Current and new password as posted; the handler passes both to SaveNewPassword
        /// unchanged.
        /// </summary>
        public class SavePasswordQuery : IRequest<SavePasswordModel>
        { 
            public string currentPassword { get; set; }
            public string newpassword { get; set; }
        }

        public class SavePasswordModel
        {
            public string Result {get;set;}
        }

        public class SavePasswordhandler
            : IRequestHandler<SavePasswordQuery, SavePasswordModel>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IDocRetrieval _docRetrieval;
            private readonly IXmlRetrieval _xmlRetr;
            private readonly IDelgRetrieval _delgRetrieval;
            private readonly IUserManager _userManager;


            public SavePasswordhandler(
                IDelgRetrieval delgRetrieval,
                IXmlRetrieval xmlRetr,
                IDocRetrieval docRetrieval,
                IObjRetrieval objRetrieval,
                IAuthUserContext authUserContext,
                IGridRetrieval gridRetrieval,
                IUserManager userManager

                )
            {
                this._objRetrieval = objRetrieval;
                this._authUserContext = authUserContext;
                this._gridRetrieval = gridRetrieval;
                this._docRetrieval = docRetrieval;
                this._xmlRetr = xmlRetr;
                this._delgRetrieval = delgRetrieval;
                this._userManager = userManager;
            }

            /// <summary>
            /// Result is "true" whenever SaveNewPassword returns; any value it returns is not read.
            /// </summary>
            public async Task<SavePasswordModel> Handle(SavePasswordQuery request, CancellationToken cancellationToken)
            { 
                _userManager.SaveNewPassword(request.currentPassword, request.newpassword);

                return new SavePasswordModel() { Result="true" };
            }
        }

        /// <summary>
        /// Both two-factor fields are plain strings, and Result starts as an empty string rather
        /// than null.
        /// </summary>
        public class AuthenticationModel
        {
            public string TwoFactorEnabled { get; set; }
            public string TwoFactorProvider { get; set; }
            public string Result { get; set; } = "";
        }

        /// <summary>
        /// Carries old, new and confirmation passwords as strings; no comparison between
        /// NewPassword and ConfirmPassword happens in this class.
        /// </summary>
        public class ChangePasswordViewModel
        {
            public string OldPassword { get; set; }
            public string NewPassword { get; set; }
            public string ConfirmPassword { get; set; }
        }
        #endregion
    }
}
