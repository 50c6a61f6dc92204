/*
 * Builds the general-settings view model for one user in one domain. Handle reads the user's
 * config entries once, then loads option lists from several places: general and domain data
 * sources, localized XML strings, and XML files under the request's default folder. It finds each
 * setting by its upper-cased key and hands it to ManageUser.UserConfigData, with the matching
 * option list when the field is a choice. The two attachment-format fields are then rewritten to
 * "true", "false" or "" strings. FaxSettingQuery and FaxSettingModel define the request and result
 * shapes used for fax settings through MediatR.
 */
using WelsaRix.Web.Localization;
using FENNOLIN.BL;
using FENNOLIN.BL.Data;
using FENNOLIN.BL.UT;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.Migration;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public partial class ManageUser
    {
        public partial class GeneralSettingHandler : IRequestHandler<GeneralSettingQuery, GeneralSettingModel>
        {
            /// <summary>
            /// MediatR calls this for a GeneralSettingQuery. The method has no await and does all
            /// of its work synchronously before returning the filled model. Every field comes from
            /// the single userConfig list fetched at the start, so a setting missing from that list
            /// gives a null entry to UserConfigData rather than causing a second lookup.
            /// </summary>
            public async Task<GeneralSettingModel> Handle(GeneralSettingQuery request, CancellationToken cancellationToken)
            {
                // Convert.ToInt64 turns a null string into 0 and throws FormatException on
                // non-numeric text, so a malformed DomainID or UserID fails here before any data
                // is read.
                var domId = Convert.ToInt64(request.DomainID);
                var userID = Convert.ToInt64(request.UserID);
                // This is the user's full config list, and every Find below searches it. It is
                // loaded once so the many key lookups don't each go back to storage.
                var userConfig = _objRetrieval.GetUserConfigList(userID);
                // The code below reads result 0 as the company country data and result 1 as the
                // country list, which ties those indexes to the order of these Add calls. Swapping
                // the calls would feed each list into the other field.
                var retrieveList = new List<RetrieveTypes>();
                retrieveList.Add(RetrieveTypes.Data_Source_Company_Country);
                retrieveList.Add(RetrieveTypes.Data_Source_Country_List);
                var userControlSettingList = FENNOLIN.BL.Data.DataRetrieval.GetGeneralDataSources(userID,retrieveList,null);
                // Result 0 goes through Localize.PriorityList before XML conversion, and the
                // output is the option list for QueuePriority rather than for a country field.
                var xmlCountriesQueuePriority = ConversionUtils.ConvertDataSourcesToXml(Extension.Localize.PriorityList(userControlSettingList[0]), null, "");
                // The raw country list becomes the option list for CompanyAddrCountry.
                var xmlCountriesList = ConversionUtils.ConvertDataSourcesToXml(userControlSettingList[1], null, "");
                retrieveList = new List<RetrieveTypes>();
                retrieveList.Add(RetrieveTypes.Locale_Culture_Language);
                retrieveList.Add(RetrieveTypes.Locale_Date_Format);
                FENNOLIN.BL.Data.DataRetrieval.GetUserDataSources(userID, retrieveList);
                retrieveList = new List<RetrieveTypes>();
                retrieveList.Add(RetrieveTypes.Locale_TimeZone);
                FENNOLIN.BL.Data.DataRetrieval.GetUserDataSources(userID, retrieveList);
                // Localize these Item Values
                var xmlCulltureLanguage = FENNOLIN.DL.XML.XMLString.Load<XmlItems>(Extension.Localize.CultureXml());
                var xmlDateFormat = FENNOLIN.DL.XML.XMLString.Load<XmlItems>(Extension.Localize.DateFormatXml());
                var xmlTimeFormat = FENNOLIN.DL.XML.XMLString.Load<XmlItems>(Extension.Localize.TimeFormatXml());
                var xmlTimeZone = FENNOLIN.DL.XML.XMLString.Load<XmlItems>(Extension.Localize.TimeZoneXml());

                // Loads MaxAttempt.xml from the request's default folder. This one list is shared
                // by SendCtrlTrackMax and all seven SendXmitMxAttempt fields, so editing the file
                // changes the choices for all of them.
                var xmlMaxAttemptTrack = ConversionUtils.GetXmlByName(request.XmlDefaultFilePath, "MaxAttempt");
                // GridPageSize.xml from the same folder supplies the choices for the user's
                // default grid page size.
                var xmlGridPageSize = ConversionUtils.GetXmlByName(request.XmlDefaultFilePath, "GridPageSize");
                // Refresh-interval and sender-filter choices come from localized XML strings, not
                // from files in the default folder.
                var xmlGridRefreshInterval = FENNOLIN.DL.XML.XMLString.Load<XmlItems>(Extension.Localize.RefreshIntervalXml());
                var xmlSenderFilter = FENNOLIN.DL.XML.XMLString.Load<XmlItems>(Extension.Localize.SenderFilterXml());
                var retrieveType = RetrieveTypes.Data_Source_Template_List;
                // Templates are fetched per domain (domId) as well as per user. The one converted
                // list below serves as the option list for every TEMPLATE.* field.
                var template_DropDownList = FENNOLIN.BL.Data.DataRetrieval.GetDomainDataSources(userID, retrieveType, domId);
                var xmlTemplateList = ConversionUtils.ConvertDataSourcesToXml(template_DropDownList, null, "");

                // Find returns the first entry whose key matches after upper-casing, so
                // "company.name" and "COMPANY.NAME" both match, and a duplicate key after the
                // first is ignored. When no entry matches, Find returns null. An entry whose
                // ConfigID is null would throw in ToUpperInvariant and stop the whole lookup.
                var CompanyName = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.NAME"));
                var CompanyAddrStreet1 = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.STREET1"));
                var CompanyAddrStreet2 = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.STREET2"));
                var CompanyAddrStreet3 = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.STREET3"));
                var CompanyAddrCity = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.CITY"));
                var CompanyAddrState = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.STATE"));
                var CompanyAddrPostal = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.POSTAL"));
                var CompanyAddrCountry = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.COUNTRY"));
                var CultureLanguage = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("CULTURE.LANGUAGE"));
                var CultureDateFormat = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("CULTURE.DATE.FORMAT"));
                var CultureTimeFormat = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("CULTURE.TIME.FORMAT"));
                var CultureTimeZone = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("CULTURE.TIME.ZONE"));
                var QueuePriority = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("QUEUE.PRIORITY"));
                var QueuePriorityDec = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("QUEUE.PRIORITY.DECREMENT"));
                var GeneralPwdSenderFrm = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("GENERAL.PWD.SENDER.FROM"));
                var GeneralNotificationFrm = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("GENERAL.NOTIFICATION.FROM"));
                var GeneralDeliveryFrm = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("GENERAL.DELIVERY.FROM"));
                var SupportComp = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.COMPANY"));
                var SupportAddr = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.ADDRESS"));
                var SupportPhone = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.PHONE"));
                var SupportWebsite = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.WEBSITE"));
                var SupportEmailFrm = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.EMAIL.FROM"));
                var SupportReqEmail = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.REQUEST.EMAIL"));
                var SupportReqUrl = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.REQUEST.URL"));
                // The approval user ID is passed as plain config data with no option list, so it
                // is shown as stored.
                var AuthApprovalUserID = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("AUTH.APPROVAL.USER.ID"));
                var SendCtrlTrackMax = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.TRACK.MAX"));
                // Every template key from here to TEMPLATE.NOTIFY.MSB is later paired with the
                // same xmlTemplateList.
                var TemplateDelivery = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.DELIVERY"));
                var TemplateNotifyMSS = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MSS"));
                var TemplateNotifyMSF = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MSF"));
                var TemplateNotifyMRS = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MRS"));
                var TemplateNotifyMRF = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MRF"));
                var TemplateNotifyRRS = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.RRS"));
                var TemplateNotifyRRF = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.RRF"));
                var TemplateNotifyMAR = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MAR"));
                var TemplateNotifyMFR = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MFR"));
                var TemplateNotifySP = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.SP"));
                // TEMPLATE.NOTIFY.RP is assigned to the model's TemplateResetPwd property, not to
                // a property named after the key, so searching by key name alone will miss that
                // assignment.
                var TemplateNotifyRP = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.RP"));
                var TemplatePrintMsg = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.PRINT.MSG"));
                var TemplateNotifyAR = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.AR"));
                var TemplateNotifyARS = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.ARS"));
                var TemplateNotifyARF = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.ARF"));
                var TemplateNotifyMSB = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MSB"));
                // Each channel's retry-delay key ends in a numeric suffix. The variable names pair
                // them as follows: _1 Email, _2 Fax, _3 Http, _4 Ftp, _5 File, _6 Printer, _9
                // FaxRaw. The MX_ATTEMPT keys below use the same pairing.
                var SendXmitRetryDelayFax = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_2"));
                var SendXmitRetryDelayFaxRaw = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_9"));
                var SendXmitRetryDelayEmail = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_1"));
                var SendXmitRetryDelayHttp = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_3"));
                var SendXmitRetryDelayFtp = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_4"));
                var SendXmitRetryDelayFile = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_5"));
                var SendXmitRetryDelayPrinter = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_6"));
                // Max-attempt keys take the same suffixes as the retry-delay keys. Unlike the
                // delays, they are later paired with the MaxAttempt option list.
                var SendXmitMxAttemptFax = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_2"));
                var SendXmitMxAttemptFaxRaw = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_9"));
                var SendXmitMxAttemptEmail = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_1"));
                var SendXmitMxAttemptHttp = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_3"));
                var SendXmitMxAttemptFtp = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_4"));
                var SendXmitMxAttemptFile = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_5"));
                var SendXmitMxAttemptPrinter = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_6"));
                // This value and USER.PREFER.PRINT.SAVE.FORMAT are later turned into
                // "true"/"false" strings by AttactmentFormat_To_Boolean.
                var RenderEmailAttachFormat = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("RENDER.EMAIL.ATTACHMENT.FORMAT"));
                var UsrPreferPrintSaveFormat = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.PREFER.PRINT.SAVE.FORMAT"));
                var UsrDefaultGridPageSize = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.DEFAULT.GRID.PAGE.SIZE"));
                var UsrDefaultGridRefreshInterval = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.DEFAULT.GRID.REFRESH.INTERVAL"));
                // The stored key is USER.MSG.IB.SENDER.NAME.MATCH even though the variable and
                // model property are named sender filter. Its choices come from the localized
                // sender-filter XML.
                var UsrPreferSendernameFilter = userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.IB.SENDER.NAME.MATCH"));
                var generalSetting = new GeneralSettingModel();
                // A new ManageUser instance is created only to call UserConfigData. The
                // one-argument overload is used for free-text settings. The two-argument overload,
                // which also takes an XmlItems list, is used wherever the field has choices.
                ManageUser manageUser = new ManageUser();
                // The domain ID is copied as the original request string, not the parsed domId.
                generalSetting.DomainId = request.DomainID;
                generalSetting.CompanyName = manageUser.UserConfigData(CompanyName);
                generalSetting.CompanyAddrStreet1 = manageUser.UserConfigData(CompanyAddrStreet1);
                generalSetting.CompanyAddrStreet2 = manageUser.UserConfigData(CompanyAddrStreet2);
                generalSetting.CompanyAddrStreet3 = manageUser.UserConfigData(CompanyAddrStreet3);
                generalSetting.CompanyAddrCity = manageUser.UserConfigData(CompanyAddrCity);
                generalSetting.CompanyAddrState = manageUser.UserConfigData(CompanyAddrState);
                generalSetting.CompanyAddrPostal = manageUser.UserConfigData(CompanyAddrPostal);
                // From here on, each setting that has a choice list is passed together with that
                // list. Settings without a list are passed alone.
                generalSetting.CompanyAddrCountry = manageUser.UserConfigData(CompanyAddrCountry, xmlCountriesList);
                generalSetting.CultureLanguage = manageUser.UserConfigData(CultureLanguage, xmlCulltureLanguage);
                generalSetting.CultureDateFormat = manageUser.UserConfigData(CultureDateFormat, xmlDateFormat);
                generalSetting.CultureTimeFormat = manageUser.UserConfigData(CultureTimeFormat, xmlTimeFormat);
                generalSetting.CultureTimeZone = manageUser.UserConfigData(CultureTimeZone, xmlTimeZone);
                generalSetting.QueuePriority = manageUser.UserConfigData(QueuePriority, xmlCountriesQueuePriority);
                generalSetting.QueuePriorityDec = manageUser.UserConfigData(QueuePriorityDec);
                generalSetting.GeneralPwdSenderFrm = manageUser.UserConfigData(GeneralPwdSenderFrm);
                generalSetting.GeneralNotificationFrm = manageUser.UserConfigData(GeneralNotificationFrm);
                generalSetting.GeneralDeliveryFrm = manageUser.UserConfigData(GeneralDeliveryFrm);
                generalSetting.SupportComp = manageUser.UserConfigData(SupportComp);
                generalSetting.SupportAddr = manageUser.UserConfigData(SupportAddr);
                generalSetting.SupportPhone = manageUser.UserConfigData(SupportPhone);
                generalSetting.SupportWebsite = manageUser.UserConfigData(SupportWebsite);
                generalSetting.SupportEmailFrm = manageUser.UserConfigData(SupportEmailFrm);
                generalSetting.SupportReqEmail = manageUser.UserConfigData(SupportReqEmail);
                generalSetting.SupportReqUrl = manageUser.UserConfigData(SupportReqUrl);
                generalSetting.AuthApprovalUserID = manageUser.UserConfigData(AuthApprovalUserID);
                // SendCtrlTrackMax uses the MaxAttempt file's list, the same list as the
                // per-channel max-attempt fields below.
                generalSetting.SendCtrlTrackMax = manageUser.UserConfigData(SendCtrlTrackMax, xmlMaxAttemptTrack);
                generalSetting.TemplateDelivery = manageUser.UserConfigData(TemplateDelivery, xmlTemplateList);
                generalSetting.TemplateNotifyMSS = manageUser.UserConfigData(TemplateNotifyMSS, xmlTemplateList);
                generalSetting.TemplateNotifyMSF = manageUser.UserConfigData(TemplateNotifyMSF, xmlTemplateList);
                generalSetting.TemplateNotifyMRS = manageUser.UserConfigData(TemplateNotifyMRS, xmlTemplateList);
                generalSetting.TemplateNotifyMRF = manageUser.UserConfigData(TemplateNotifyMRF, xmlTemplateList);
                generalSetting.TemplateNotifyRRS = manageUser.UserConfigData(TemplateNotifyRRS, xmlTemplateList);
                generalSetting.TemplateNotifyRRF = manageUser.UserConfigData(TemplateNotifyRRF, xmlTemplateList);
                generalSetting.TemplateNotifyMAR = manageUser.UserConfigData(TemplateNotifyMAR, xmlTemplateList);
                generalSetting.TemplateNotifyMFR = manageUser.UserConfigData(TemplateNotifyMFR, xmlTemplateList);
                generalSetting.TemplateNotifySP = manageUser.UserConfigData(TemplateNotifySP, xmlTemplateList);
                // The source is TemplateNotifyRP (key TEMPLATE.NOTIFY.RP), but the target property
                // is TemplateResetPwd.
                generalSetting.TemplateResetPwd = manageUser.UserConfigData(TemplateNotifyRP, xmlTemplateList);
                generalSetting.TemplatePrintMsg = manageUser.UserConfigData(TemplatePrintMsg, xmlTemplateList);
                generalSetting.TemplateNotifyAR = manageUser.UserConfigData(TemplateNotifyAR, xmlTemplateList);
                generalSetting.TemplateNotifyARS = manageUser.UserConfigData(TemplateNotifyARS, xmlTemplateList);
                generalSetting.TemplateNotifyARF = manageUser.UserConfigData(TemplateNotifyARF, xmlTemplateList);
                generalSetting.TemplateNotifyMSB = manageUser.UserConfigData(TemplateNotifyMSB, xmlTemplateList);
                generalSetting.SendXmitRetryDelayFax = manageUser.UserConfigData(SendXmitRetryDelayFax);
                generalSetting.SendXmitRetryDelayFaxRaw = manageUser.UserConfigData(SendXmitRetryDelayFaxRaw);
                generalSetting.SendXmitRetryDelayEmail = manageUser.UserConfigData(SendXmitRetryDelayEmail);
                generalSetting.SendXmitRetryDelayHttp = manageUser.UserConfigData(SendXmitRetryDelayHttp);
                generalSetting.SendXmitRetryDelayFtp = manageUser.UserConfigData(SendXmitRetryDelayFtp);
                generalSetting.SendXmitRetryDelayFile = manageUser.UserConfigData(SendXmitRetryDelayFile);
                generalSetting.SendXmitRetryDelayPrinter = manageUser.UserConfigData(SendXmitRetryDelayPrinter);
                generalSetting.SendXmitMxAttemptFax = manageUser.UserConfigData(SendXmitMxAttemptFax, xmlMaxAttemptTrack);
                generalSetting.SendXmitMxAttemptFaxRaw = manageUser.UserConfigData(SendXmitMxAttemptFaxRaw, xmlMaxAttemptTrack);
                generalSetting.SendXmitMxAttemptEmail = manageUser.UserConfigData(SendXmitMxAttemptEmail, xmlMaxAttemptTrack);
                generalSetting.SendXmitMxAttemptHttp = manageUser.UserConfigData(SendXmitMxAttemptHttp, xmlMaxAttemptTrack);
                generalSetting.SendXmitMxAttemptFtp = manageUser.UserConfigData(SendXmitMxAttemptFtp, xmlMaxAttemptTrack);
                generalSetting.SendXmitMxAttemptFile = manageUser.UserConfigData(SendXmitMxAttemptFile, xmlMaxAttemptTrack);
                generalSetting.SendXmitMxAttemptPrinter = manageUser.UserConfigData(SendXmitMxAttemptPrinter, xmlMaxAttemptTrack);
                generalSetting.RenderEmailAttachFormat = manageUser.UserConfigData(RenderEmailAttachFormat);
                // The Value returned by UserConfigData is overwritten in place. A stored "pdf"
                // becomes "true" and "TIFF" becomes "false". This step has to run after the
                // assignment above it, because it reads the Value that assignment set.
                generalSetting.RenderEmailAttachFormat.Value = AttactmentFormat_To_Boolean(generalSetting.RenderEmailAttachFormat.Value);
                generalSetting.UsrPreferPrintSaveFormat = manageUser.UserConfigData(UsrPreferPrintSaveFormat);
                // The print/save format gets the same PDF-to-"true" mapping as the email
                // attachment format.
                generalSetting.UsrPreferPrintSaveFormat.Value = AttactmentFormat_To_Boolean(generalSetting.UsrPreferPrintSaveFormat.Value);
                // The grid page size and refresh interval come from different sources: the
                // default-folder file and the localized XML string.
                generalSetting.UsrDefaultGridPageSize = manageUser.UserConfigData(UsrDefaultGridPageSize, xmlGridPageSize);
                generalSetting.UsrDefaultGridRefreshInterval = manageUser.UserConfigData(UsrDefaultGridRefreshInterval, xmlGridRefreshInterval);
                generalSetting.UsrPreferSendernameFilter = manageUser.UserConfigData(UsrPreferSendernameFilter, xmlSenderFilter);
                return generalSetting;
            }

            /// <summary>
            /// Maps a format name to a flag string using a case-insensitive PDF test. "PDF" or
            /// "pdf" gives "true", any other non-blank text gives "false", and null, empty or
            /// whitespace-only input gives "". That lets a caller tell an unset value apart from a
            /// non-PDF value.
            /// </summary>
            private string AttactmentFormat_To_Boolean(string value)
            {
                // Starting from "" is what makes a blank input come back as "" instead of "false".
                var returnValue = "";
                if (!string.IsNullOrWhiteSpace(value))
                {
                    if (value.ToUpper() == "PDF")
                    {
                        returnValue = "true";
                    }
                    else
                    {
                        returnValue = "false";
                    }
                }
                return returnValue;
            }
            /// <summary>
            /// Joins the folder, a backslash, the name and ".xml", then loads that file as
            /// XmlItems. For example, "Defaults" and "MaxAttempt" become "Defaults\MaxAttempt.xml".
            /// No separator check is done, so a folder that already ends in a backslash yields a
            /// doubled one.
            /// </summary>
            private XmlItems GetXmlByName(string defaultPath, string name)
            {
                return XmlFile.Load<XmlItems>(defaultPath + "\\" + name + ".xml");
            }
        }
        /// <summary>
        /// A MediatR request whose handler returns a FaxSettingModel. It carries the same string
        /// inputs that Handle reads from its query: user ID, domain ID and the default XML folder.
        /// </summary>
        public class FaxSettingQuery : IRequest<FaxSettingModel>
        {
            public string UserID { get; set; }
            public string DomainID { get; set; }
            /// <summary>
            /// This is the folder where named option files such as MaxAttempt.xml are looked up by
            /// the helpers that take a default path.
            /// </summary>
            public string XmlDefaultFilePath { get; set; }
        }
        public partial class FaxSettingModel : IRequest
        {
            /// <summary>
            /// DomainId stays a string, as in GeneralSettingModel, which receives the request's
            /// DomainID unchanged.
            /// </summary>
            public string DomainId { get; set; }
            public int Action { get; set; }
            public UserConfig TelcoDialRulesCountryCode { get; set; }
            public UserConfig TelcoDialRulesAreaCode { get; set; }
            public UserConfig FaxSendDialPrefix { get; set; }
            /// <summary>
            /// The rule pairs a string value with SelectListItem choices for an MVC dropdown. The
            /// stored config entry for the rule is kept separately in
            /// FaxSendDialPrefixRule_selected.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> FaxSendDialPrefixRule { get; set; }
            public UserConfig FaxSendDialPrefixRule_selected { get; set; }
            public UserConfig FaxSendDialSuffix { get; set; }
            /// <summary>
            /// The suffix rule follows the same shape as the prefix rule: a string value with
            /// dropdown choices, plus the stored entry in FaxSendDialSuffixRule_selected.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> FaxSendDialSuffixRule { get; set; }
            public UserConfig FaxSendDialSuffixRule_selected { get; set; }
            public UserConfig FaxSendLocalCSID { get; set; }
            public UserConfig FaxSendLocalCallerID { get; set; }
            public UserConfig FaxSendLocalNumber { get; set; }
            public UserConfig FaxSendDefaultAddrType { get; set; }
            public UserConfig FaxSendNotifyAttachEmail { get; set; }
        }
    }
}
