/*
 * Answers MediatR queries for domain and user administration, each with a request class, a result
 * class and a handler. The domain query reads the delegation permission and the preferred file
 * format from the domain's config lists. The active-user query turns dynamic user rows into grid
 * records and looks up each role name in a role list. The profile query loads one user and maps
 * its contact addresses. Dictionaries from GetUserDataSources pass through ConvertDataSourcesToXml
 * and XmlItems.BuildConfigType to become select-list sources; handlers read Lists[0], then
 * Lists[1], in the order of the RetrieveTypes they request.
 */
using WelsaRix.Web.Localization;
using FluentValidation;
using FENNOLIN.BL.Data;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.WebPages;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    using User = FENNOLIN.Entity.Dir.User;
    public partial class ManageUser
    {
        /// <summary>
        /// Turns each dictionary entry into an Item, passing the entry's value as the first
        /// argument and its key as the second, in the dictionary's own enumeration order. A null
        /// dictionary throws on Count, and a null value throws when ToString is called on it.
        /// </summary>
        public List<Item> ConvertDataSourcesToXml(IDictionary entry)
        {
            List<Item> items = new List<Item>();
            // Only a non-empty dictionary is converted; an empty dictionary yields an empty list.
            if (entry.Count > 0)
            {
                foreach (System.Collections.DictionaryEntry p in entry)
                {
                    items.Add(new Item(p.Value.ToString(), p.Key.ToString()));
                }
            }
            return items;
        }

        /// <summary>
        /// Returns a new UserConfig holding only IsSet and ConfigValue from obj; no other property
        /// is carried over, and a null obj throws.
        /// </summary>
        public UserConfig UserConfigModelSet(UserConfig obj)
        {
            return new UserConfig
            {
                IsSet = obj.IsSet,
                ConfigValue = obj.ConfigValue,
            };

        }

        /// <summary>
        /// Builds the view model for one setting: a null userConfig gives an empty Value and IsSet
        /// false, so the view has no null to handle. Source is set only when items is passed;
        /// otherwise it keeps the UserConfigModel default.
        /// </summary>
        private UserConfigModel UserConfigData(UserConfig userConfig, XmlItems items = null)
        {
            UserConfigModel userConfigModel = new UserConfigModel();

            if (userConfig == null) { userConfigModel.Value = ""; userConfigModel.IsSet = false; }
            else
            {
                userConfigModel.Value = userConfig.ConfigValue;
                userConfigModel.IsSet = userConfig.IsSet;
            }
            if (items != null) { userConfigModel.Source = items.Items; }

            return userConfigModel;
        }

        #region Modify Domain
        /// <summary>
        /// Result of Query: the message-delegation setting and the preferred file format for one
        /// domain.
        /// </summary>
        public class Model : IRequest
        {
            public ConfigType<string, bool> AllowMsgDelegate { get; set; }
            /// <summary>
            /// Defaults to PDF for a freshly constructed Model; the query handler overwrites it
            /// from the domain's DomainSetting config.
            /// </summary>
            public ConversionUtils.FormatFile DomainPreferFileFormat { get; set; } = ConversionUtils.FormatFile.PDF;
        }

        /// <summary>
        /// DomainId is a string and is parsed in the handler, so a non-numeric value does not fail
        /// at binding time.
        /// </summary>
        public class Query : IRequest<Model>
        {
            public string DomainId { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Marked async but awaits nothing, so the whole lookup runs synchronously and the
            /// returned task is already complete.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // TryParse leaves vDomainId at 0 when DomainId is null, empty or non-numeric (for
                // example "abc"), so the config lists for id 0 are read and no exception is
                // raised.
                long vDomainId = 0;
                Int64.TryParse(request.DomainId, out vDomainId);

                // DomainPermission and DomainSetting config lists are read separately; the delegation flag is
                // looked up in the DomainPermission list and the preferred file format in the DomainSetting list.
                var domainPermissions = _objRetrieval.GetDomainConfigList(DomainConfigType.DomainPermission, vDomainId);
                var domainSettings = _objRetrieval.GetDomainConfigList(DomainConfigType.DomainSetting, vDomainId);

                // Upper-casing the ConfigID makes the match case-insensitive, so
                // "domain.delegation.allow" also matches. Find returns the first match or null,
                // and an entry whose ConfigID is null would throw here.
                var DomainDelegationAllow = domainPermissions.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOMAIN.DELEGATION.ALLOW"));
                // Same lookup in the DomainSetting list; a found value goes through
                // ConversionUtils.EnumFileFormat below.
                var DomainPreferFileFormat = domainSettings.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.PREFER.FILE.FORMAT"));

                // A missing entry gives an empty delegation setting and the PDF file format.
                return new Model()
                {
                    AllowMsgDelegate = DomainDelegationAllow.BuildConfigType(),
                    DomainPreferFileFormat = DomainPreferFileFormat == null ? ConversionUtils.FormatFile.PDF : ConversionUtils.EnumFileFormat(DomainPreferFileFormat.ConfigValue),
                };
            }
        }
        #endregion

        #region Active User List
        /// <summary>
        /// UserID selects whose role list is loaded for the name lookup; DomainID selects which
        /// users appear in the grid.
        /// </summary>
        public class ActiveUserQuery : IRequest<ActiveUserModel>
        {
            public string UserID { get; set; }
            public string DomainID { get; set; }
        }

        /// <summary>
        /// Result of ActiveUserQuery; Total is computed from Records, so it equals the number of
        /// grid rows.
        /// </summary>
        public class ActiveUserModel : IRequest
        {
            public int Total { get; set; }
            public IQueryable<ActiveUserRecord> Records { get; set; }
        }

        /// <summary>
        /// One grid row; every field is the string form of a column from the user row, except
        /// RoleName and IsExternalAuth, which are derived.
        /// </summary>
        public class ActiveUserRecord : IRequest //Model is in IQueryable
        {
            public string UserID { get; set; }
            public string UserName { get; set; }
            public string DisplayName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string LastName { get; set; }
            public string CompName { get; set; }
            public string DomainID { get; set; }
            public string DomainName { get; set; }
            public string RoleID { get; set; }
            public string RoleName { get; set; }
            /// <summary>
            /// Holds the raw string form of the row's active flag, unlike IsExternalAuth, which is
            /// mapped to "Yes", "No" or "".
            /// </summary>
            public string IsUserActive { get; set; }
            public string IsMultipleLogin { get; set; }
            public string IsExternalAuth { get; set; }
            public string UserStatusType { get; set; }
            public string UserRoleType { get; set; }
            public string InboundRoute { get; set; }
        }

        public class ActiveUserHandler : IRequestHandler<ActiveUserQuery, ActiveUserModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;


            public ActiveUserHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            public async Task<ActiveUserModel> Handle(ActiveUserQuery request, CancellationToken cancellationToken)
            {
                // Convert.ToInt64 returns 0 for a null string but throws FormatException for
                // non-numeric text, unlike the TryParse used by QueryHandler.
                long userId = Convert.ToInt64(request.UserID);
                long vDomainId = Convert.ToInt64(request.DomainID);
                // Only the role list is requested, so Lists[0] below is the role dictionary.
                List<RetrieveTypes> list = new List<RetrieveTypes>() { RetrieveTypes.DomainRoleList };

                // Rows come back as dynamic objects and are read as IDictionary<string, object> in
                // the projection below.
                IEnumerable<dynamic> Data = _gridRetrieval.GetUserDt(vDomainId, "");

                List<IDictionary> Lists = FENNOLIN.BL.Data.DataRetrieval.GetUserDataSources(userId, list);
                ManageUser rt = new ManageUser();

                // The role dictionary becomes Items, and RoleXML.Source then holds the select-list
                // entries whose Value is compared with each row's xRoleID.
                XmlItems XmlItems1 = new XmlItems() { Items = rt.ConvertDataSourcesToXml(Lists[0]) };

                ConfigType<string, IEnumerable<SelectListItem>> RoleXML = XmlItems1.BuildConfigType();
                // Captured by the projection below and overwritten for each row; the initial empty
                // list is never read.
                List<SelectListItem> RoleList = new List<SelectListItem>();

                //Grid
                IQueryable<ActiveUserRecord> q = Data.Select(x =>
                {
                    // Each dynamic row is cast to a string-keyed dictionary. A row missing any of
                    // the x-prefixed columns throws KeyNotFoundException, and a null column value
                    // throws when ToString is called.
                    var item = (IDictionary<string, object>)x;
                    ActiveUserRecord UserProfile = new ActiveUserRecord()
                    {
                        UserID = (item["xUserID"]).ToString(),
                        UserName = (item["xUserName"]).ToString(),
                        DisplayName = (item["xDisplayName"]).ToString(),
                        FirstName = (item["xFirstName"]).ToString(),
                        MiddleName = (item["xMiddleName"]).ToString(),
                        LastName = (item["xLastName"]).ToString(),
                        CompName = (item["xCompName"]).ToString(),
                        DomainID = (item["xDomainID"]).ToString(),
                        DomainName = (item["xDomainName"]).ToString(),
                        RoleID = (item["xRoleID"]).ToString(),
                    };
                    // Scans the whole role list for every row, matching on the string form of
                    // xRoleID, so a role id of 5 matches only an entry whose Value is "5".
                    RoleList = RoleXML.Source.Where(p => p.Value == (item["xRoleID"]).ToString()).ToList();

                    // The role name is left empty when the user's xRoleID has no match in the
                    // role list.
                    UserProfile.RoleName = RoleList.Count > 0 ? RoleList[0].Text : "";
                        UserProfile.IsUserActive = (item["xIsUserActive"]).ToString();
                        UserProfile.IsMultipleLogin = (item["xIsMultipleLogin"]).ToString();
                        // The flag column is mapped by ExternalAuth, so "1" shows as "Yes", "0" as
                        // "No" and anything else as an empty string.
                        UserProfile.IsExternalAuth = (ExternalAuth((item["xIsExternalAuth"]).ToString()));
                        UserProfile.UserStatusType = (item["xUserStatusType"]).ToString();
                        UserProfile.UserRoleType = (item["xUserRoleType"]).ToString();
                        UserProfile.InboundRoute = (item["xInboundRoute"]).ToString();
                        return UserProfile;
                }).AsQueryable();

                // Select is deferred, so q.Count() runs the projection once to set Total, and each
                // later enumeration of Records runs it again over Data.
                return new ActiveUserModel()
                {
                    Records = q,
                    Total = q.Count(),
                };
            }
            /// <summary>
            /// Joins the folder, a backslash, the name and ".xml"; for example "Data" and "Roles"
            /// give "Data\Roles.xml", which XmlFile.Load reads as XmlItems.
            /// </summary>
            private XmlItems GetXmlByName(string defaultPath, string name)
            {
                return XmlFile.Load<XmlItems>(defaultPath + "\\" + name + ".xml");
            }
            /// <summary>
            /// Only the exact strings "0" and "1" are recognised; "true", " 1" or null all give an
            /// empty string.
            /// </summary>
            private string ExternalAuth(string ExternalAuthValue)
            {
                string value = "";
                if (ExternalAuthValue == "0")
                {
                    value = "No";
                }else if (ExternalAuthValue == "1")
                {
                    value = "Yes";
                }
                return value;
            }
        }

        #endregion

        #region User Profile Modify
        /// <summary>
        /// UserID is parsed with Convert.ToInt64 in the handler, so null gives 0 and non-numeric
        /// text throws.
        /// </summary>
        public class UserProfileQuery : IRequest<UserProfileModel>
        {
            public string UserID { get; set; } 
        }

        /// <summary>
        /// Each select-list source (UserRole, PreferAddressTypeID) is paired with a _Selected
        /// string holding the user's current id, which the view uses to preselect an entry.
        /// </summary>
        public class UserProfileModel : IRequest
        {
            public long UserId { get; set; }
            public string UserName { get; set; }
            public string PasswordX { get; set; }
            public byte[] Password { get; set; }

            public ConfigType<string, IEnumerable<SelectListItem>> UserRole { get; set; }
            public string RoleID_Selected { get; set; }
            public string IsMultipleLogin { get; set; }
            public string IsExternalAuth { get; set; }
            public string IsUserActive { get; set; }
            public string DisplayName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string LastName { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> PreferAddressTypeID { get; set; }
            public string PreferAddressTypeID_Selected { get; set; }
            public string Description { get; set; }

            
            /// <summary>
            /// PrimaryRecords holds only addresses flagged IsPrimary, while Records holds all of
            /// them. Both lists stay null and Total stays 0 when the user has no addresses.
            /// </summary>
            public List<PrimaryContactAddress> PrimaryRecords { get; set; }
            public string PrimarySelectedValue { get; set; }

            public List<UserProfile_ContactAddress> Records { get; set; }
            public int Total { get; set; }

        }

        /// <summary>
        /// A contact address extended with the display name of its address type, resolved from the
        /// address-type list.
        /// </summary>
        public class UserProfile_ContactAddress : ContactAddress
        {
            public string AddressTypeName { get; set; }
        }

        /// <summary>
        /// Value and Text form one select-list option for a primary address: its AddressID and its
        /// DisplayAddress.
        /// </summary>
        public class PrimaryContactAddress
        {
            public long Value { get; set; }//AddressID
            public string Text { get; set; }//Primary Text
        }
        public class UserRoleModel
        {
            public string RoleID { get; set; }
            public string RoleName { get; set; }
        }

        public class UserProfileHandler : IRequestHandler<UserProfileQuery, UserProfileModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IUserManager _userManager;


            public UserProfileHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IUserManager userManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _userManager = userManager;
            }

            public async Task<UserProfileModel> Handle(UserProfileQuery request, CancellationToken cancellationToken)
            {

                long userId = Convert.ToInt64(request.UserID);
                // A null result would throw at the first property read below; UserContact and its
                // AddressList are also dereferenced without checks.
                User UserData = _objRetrieval.GetUser(userId);


                // The order here fixes the indexes used below: Lists[0] is read as roles and
                // Lists[1] as address types.
                List<RetrieveTypes> list = new List<RetrieveTypes>() { RetrieveTypes.DomainRoleList, RetrieveTypes.AddrListTypes };
                List<IDictionary> Lists = FENNOLIN.BL.Data.DataRetrieval.GetUserDataSources(userId, list);

                UserProfileModel userModel = new UserProfileModel();
                ManageUser rt = new ManageUser();
                XmlItems XmlItems1 = new XmlItems() { Items = rt.ConvertDataSourcesToXml(Lists[0]) };
                XmlItems XmlItems2 = new XmlItems() { Items = rt.ConvertDataSourcesToXml(Lists[1]) };

                userModel.UserId = UserData.UserID;
                userModel.UserName = UserData.UserName;
                userModel.PasswordX = UserData.PasswordX;
                userModel.Password = UserData.Password;
                userModel.UserRole = XmlItems1.BuildConfigType();
                // Numeric and boolean fields are stored as strings so they can be compared with
                // select-list values, which are strings.
                userModel.RoleID_Selected = UserData.RoleID.ToString();
                userModel.IsMultipleLogin = UserData.IsMultipleLogin.ToString();
                userModel.IsExternalAuth = UserData.IsExternalAuth.ToString();
                userModel.IsUserActive = UserData.IsUserActive.ToString();
                userModel.DisplayName = UserData.UserContact.DisplayName;
                userModel.FirstName = UserData.UserContact.FirstName;
                userModel.MiddleName = UserData.UserContact.MiddleName;
                userModel.LastName = UserData.UserContact.LastName;
                userModel.PreferAddressTypeID = XmlItems2.BuildConfigType();
                userModel.PreferAddressTypeID_Selected = UserData.UserContact.PreferAddressTypeID.ToString();
                userModel.Description = UserData.Description;

                // Guards the address mapping; with no addresses the records, primary records and
                // Total keep their defaults.
                if (UserData.UserContact.AddressList.Count() > 0)
                {
                    List<UserProfile_ContactAddress> Items = new List<UserProfile_ContactAddress>();
                    List<PrimaryContactAddress> PrimaryItems = new List<PrimaryContactAddress>();
                    var Data = UserData.UserContact.AddressList;

                    foreach (var p in Data)
                    {
                        UserProfile_ContactAddress userProfile_ContactAddress = new UserProfile_ContactAddress();
                        PrimaryContactAddress primaryContactAddress = new PrimaryContactAddress();

                        userProfile_ContactAddress.AddressID = (p).AddressID;
                        userProfile_ContactAddress.AddressTypeID = (p).AddressTypeID;
                        // Finds the type name by comparing the address's AddressTypeID, as a
                        // string, with each option's Value. If no option matches, ListResults[0]
                        // throws ArgumentOutOfRangeException, so every address type must appear in
                        // the address-type list.
                        List<SelectListItem> ListResults = userModel.PreferAddressTypeID.Source.Where(q => q.Value == userProfile_ContactAddress.AddressTypeID.ToString()).ToList();
                        userProfile_ContactAddress.AddressTypeName = ListResults[0].Text;
                        userProfile_ContactAddress.CanonicalAddress = (p).CanonicalAddress;
                        userProfile_ContactAddress.CompanyName = (p).CompanyName;
                        userProfile_ContactAddress.ContactID = (p).ContactID;
                        userProfile_ContactAddress.CrDate = (p).CrDate;
                        userProfile_ContactAddress.DisplayAddress = (p).DisplayAddress;
                        userProfile_ContactAddress.DisplayName = (p).DisplayName;
                        userProfile_ContactAddress.GroupContactID = (p).GroupContactID;
                        userProfile_ContactAddress.GroupListID = (p).GroupListID;
                        userProfile_ContactAddress.IsPrimary = (p).IsPrimary;
                        userProfile_ContactAddress.IsRemoved = (p).IsRemoved;
                        userProfile_ContactAddress.IsSync = (p).IsSync;
                        userProfile_ContactAddress.NOR = (p).NOR;
                        userProfile_ContactAddress.NOS = (p).NOS;
                        userProfile_ContactAddress.NotifyAddress = (p).NotifyAddress;
                        userProfile_ContactAddress.Sequence = (p).Sequence;
                        Items.Add(userProfile_ContactAddress);

                        // Only primary addresses become options in the primary-address list; a
                        // user with several primaries gets one option for each.
                        if (userProfile_ContactAddress.IsPrimary == true)
                        {
                            primaryContactAddress.Text = userProfile_ContactAddress.DisplayAddress;
                            primaryContactAddress.Value = userProfile_ContactAddress.AddressID;
                            PrimaryItems.Add(primaryContactAddress);
                        }
                    }
                    userModel.PrimaryRecords = PrimaryItems;
                    userModel.Records = Items;
                    // Counts AddressList again, so Total equals Records.Count.
                    userModel.Total = UserData.UserContact.AddressList.Count();
                }

                return userModel;
            }

            /// <summary>
            /// Builds the path the same way as the grid handler's helper: folder, backslash, name,
            /// ".xml".
            /// </summary>
            private XmlItems GetXmlByName(string defaultPath, string name)
            {
                return XmlFile.Load<XmlItems>(defaultPath + "\\" + name + ".xml");
            }
        }
        #endregion

        #region General Setting
        /// <summary>
        /// XmlDefaultFilePath carries the folder that GetXmlByName-style helpers combine with a
        /// file name.
        /// </summary>
        public class GeneralSettingQuery : IRequest<GeneralSettingModel>
        {
            public string UserID { get; set; }
            public string DomainID { get; set; }
            public string XmlDefaultFilePath { get; set; }
        }

        /// <summary>
        /// Each setting is a UserConfigModel carrying the value, whether it is set, and an optional
        /// list of choices, as built by UserConfigData. AuthApprovalUserName is a plain string
        /// beside the AuthApprovalUserID setting.
        /// </summary>
        public class GeneralSettingModel : IRequest
        {
            public string DomainId { get; set; }
            public int Action { get; set; }

            public UserConfigModel CompanyName { get; set; }
            public UserConfigModel CompanyAddrStreet1 { get; set; }
            public UserConfigModel CompanyAddrStreet2 { get; set; }
            public UserConfigModel CompanyAddrStreet3 { get; set; }
            public UserConfigModel CompanyAddrCity { get; set; }
            public UserConfigModel CompanyAddrState { get; set; }
            public UserConfigModel CompanyAddrPostal { get; set; }
            public UserConfigModel CompanyAddrCountry { get; set; }
            public UserConfigModel CultureLanguage { get; set; }
            public UserConfigModel CultureDateFormat { get; set; }
            public UserConfigModel CultureTimeFormat { get; set; }
            public UserConfigModel CultureTimeZone { get; set; }
            public UserConfigModel QueuePriority { get; set; }
            public UserConfigModel QueuePriorityDec { get; set; }
            public UserConfigModel GeneralPwdSenderFrm { get; set; }
            public UserConfigModel GeneralNotificationFrm { get; set; }
            public UserConfigModel GeneralDeliveryFrm { get; set; }
            public UserConfigModel SupportComp { get; set; }
            public UserConfigModel SupportAddr { get; set; }
            public UserConfigModel SupportPhone { get; set; }
            public UserConfigModel SupportWebsite { get; set; }
            public UserConfigModel SupportEmailFrm { get; set; }
            public UserConfigModel SupportReqEmail { get; set; }
            public UserConfigModel SupportReqUrl { get; set; }
            public UserConfigModel AuthApprovalUserID { get; set; }
            public string AuthApprovalUserName { get; set; }
            public UserConfigModel SendCtrlTrackMax { get; set; }
            public UserConfigModel TemplateDelivery { get; set; }
            public UserConfigModel TemplateNotifyMSS { get; set; }
            public UserConfigModel TemplateNotifyMSF { get; set; }
            public UserConfigModel TemplateNotifyMRS { get; set; }
            public UserConfigModel TemplateNotifyMRF { get; set; }
            public UserConfigModel TemplateNotifyRRS { get; set; }
            public UserConfigModel TemplateNotifyRRF { get; set; }
            public UserConfigModel TemplateNotifyMAR { get; set; }
            public UserConfigModel TemplateNotifyMFR { get; set; }
            public UserConfigModel TemplateNotifySP { get; set; }
            public UserConfigModel TemplateResetPwd { get; set; }
            public UserConfigModel TemplatePrintMsg { get; set; }
            public UserConfigModel TemplateNotifyAR { get; set; }
            public UserConfigModel TemplateNotifyARS { get; set; }
            public UserConfigModel TemplateNotifyARF { get; set; }
            public UserConfigModel TemplateNotifyMSB { get; set; }
            public UserConfigModel SendXmitRetryDelayFax { get; set; }
            public UserConfigModel SendXmitRetryDelayFaxRaw { get; set; }
            public UserConfigModel SendXmitRetryDelayEmail { get; set; }
            public UserConfigModel SendXmitRetryDelayHttp { get; set; }
            public UserConfigModel SendXmitRetryDelayFtp { get; set; }
            public UserConfigModel SendXmitRetryDelayFile { get; set; }
            public UserConfigModel SendXmitRetryDelayPrinter { get; set; }
            public UserConfigModel SendXmitMxAttemptFax { get; set; }
            public UserConfigModel SendXmitMxAttemptFaxRaw { get; set; }
            public UserConfigModel SendXmitMxAttemptEmail { get; set; }
            public UserConfigModel SendXmitMxAttemptHttp { get; set; }
            public UserConfigModel SendXmitMxAttemptFtp { get; set; }
            public UserConfigModel SendXmitMxAttemptFile { get; set; }
            public UserConfigModel SendXmitMxAttemptPrinter { get; set; }
            public UserConfigModel RenderEmailAttachFormat { get; set; }
            public UserConfigModel UsrPreferPrintSaveFormat { get; set; }
            public UserConfigModel UsrDefaultGridPageSize { get; set; }
            public UserConfigModel UsrDefaultGridRefreshInterval { get; set; }
            public UserConfigModel UsrPreferSendernameFilter { get; set; }
        }

        public partial class GeneralSettingHandler : IRequestHandler<GeneralSettingQuery, GeneralSettingModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;

            /// <summary>
            /// Only stores the injected services; no lookups happen at construction.
            /// </summary>
            public GeneralSettingHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }
        }
        #endregion
    }
}
