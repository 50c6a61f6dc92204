/*
 * Serves a user's address entries through MediatR request and handler pairs. Two handlers load the
 * user's contact address types or printer settings and return them both as MVC select-list items
 * and as an options string. A third turns raw form fields into a display address and a canonical
 * address. A fourth works the other way, splitting a canonical address back into form fields. Both
 * address handlers branch on the same AddressTypes values, so a parser mapping changed in one has
 * to be matched in the other. The remaining classes are data shapes for a save request, gathered
 * under SaveQuery; most of its settings values pair with a separate _IsSet flag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using MediatR;
using System;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BL.Data;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.Context;
using System.Threading.Tasks;
using System.Threading;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.Entity;
using FENNOLIN.BL;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public partial class ManageUser
    {

        #region "Get Handler"
        /// <summary>
        /// Handles GetContactAddressTypeQuery by loading the user's contact address types and
        /// returning them in two forms built from one XML object.
        /// </summary>
        public class GetContactAddressTypeHandler : IRequestHandler<GetContactAddressTypeQuery, GetContactAddressTypeModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;

            /// <summary>
            /// Receives its services by constructor injection. Handle reads its data through the
            /// static DataRetrieval class rather than through these fields.
            /// </summary>
            public GetContactAddressTypeHandler(IGridRetrieval gridRetrieval,IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;
            }            

            /// <summary>
            /// Handle contains no await, so all of its work runs synchronously and the returned
            /// task is already complete.
            /// </summary>
            public async Task<GetContactAddressTypeModel> Handle(GetContactAddressTypeQuery request, CancellationToken cancellationToken)
            {
                // UserID arrives as text and is converted with the ConvertToInt64 extension.
                // GetAddressTypeHandler uses Convert.ToInt64 for the same step instead.
                var oUserID = request.UserID.ConvertToInt64();

                try
                {
                    // Only one retrieve type is requested, and the next line takes the result at
                    // index 0 as that type's data source.
                    var dataSources = DataRetrieval.GetUserDataSources(oUserID, new List<RetrieveTypes>() { RetrieveTypes.ContactAddressType });
                    var obj = dataSources[0].ConvertDataSourcesToXml();

                    //convert
                    var ContactAddrListItem = obj.ConvertXmlToSelectListItem();
                    // Both conversions start from the same XML object. ContactAddrListItem suits
                    // MVC helpers that take SelectListItem values, while options holds the
                    // dropdown content as one string.
                    var options = obj.ConvertXmlToDropdownOption();

                    return new GetContactAddressTypeModel()
                    {
                        options = options,
                        ContactAddrListItem = ContactAddrListItem
                    };

                }
                catch (GARTEVIOException Ex)
                {

                    // Only GARTEVIOException is caught here, and the caller receives it as a plain
                    // Exception with no message. Any other exception type passes through
                    // unchanged.
                    throw new Exception();
                }
            }
        }

        //Get Network Printer Type
        public class GetNetworkPrintersModel : IRequest
        {
            /// <summary>
            /// Printer entries as SelectListItem values, filled from the same XML as options.
            /// </summary>
            public IEnumerable<SelectListItem> NetworkPrinter { get; set; }
            public string options { get; set; }
        }

        /// <summary>
        /// Request for one user's printer list. UserID is text and is converted to a long by the
        /// handler.
        /// </summary>
        public class GetNetworkPrintersQuery : IRequest<GetNetworkPrintersModel>
        {
            public string UserID { get; set; }
        }

        /// <summary>
        /// Follows the same path as GetContactAddressTypeHandler; only the retrieve type and the
        /// name of the list property differ.
        /// </summary>
        public class GetNetworkPrintersHandler : IRequestHandler<GetNetworkPrintersQuery, GetNetworkPrintersModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;

            public GetNetworkPrintersHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;
            }

            /// <summary>
            /// Also runs synchronously despite the async signature, and only GARTEVIOException is
            /// rewrapped.
            /// </summary>
            public async Task<GetNetworkPrintersModel> Handle(GetNetworkPrintersQuery request, CancellationToken cancellationToken)
            {
                var oUserID = request.UserID.ConvertToInt64();

                try
                {
                    // PrinterSettingListByUser is the single retrieve type requested, so index 0
                    // again holds its data source.
                    var dataSources = DataRetrieval.GetUserDataSources(oUserID, new List<RetrieveTypes>() { RetrieveTypes.PrinterSettingListByUser });
                    var obj = dataSources[0].ConvertDataSourcesToXml();

                    //convert

                    var NetworkPrinter = obj.ConvertXmlToSelectListItem();
                    // The list and the options string come from one XML object, so they are built
                    // from the same source data.
                    var options = obj.ConvertXmlToDropdownOption();

                    return new GetNetworkPrintersModel()
                    {
                        options = options,
                        NetworkPrinter = NetworkPrinter,
                    };

                }
                catch (GARTEVIOException Ex)
                {

                    // Callers see a GARTEVIOException as a plain Exception; other exceptions
                    // propagate as thrown.
                    throw new Exception();
                }
            }
        }

        //Get Address Type
        public class GetAddressTypeModel : IRequest
        {
            /// <summary>
            /// DisplayAddress and CanonicalAddress both come from the parser chosen for the address
            /// type. For Phone and Printer, both are the same trimmed input text.
            /// </summary>
            public string DisplayAddress { get; set; }
            public string CanonicalAddress { get; set; }
            public string AddressTypeName { get; set; }
        }


        /// <summary>
        /// Carries every raw form field an address type might need. Each parser reads only its own
        /// subset, picked by AddressTypeID.
        /// </summary>
        public class GetAddressTypeQuery : IRequest<GetAddressTypeModel>
        {
            public int AddressTypeID { get; set; }
            public string Address { get; set; }
            public string Number { get; set; }
            public string Server { get; set; }
            public string Path { get; set; }
            public string LogonUID { get; set; }
            public string LogonPWD { get; set; }
            public string Format { get; set; }
            public string Printer { get; set; }
            public string UserID { get; set; }            
        }

        /// <summary>
        /// Builds the display and canonical forms of one address from form input. GetParserHandler
        /// maps a canonical address back into these fields.
        /// </summary>
        public class GetAddressTypeHandler : IRequestHandler<GetAddressTypeQuery, GetAddressTypeModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;

            public GetAddressTypeHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;
            }

            /// <summary>
            /// The type-name lookup runs before the try block, so a GARTEVIOException from it
            /// reaches the caller unwrapped.
            /// </summary>
            public async Task<GetAddressTypeModel> Handle(GetAddressTypeQuery request, CancellationToken cancellationToken)
            {

                // Convert.ToInt64 turns a null string into 0 and throws FormatException on
                // non-numeric text.
                var oUserID = Convert.ToInt64(request.UserID);
                GetAddressTypeModel obj = new GetAddressTypeModel();

                // Loads the contact address type list only to find the readable name of
                // request.AddressTypeID.
                var dataSources = DataRetrieval.GetUserDataSources(oUserID, new List<RetrieveTypes>() { RetrieveTypes.ContactAddressType });
                var xObj = dataSources[0].ConvertDataSourcesToXml();

                // Matches item Value against the ID as text. For example, AddressTypeID 4 matches
                // an item whose Value is "4", and that item's Text becomes the name. With no
                // match, FirstOrDefault leaves AddressTypeName null.
                var AddressTypeName = xObj.Items.Where((records) => records.Value == request.AddressTypeID.ToString()).Select((records) => records.Text).FirstOrDefault();
                obj.AddressTypeName = AddressTypeName;

                try
                {                   

                    // Stays null for Phone and Printer, which the two assignments below handle
                    // without a parser.
                    AddrParser _Addr_Parser = null;

                    // Each case hands a parser only the fields that type uses. Fax, Telco_SMS and
                    // Telco share one parser built from Number alone.
                    switch (request.AddressTypeID)
                    {
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Email:
                            // Email combines Address with Format. NullToString is applied to each
                            // field before it reaches the parser.
                            _Addr_Parser = new EmailParser(request.Address.NullToString(), request.Format.NullToString());
                            break;
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Fax:
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Telco_SMS:
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Telco:
                            // All three telephone-style types read only request.Number, never
                            // request.Address.
                            _Addr_Parser = new TelcoParser(request.Number.NullToString());
                            break;
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Http:
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Https:
                            // Address is passed here without NullToString, unlike the credentials
                            // and Format passed alongside it.
                            _Addr_Parser = new UrlParser(request.Address, request.LogonUID.NullToString(), request.LogonPWD.NullToString(), request.Format.NullToString());
                            break;
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Ftp:
                            // Ftp builds its address from Server and Path plus credentials and
                            // Format, and does not read Address.
                            _Addr_Parser = new FileParser(request.Server.NullToString(), request.Path.NullToString(), request.LogonUID.NullToString(), request.LogonPWD.NullToString(), request.Format.NullToString());
                            break;

                    }

                    // The ternary tests Phone first, then Printer, and only then reads the parser.
                    // So Phone and Printer never touch _Addr_Parser. For example, Phone with
                    // Address " abc " gives DisplayAddress "abc".
                    obj.DisplayAddress = request.AddressTypeID == (int)FENNOLIN.BL.Enum.AddressTypes.Phone ? request.Address.Trim() : request.AddressTypeID == (int)FENNOLIN.BL.Enum.AddressTypes.Printer ? request.Printer.Trim() : _Addr_Parser.DisplayAddr;
                    // Uses the same order of tests as the line above, so for Phone and Printer the
                    // canonical address equals the display address.
                    obj.CanonicalAddress = request.AddressTypeID == (int)FENNOLIN.BL.Enum.AddressTypes.Phone ? request.Address.Trim() : request.AddressTypeID == (int)FENNOLIN.BL.Enum.AddressTypes.Printer ? request.Printer.Trim() : _Addr_Parser.CanonicalAddr;

                    return obj;

                }
                catch (GARTEVIOException Ex)
                {

                    throw new Exception();
                }
            }
        }


        //Get Parser
        public class GetParserModel : IRequest
        {
            /// <summary>
            /// The Address slot is shared: Email, Http, Https and Phone all write it. Which meaning
            /// it holds depends on the address type of the request.
            /// </summary>
            public string Address { get; set; }
            public string Format { get; set; }
            public string Telco { get; set; }
            public string Uid { get; set; }
            public string Password { get; set; }
            public string Server { get; set; }
            public string Path { get; set; }
            public string LoginName { get; set; }
            public string Printer { get; set; }
        }

        /// <summary>
        /// Asks for a stored canonical address to be split back into the form fields its
        /// AddressTypeID uses.
        /// </summary>
        public class GetParserQuery : IRequest<GetParserModel>
        {
            public string UserID { get; set; }
            public int AddressTypeID { get; set; }
            public string CanonicalAddress { get; set; }
        }


        /// <summary>
        /// Works in the opposite direction from GetAddressTypeHandler. It builds each parser from
        /// the canonical string alone, then reads the parts back out of it.
        /// </summary>
        public class GetParserHandler : IRequestHandler<GetParserQuery, GetParserModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;

            public GetParserHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;
            }

            /// <summary>
            /// Also runs synchronously. Only the fields for the requested type are set, and every
            /// other field of the returned model stays null.
            /// </summary>
            public async Task<GetParserModel> Handle(GetParserQuery request, CancellationToken cancellationToken)
            {
                var oUserID = request.UserID.ConvertToInt64();
                
                GetParserModel obj = new GetParserModel();

                try
                {
                    AddrParser _Addr_Parser = null;

                    // The canonical address is passed through as it is, with no NullToString,
                    // unlike the form fields in GetAddressTypeHandler.
                    String _addr = request.CanonicalAddress;

                    // Each case casts the new parser to its concrete type to reach members that
                    // AddrParser does not expose.
                    switch (request.AddressTypeID)
                    {
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Email:                            
                            _Addr_Parser = new EmailParser(_addr);
                            // Email returns only the address and the file format taken from the
                            // canonical string.
                            obj.Address = ((EmailParser)_Addr_Parser).Email;
                            obj.Format = ((EmailParser)_Addr_Parser).FileFormat;                            
                            break;
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Fax:
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Telco_SMS:
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Telco:
                            _Addr_Parser = new TelcoParser(_addr);
                            // The telephone-style types fill Telco with the parser's DisplayAddr
                            // rather than a separate part.
                            obj.Telco = _Addr_Parser.DisplayAddr;
                            break;
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Http:
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Https:
                            _Addr_Parser = new UrlParser(_addr);
                            // Http and Https fill Address, Uid, Password and Format from the
                            // parsed URL parts.
                            obj.Address = ((UrlParser)_Addr_Parser).Address;
                            obj.Uid = ((UrlParser)_Addr_Parser).AuthUsr;
                            obj.Password = ((UrlParser)_Addr_Parser).AuthPwd;
                            obj.Format = ((UrlParser)_Addr_Parser).FileFormat;
                            break;
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Ftp:
                            _Addr_Parser = new FileParser(_addr);
                            obj.Server = ((FileParser)_Addr_Parser).Server;
                            obj.Path = ((FileParser)_Addr_Parser).Path;
                            // The parser's LoginName goes into Uid, the field the Http case also
                            // uses. The model's own LoginName property is not set by this handler.
                            obj.Uid = ((FileParser)_Addr_Parser).LoginName;
                            obj.Password = ((FileParser)_Addr_Parser).Password;
                            obj.Format = ((FileParser)_Addr_Parser).FileFormat;
                            break;
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Printer:
                            // Printer and Phone have no parser. The canonical text is returned as
                            // it is, matching how GetAddressTypeHandler stores these two types.
                            obj.Printer = _addr;
                            break;
                        case (int)FENNOLIN.BL.Enum.AddressTypes.Phone:
                            obj.Address = _addr;
                            break;
                        // For an unlisted address type, every field of the returned model stays
                        // null, and no exception is raised.
                        default:
                            break;

                    }

                   // Any GARTEVIOException raised while parsing is caught below and rethrown as a
                   // plain Exception.
                   return obj;

                }
                catch (GARTEVIOException Ex)
                {

                    throw new Exception();
                }
            }
        }

        #endregion


        #region "Save Handler"
        /// <summary>
        /// Result shape that SaveQuery declares through IRequest&lt;SaveQueryModel&gt;. It carries
        /// a result string, the address list, an ID and a validity flag.
        /// </summary>
        public class SaveQueryModel : IRequest
        {
            public string Result { get; set; }
            public List<userProfileAddresses> AddressesList { get; set; }

            public long ID { get; set; }
            public bool Valid { get; set; }
        }
        /// <summary>
        /// Profile fields of a save request. The first ten strings default to String.Empty, so
        /// unset values read as "". The fields from DomainName on default to null.
        /// </summary>
        public class userProfileDetail
        {
            /// <summary>
            /// Starts as String.Empty rather than null, like the nine properties after it.
            /// </summary>
            public string UserName { get; set; } = String.Empty;

            public string Password { get; set; } = String.Empty;

            public string DisplayName { get; set; } = String.Empty;

            public string FirstName { get; set; } = String.Empty;

            public string MiddleName { get; set; } = String.Empty;

            public string LastName { get; set; } = String.Empty;

            public string Description { get; set; } = String.Empty;

            public string CompanyName { get; set; } = String.Empty;

            public string PrimaryAddressID { get; set; } = String.Empty;

            public string PrimaryAddress { get; set; } = String.Empty;

            /// <summary>
            /// No initializer from here on, so these values stay null unless the request sets them.
            /// </summary>
            public string DomainName { get; set; }
            public string UserRole { get; set; }
            public string AuthenticationType { get; set; }
            public string Activate { get; set; }
            public string AddressType { get; set; }
            /// <summary>
            /// An array here, while SaveQueryModel.AddressesList is a List of the same element
            /// type.
            /// </summary>
            public userProfileAddresses[] AddressesList { get; set; }
        }

        /// <summary>
        /// One address row. Every member is a string, including IDs, dates and flags, so consumers
        /// must parse these values themselves.
        /// </summary>
        public class userProfileAddresses
        {
            /// <summary>
            /// AddressTypeID is text here, whereas GetAddressTypeQuery and GetParserQuery take the
            /// same value as an int.
            /// </summary>
            public string AddressID { get; set; }
            public string AddressTypeID { get; set; }
               
            public string AddressTypeName { get; set; }

            /// <summary>
            /// Address, Number, Server, Path, LogonUID, LogonPWD, Format and Printer match the
            /// input fields of GetAddressTypeQuery. CanonicalAddress and DisplayAddress match its
            /// outputs.
            /// </summary>
            public string Address { get; set; }
            public string CanonicalAddress { get; set; }

            public string CompanyName { get; set; }
            public string ContactID { get; set; }


            public string CrDate { get; set; }

            public string DisplayAddress { get; set; }

            public string DisplayName { get; set; }

            public string Format { get; set; }

            public string GroupContactID { get; set; }

            public string GroupListID { get; set; }
            public string IsPrimary { get; set; }

            public string IsRemoved { get; set; }
            public string IsSync { get; set; }

            public string LogonUID { get; set; }

            public string LogonPWD { get; set; }

            public string Number { get; set; }


            public string NOR { get; set; }

            public string NOS { get; set; }

            public string NotifyAddress { get; set; }

            public string Path { get; set; }

            public string Printer { get; set; }


            public string Sequence { get; set; }

            public string Server { get; set; }
        }

        /// <summary>
        /// SMTP relay values, all held as text, each paired with an _IsSet flag.
        /// </summary>
        public class SaveSMTP
        {            

            /// <summary>
            /// Port, timeout and the credential and SSL options are strings, so they are not
            /// checked as numbers or booleans here.
            /// </summary>
            public string SMTPSendServer { get; set; }
            public string SMTPSendPort { get; set; }
            public string SMTPSendDefaultCredential { get; set; }
            public string SMTPSendAuthUsn { get; set; }
            public string SMTPSendAuthPwd { get; set; }
            public string SMTPSendSSL { get; set; }
            public string SMTPSendTimeout { get; set; }
            /// <summary>
            /// Each flag is an independent bool that defaults to false, and nothing in this class
            /// links it to its value. Whoever fills the object must set the flag and the value
            /// together.
            /// </summary>
            public bool SMTPSendServer_IsSet { get; set; }
            public bool SMTPSendPort_IsSet { get; set; }
            public bool SMTPSendDefaultCredential_IsSet { get; set; }
            public bool SMTPSendAuthUsn_IsSet { get; set; }
            public bool SMTPSendAuthPwd_IsSet { get; set; }
            public bool SMTPSendSSL_IsSet { get; set; }
            public bool SMTPSendTimeout_IsSet { get; set; }
        }
        /// <summary>
        /// Domain-wide settings grouped by name prefix: company address, culture, queue, support,
        /// templates, retry delays, attempt counts and user preferences. Every value is a string
        /// paired with an _IsSet flag.
        /// </summary>
        public class SaveGeneralSetting
        {
            public string CompanyName { get; set; }
            public string CompanyAddrStreet1 { get; set; }
            public string CompanyAddrStreet2 { get; set; }
            public string CompanyAddrStreet3 { get; set; }
            public string CompanyAddrCity { get; set; }
            public string CompanyAddrState { get; set; }
            public string CompanyAddrPostal { get; set; }
            public string CompanyAddrCountry { get; set; }

            public string CultureLanguage { get; set; }
            public string CultureDateFormat { get; set; }
            public string CultureTimeFormat { get; set; }
            public string CultureTimeZone { get; set; }

            public string QueuePriority { get; set; }
            public string QueuePriorityDec { get; set; }
            public string GeneralPwdSenderFrm { get; set; }
            public string GeneralNotificationFrm { get; set; }
            public string GeneralDeliveryFrm { get; set; }

            public string SupportComp { get; set; }
            public string SupportAddr { get; set; }
            public string SupportPhone { get; set; }
            public string SupportWebsite { get; set; }
            public string SupportEmailFrm { get; set; }
            public string SupportReqEmail { get; set; }
            public string SupportReqUrl { get; set; }

            public string AuthApprovalUserID { get; set; }
            public string AuthApprovalUserName { get; set; }

            public string SendCtrlTrackMax { get; set; }

            public string TemplateDelivery { get; set; }
            public string TemplateNotifyMSS { get; set; }
            public string TemplateNotifyMSF { get; set; }
            public string TemplateNotifyMRS { get; set; }
            public string TemplateNotifyMRF { get; set; }
            public string TemplateNotifyRRS { get; set; }
            public string TemplateNotifyRRF { get; set; }
            public string TemplateNotifyMAR { get; set; }
            public string TemplateNotifyMFR { get; set; }
            public string TemplateNotifySP { get; set; }
            public string TemplateResetPwd { get; set; }
            public string TemplatePrintMsg { get; set; }
            public string TemplateNotifyAR { get; set; }
            public string TemplateNotifyARS { get; set; }
            public string TemplateNotifyARF { get; set; }
            public string TemplateNotifyMSB { get; set; }

            public string SendXmitRetryDelayFax { get; set; }
            public string SendXmitRetryDelayFaxRaw { get; set; }
            public string SendXmitRetryDelayEmail { get; set; }
            public string SendXmitRetryDelayHttp { get; set; }
            public string SendXmitRetryDelayFtp { get; set; }
            public string SendXmitRetryDelayFile { get; set; }
            public string SendXmitRetryDelayPrinter { get; set; }

            public string SendXmitMxAttemptFax { get; set; }
            public string SendXmitMxAttemptFaxRaw { get; set; }
            public string SendXmitMxAttemptEmail { get; set; }
            public string SendXmitMxAttemptHttp { get; set; }
            public string SendXmitMxAttemptFtp { get; set; }
            public string SendXmitMxAttemptFile { get; set; }
            public string SendXmitMxAttemptPrinter { get; set; }

            public string RenderEmailAttachFormat { get; set; }

            public string UsrPreferPrintSaveFormat { get; set; }

            public string UsrDefaultGridPageSize { get; set; }
            public string UsrDefaultGridRefreshInterval { get; set; }
            public string UsrPreferSendernameFilter { get; set; }

            /// <summary>
            /// The _IsSet flags repeat the value properties above in the same order and grouping,
            /// one flag per value.
            /// </summary>
            public bool CompanyName_IsSet { get; set; }
            public bool CompanyAddrStreet1_IsSet { get; set; }
            public bool CompanyAddrStreet2_IsSet { get; set; }
            public bool CompanyAddrStreet3_IsSet { get; set; }
            public bool CompanyAddrCity_IsSet { get; set; }
            public bool CompanyAddrState_IsSet { get; set; }
            public bool CompanyAddrPostal_IsSet { get; set; }
            public bool CompanyAddrCountry_IsSet { get; set; }

            public bool CultureLanguage_IsSet { get; set; }
            public bool CultureDateFormat_IsSet { get; set; }
            public bool CultureTimeFormat_IsSet { get; set; }
            public bool CultureTimeZone_IsSet { get; set; }

            public bool QueuePriority_IsSet { get; set; }
            public bool QueuePriorityDec_IsSet { get; set; }
            public bool GeneralPwdSenderFrm_IsSet { get; set; }
            public bool GeneralNotificationFrm_IsSet { get; set; }
            public bool GeneralDeliveryFrm_IsSet { get; set; }

            public bool SupportComp_IsSet { get; set; }
            public bool SupportAddr_IsSet { get; set; }
            public bool SupportPhone_IsSet { get; set; }
            public bool SupportWebsite_IsSet { get; set; }
            public bool SupportEmailFrm_IsSet { get; set; }
            public bool SupportReqEmail_IsSet { get; set; }
            public bool SupportReqUrl_IsSet { get; set; }

            public bool AuthApprovalUserID_IsSet { get; set; }
            public bool AuthApprovalUserName_IsSet { get; set; }

            public bool SendCtrlTrackMax_IsSet { get; set; }

            public bool TemplateDelivery_IsSet { get; set; }
            public bool TemplateNotifyMSS_IsSet { get; set; }
            public bool TemplateNotifyMSF_IsSet { get; set; }
            public bool TemplateNotifyMRS_IsSet { get; set; }
            public bool TemplateNotifyMRF_IsSet { get; set; }
            public bool TemplateNotifyRRS_IsSet { get; set; }
            public bool TemplateNotifyRRF_IsSet { get; set; }
            public bool TemplateNotifyMAR_IsSet { get; set; }
            public bool TemplateNotifyMFR_IsSet { get; set; }
            public bool TemplateNotifySP_IsSet { get; set; }
            public bool TemplateResetPwd_IsSet { get; set; }
            public bool TemplatePrintMsg_IsSet { get; set; }
            public bool TemplateNotifyAR_IsSet { get; set; }
            public bool TemplateNotifyARS_IsSet { get; set; }
            public bool TemplateNotifyARF_IsSet { get; set; }
            public bool TemplateNotifyMSB_IsSet { get; set; }

            public bool SendXmitRetryDelayFax_IsSet { get; set; }
            public bool SendXmitRetryDelayFaxRaw_IsSet { get; set; }
            public bool SendXmitRetryDelayEmail_IsSet { get; set; }
            public bool SendXmitRetryDelayHttp_IsSet { get; set; }
            public bool SendXmitRetryDelayFtp_IsSet { get; set; }
            public bool SendXmitRetryDelayFile_IsSet { get; set; }
            public bool SendXmitRetryDelayPrinter_IsSet { get; set; }

            public bool SendXmitMxAttemptFax_IsSet { get; set; }
            public bool SendXmitMxAttemptFaxRaw_IsSet { get; set; }
            public bool SendXmitMxAttemptEmail_IsSet { get; set; }
            public bool SendXmitMxAttemptHttp_IsSet { get; set; }
            public bool SendXmitMxAttemptFtp_IsSet { get; set; }
            public bool SendXmitMxAttemptFile_IsSet { get; set; }
            public bool SendXmitMxAttemptPrinter_IsSet { get; set; }

            public bool RenderEmailAttachFormat_IsSet { get; set; }

            public bool UsrPreferPrintSaveFormat_IsSet { get; set; }

            public bool UsrDefaultGridPageSize_IsSet { get; set; }
            public bool UsrDefaultGridRefreshInterval_IsSet { get; set; }
            public bool UsrPreferSendernameFilter_IsSet { get; set; }
        }

        public partial class SaveFaxSetting
        {
            /// <summary>
            /// Fax and telco settings. Only some values have an _IsSet partner in this declaration.
            /// </summary>
            public string TelcoDialRulesCountryCode { get; set; }
            public string TelcoDialRulesAreaCode { get; set; }

            public string FaxSendDialPrefix { get; set; }
            public string FaxSendDialPrefixRule { get; set; }
            /// <summary>
            /// The _selected and _Selected properties differ in letter case. Bindings must use the
            /// exact spelling of each name.
            /// </summary>
            public string FaxSendDialPrefixRule_selected { get; set; }
            public string FaxSendDialSuffix { get; set; }
            public string FaxSendDialSuffixRule { get; set; }
            public string FaxSendDialSuffixRule_selected { get; set; }

            public string FaxSendLocalCSID { get; set; }
            public string FaxSendLocalCallerID { get; set; }
            public string FaxSendLocalNumber { get; set; }

            public string FaxSendDefaultAddrType { get; set; }

            public string FaxSendNotifyAttachEmail { get; set; }
            public string FaxSendNotifyAttachSizeEmail { get; set; }
            public string FaxSendNotifyAttachSizeEmail_Selected { get; set; }

            public string FaxSendXmitReso { get; set; }
            public string FaxSendXmitReso_selected { get; set; }
            public string FaxSendXmitHeader { get; set; }
            public string FaxSendPageCountLimit { get; set; }
            public string SendCtrlUsrXsactLimit { get; set; }

            public string FaxRecvAllowPartial { get; set; }

            public string FaxRecvFwdAttachEmail { get; set; }
            public string FaxRecvFwdAttachSizeEmail_Selected { get; set; }
            public string FaxRecvFwdAttachSizeEmail { get; set; }

            public string FaxRecvUnassignedUser { get; set; }

            public string UsrDefaultCP { get; set; }
            public string UsrDefaultCP_Selected { get; set; }

            /// <summary>
            /// Flags run only as far as SendCtrlUsrXsactLimit. FaxRecv values, UsrDefaultCP and the
            /// _selected or _Selected values have no flag in this declaration.
            /// </summary>
            public bool TelcoDialRulesCountryCode_IsSet { get; set; }
            public bool TelcoDialRulesAreaCode_IsSet { get; set; }

            public bool FaxSendDialPrefix_IsSet { get; set; }
            public bool FaxSendDialPrefixRule_IsSet { get; set; }
            public bool FaxSendDialSuffix_IsSet { get; set; }
            public bool FaxSendDialSuffixRule_IsSet { get; set; }

            public bool FaxSendLocalCSID_IsSet { get; set; }
            public bool FaxSendLocalCallerID_IsSet { get; set; }
            public bool FaxSendLocalNumber_IsSet { get; set; }

            public bool FaxSendDefaultAddrType_IsSet { get; set; }

            public bool FaxSendNotifyAttachEmail_IsSet { get; set; }
            public bool FaxSendNotifyAttachSizeEmail_IsSet { get; set; }

            public bool FaxSendXmitReso_IsSet { get; set; }
            public bool FaxSendXmitHeader_IsSet { get; set; }
            public bool FaxSendPageCountLimit_IsSet { get; set; }
            public bool SendCtrlUsrXsactLimit_IsSet { get; set; }
        }
        /// <summary>
        /// Save request that groups the profile, each settings section, permissions, SMTP relay and
        /// Exchange integration into one message. MediatR returns a SaveQueryModel for it.
        /// </summary>
        public class SaveQuery : IRequest<SaveQueryModel>
        {
            public userProfileDetail userProfile { get; set; }
            public SaveGeneralSetting generalSetting { get; set; }
            public SaveFaxSetting faxSetting { get; set; }
            /// <summary>
            /// Written with its full namespace path, this type is nested in ManageUser, like the
            /// other classes here.
            /// </summary>
            public Admin.DomainManagement.ManageUser.SavePermission Permission { get; set; }

            public SaveSMTP SMTPRelay { get; set; }

            public SaveExchangeIntegration ExchangeIntegration { get; set; }

            /// <summary>
            /// Action is a plain int, while ID, DomainID and UserID are strings that a handler must
            /// convert.
            /// </summary>
            public int Action { get; set; }

            public string ID { get; set; }
            public string DomainID { get; set; }
            public string UserID { get; set; }

            public string XmlDefaultFilePath { get; set; }
        }
    }
    #endregion
}
