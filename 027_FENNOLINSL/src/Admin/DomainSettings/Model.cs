/*
 * Loads and saves a domain's settings, which are stored as FaxSetting domain config entries,
 * through MediatR requests and handlers. QueryHandler reads the domain's entries and finds each
 * setting by its dotted key. It pairs each value with the dropdown options it needs, which come
 * from XML defaults, localized lists and data sources, and returns a Model for the admin form.
 * ModelValidator holds the rules for a posted Model. CommandHandler turns each setting back into a
 * config entry under the same key, then saves the entries or applies them to all, depending on
 * Action; two more handlers push a contact file format or a two-factor setting down to a domain,
 * optionally with sub-domains. Fields and keys are paired by hand in both QueryHandler and
 * CommandHandler, so a key changed in one place must change in the other.
 */
using Global = WelsaRix.Web.Localization.Global;
using WelsaRix.Web.Localization;
using FluentValidation;
using FENNOLIN.BL.Data;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace FENNOLIN.SL.Admin.DomainSettings
{
    /// <summary>
    /// Groups the request types, the validator and the handlers for domain settings. Its
    /// constructor does nothing and it holds no state, so the handlers share nothing through it.
    /// </summary>
    public sealed class DomainSettings
    {
        public DomainSettings()
        {
        }

        /// <summary>
        /// Form model for a domain's settings, used both as the result of Query and as the command
        /// that CommandHandler saves. Each setting is a ConfigType whose Value is what gets stored.
        /// The second type argument varies: string for free text, bool for flags, and
        /// IEnumerable&lt;SelectListItem&gt; for fields that QueryHandler fills with options.
        /// </summary>
        public class Model : IRequest
        {
            /// <summary>
            /// Domain id kept as text. Both handlers parse it with long.TryParse, so text that is
            /// not a number, such as "abc", becomes domain 0 instead of raising an error.
            /// </summary>
            public string DomainId { get; set; }
            /// <summary>
            /// Chooses what CommandHandler does with the entries: 1 saves them, 2 passes them to
            /// ApplyToAll, and any other value is rejected with error 986 before anything is built.
            /// QueryHandler never sets it, so a loaded Model holds 0 until the form sets it.
            /// </summary>
            public int Action { get; set; }
            public ConfigType<string, string> CompanyName { get; set; }
            public ConfigType<string, string> CompanyAddrStreet1 { get; set; }
            public ConfigType<string, string> CompanyAddrStreet2 { get; set; }
            public ConfigType<string, string> CompanyAddrStreet3 { get; set; }
            public ConfigType<string, string> CompanyAddrCity { get; set; }
            public ConfigType<string, string> CompanyAddrState { get; set; }
            public ConfigType<string, string> CompanyAddrPostal { get; set; }
            /// <summary>
            /// From here on, fields typed with IEnumerable&lt;SelectListItem&gt; are filled by
            /// QueryHandler from an option source, such as country data, culture XML, localized
            /// lists or the domain's service users, combined with the stored entry.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> CompanyAddrCountry { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> CultureLanguage { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> CultureDateFormat { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> CultureTimeFormat { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> CultureTimeZone { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> QueuePriority { get; set; }
            public ConfigType<string, string> QueuePriorityDec { get; set; }
            public ConfigType<string, string> GeneralPwdSenderFrm { get; set; }
            public ConfigType<string, string> GeneralNotificationFrm { get; set; }
            public ConfigType<string, string> GeneralDeliveryFrm { get; set; }
            public ConfigType<string, string> SupportComp { get; set; }
            public ConfigType<string, string> SupportAddr { get; set; }
            public ConfigType<string, string> SupportPhone { get; set; }
            public ConfigType<string, string> SupportWebsite { get; set; }
            public ConfigType<string, string> SupportEmailFrm { get; set; }
            public ConfigType<string, string> SupportReqEmail { get; set; }
            public ConfigType<string, string> SupportReqUrl { get; set; }
            /// <summary>
            /// Stored under AUTH.APPROVAL.USER.ID. CommandHandler runs its Value through
            /// ConversionUtils.FormatUserSelectionId before saving, and QueryHandler uses it to
            /// derive AuthApprovalUserName.
            /// </summary>
            public ConfigType<string, string> AuthApprovalUserID { get; set; }
            /// <summary>
            /// Display text for the approval user, set only by QueryHandler from
            /// AuthApprovalUserID. It is a plain string, not a ConfigType, and CommandHandler never
            /// writes it back, so changing it on the form has no effect on stored settings.
            /// </summary>
            public string AuthApprovalUserName { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> SendCtrlTrackMax { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateDelivery { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifyMSS { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifyMSF { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifyMRS { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifyMRF { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifyRRS { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifyRRF { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifyMAR { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifyMFR { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifySP { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateResetPwd { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplatePrintMsg { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifyAR { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifyARS { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifyARF { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TemplateNotifyMSB { get; set; }
            /// <summary>
            /// Retry delay settings and, below them, maximum attempt settings for each channel. The
            /// channel is a numeric suffix on the key, paired in both handlers as Email _1, Fax _2,
            /// Http _3, Ftp _4, File _5, Printer _6 and FaxRaw _9.
            /// </summary>
            public ConfigType<string, string> SendXmitRetryDelayFax { get; set; }
            public ConfigType<string, string> SendXmitRetryDelayFaxRaw { get; set; }
            public ConfigType<string, string> SendXmitRetryDelayEmail { get; set; }
            public ConfigType<string, string> SendXmitRetryDelayHttp { get; set; }
            public ConfigType<string, string> SendXmitRetryDelayFtp { get; set; }
            public ConfigType<string, string> SendXmitRetryDelayFile { get; set; }
            public ConfigType<string, string> SendXmitRetryDelayPrinter { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> SendXmitMxAttemptFax { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> SendXmitMxAttemptFaxRaw { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> SendXmitMxAttemptEmail { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> SendXmitMxAttemptHttp { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> SendXmitMxAttemptFtp { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> SendXmitMxAttemptFile { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> SendXmitMxAttemptPrinter { get; set; }
            /// <summary>
            /// This field and the two UsrPrefer...Format fields go through BuildConfigTypeFormat
            /// when loading and BuildDomainConfigFormat when saving. Enforce2FA uses the plain
            /// BuildConfigType and BuildDomainConfig pair. Keep each bool field on its own pair of
            /// helpers.
            /// </summary>
            public ConfigType<string, bool> RenderEmailAttachFormat { get; set; }
            public ConfigType<string, bool> Enforce2FA { get; set; }
            /// <summary>
            /// Provider name for enforced two-factor. Before saving, CommandHandler rewrites it to
            /// googletwofactorauthenticator, emailtwofactor or null.
            /// </summary>
            public ConfigType<string, string> Enforce2FAProvider { get; set; }
            public ConfigType<string, bool> UsrPreferPrintSaveFormat { get; set; }
            public ConfigType<string, bool> UsrPreferFileFormat { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> UsrDefaultGridPageSize { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> UsrDefaultGridRefreshInterval { get; set; }
            /// <summary>
            /// Stored under the key USER.MSG.IB.SENDER.NAME.MATCH, which does not follow the
            /// property's name, so search by that key when tracing this setting.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> UsrPreferSendernameFilter { get; set; }
        }

        /// <summary>
        /// FluentValidation rules for a posted Model. Only CompanyName is required. The five sender
        /// and support email fields are checked for address format and may be left empty. No other
        /// field has a rule here.
        /// </summary>
        public class ModelValidator : AbstractValidator<Model>
        {
            public ModelValidator()
            {
                // An empty company name fails with the localized RequiredField message from
                // Global.ErrorMessage.
                RuleFor(m => m.CompanyName.Value).NotEmpty()
                    .WithLocalizedMessage(typeof(Global.ErrorMessage), "RequiredField");

                // The When clause skips the format check for null or empty text, so "" passes and
                // "abc" fails with InvalidEmailAddress. The next four rules follow the same
                // pattern.
                RuleFor(m => m.GeneralPwdSenderFrm.Value).EmailAddress().When(
                    m =>
                        !string.IsNullOrEmpty(m.GeneralPwdSenderFrm.Value)).WithLocalizedMessage(
                    typeof(Global.ErrorMessage), "InvalidEmailAddress");
                RuleFor(m => m.GeneralNotificationFrm.Value).EmailAddress().When(
                    m =>
                        !string.IsNullOrEmpty(m.GeneralNotificationFrm.Value)).WithLocalizedMessage(
                    typeof(Global.ErrorMessage), "InvalidEmailAddress");
                RuleFor(m => m.GeneralDeliveryFrm.Value).EmailAddress().When(
                    m =>
                        !string.IsNullOrEmpty(m.GeneralDeliveryFrm.Value)).WithLocalizedMessage(
                    typeof(Global.ErrorMessage), "InvalidEmailAddress");
                RuleFor(m => m.SupportEmailFrm.Value).EmailAddress().When(
                    m =>
                        !string.IsNullOrEmpty(m.SupportEmailFrm.Value)).WithLocalizedMessage(
                    typeof(Global.ErrorMessage), "InvalidEmailAddress");
                RuleFor(m => m.SupportReqEmail.Value).EmailAddress().When(
                    m =>
                        !string.IsNullOrEmpty(m.SupportReqEmail.Value)).WithLocalizedMessage(
                    typeof(Global.ErrorMessage), "InvalidEmailAddress");
            }
        }

        /// <summary>
        /// Request to push a contact file format to the domain's contacts; ApplyAllCommandHandler
        /// handles it.
        /// </summary>
        public class ModelApplyAllContact : IRequest
        {
            public string DomainId { get; set; }
            /// <summary>
            /// True selects PDF and false selects TIF; there is no third option.
            /// </summary>
            public bool FormatFileIsPDF { get; set; }
            /// <summary>
            /// Passed unchanged to the manager, which decides how sub-domains are included.
            /// </summary>
            public bool InclSubDomain { get; set; }
        }

        /// <summary>
        /// Request to set two-factor enforcement for the domain's users.
        /// ApplyAllUserEnforce2FACommandHandler handles it and checks and normalizes the provider
        /// first.
        /// </summary>
        public class ModelApplyAllUserEnforce2FA : IRequest
        {
            public string DomainId { get; set; }
            public bool Enable2FA { get; set; }
            /// <summary>
            /// Provider name. When Enable2FA is true, it must match googletwofactorauthenticator or
            /// emailtwofactor, ignoring case, or the handler throws.
            /// </summary>
            public string Enable2FAProvider { get; set; }
            public bool InclSubDomain { get; set; }
        }

        /// <summary>
        /// Asks QueryHandler to build a filled Model for one domain.
        /// </summary>
        public class Query : IRequest<Model>
        {
            public string DomainId { get; set; }
            /// <summary>
            /// User id as text, used only to pick the data sources for that user. It is parsed the
            /// same way as DomainId, so bad text becomes 0.
            /// </summary>
            public string UserId { get; set; }
            /// <summary>
            /// Path of the XML file from which ConversionUtils.GetXmlByName reads the Culture,
            /// MaxAttempt and GridPageSize lists.
            /// </summary>
            public string XmlDefaultFilePath { get; set; }
        }

        /// <summary>
        /// Builds the settings form. It reads the domain's FaxSetting entries, finds each one by
        /// key and joins its stored value with the options the form needs.
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// The steps run in a fixed order: parse the ids, load the entries and option sources,
            /// find each entry by key, build the Model, then derive the approval user name. The
            /// last step must come after the Model is built, because it reads
            /// model.AuthApprovalUserID.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // The TryParse results are ignored. A failed parse leaves 0, so a null UserId
                // makes the data-source calls below run for user 0.
                long.TryParse(request.UserId, out var userId);
                long.TryParse(request.DomainId, out var domainId);

                // Every setting on this form is read under DomainConfigType.FaxSetting, the same
                // type CommandHandler writes under, so both handlers work on one set of entries.
                var domainConfigs = _objRetrieval.GetDomainConfigList(DomainConfigType.FaxSetting, domainId);
                // Culture languages, max-attempt counts and grid page sizes come from the default
                // XML file. The max-attempt options are shared by SendCtrlTrackMax and all seven
                // SendXmitMxAttempt fields.
                var xmlCulture = ConversionUtils.GetXmlByName(request.XmlDefaultFilePath, "Culture");
                var xmlMaxAttempt = ConversionUtils.GetXmlByName(request.XmlDefaultFilePath, "MaxAttempt");
                var xmlPageSize = ConversionUtils.GetXmlByName(request.XmlDefaultFilePath, "GridPageSize");
                // Date format, time format, time zone, refresh interval and sender filter options
                // come from localized XML strings, not from the file.
                var xmlDateFormat = XMLString.Load<XmlItems>(Localize.DateFormatXml());
                var xmlTimeFormat = XMLString.Load<XmlItems>(Localize.TimeFormatXml());
                var xmlTimeZone = XMLString.Load<XmlItems>(Localize.TimeZoneXml());
                var xmlRefreshInterval = XMLString.Load<XmlItems>(Localize.RefreshIntervalXml());
                var xmlSenderFilter = XMLString.Load<XmlItems>(Localize.SenderFilterXml());

                // Order matters. The result is read by position below, with index 0 as the
                // priority source and index 1 as the country source, so Migrations_Database must
                // stay first and Country second.
                var retrieveTypes = new List<RetrieveTypes>
                {
                    RetrieveTypes.Migrations_Database,
                    RetrieveTypes.Country
                };

                var generalDataSourcesList = DataRetrieval.GetGeneralDataSources(userId, retrieveTypes, null);
                // Priority options are built from the first data source through
                // Localize.PriorityList and then used for QueuePriority.
                var xmlDropHeader = ConversionUtils.ConvertDataSourcesToXml(Localize.PriorityList(generalDataSourcesList[0]),
                    null, string.Empty);
                // Country options for CompanyAddrCountry, built from the second data source.
                var xmlGeneral = ConversionUtils.ConvertDataSourcesToXml(generalDataSourcesList[1], null, string.Empty);

                var retrieveType = RetrieveTypes.Service_User_Domain;
                // The domain's service users supply the options for every Template field on the
                // form.
                var generalDataSources = DataRetrieval.GetDomainDataSources(userId, retrieveType, domainId);
                // The other conversions pass null here. This one passes an item labeled
                // Global.Common.SelectNone with an empty value, which gives the template lists a
                // choice with no service user.
                var xmlServiceUser = ConversionUtils.ConvertDataSourcesToXml(generalDataSources,
                    new Item(Global.Common.SelectNone, string.Empty), string.Empty);

                // Each lookup upper-cases the stored ConfigID with the invariant culture before
                // comparing it to an upper-case key, so a stored "Company.Name" still matches.
                // Keys written here must be upper case, or nothing will match.
                var domainCompanyName = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.NAME"));
                var domainCompanyAddrStreet1 =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.STREET1"));
                var domainCompanyAddrStreet2 =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.STREET2"));
                var domainCompanyAddrStreet3 =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.STREET3"));
                var domainCompanyAddrCity = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.CITY"));
                var domainCompanyAddrState =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.STATE"));
                var domainCompanyAddrPostal =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.POSTAL"));
                var domainCompanyAddrCountry =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("COMPANY.ADDR.COUNTRY"));
                var domainCultureLanguage = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("CULTURE.LANGUAGE"));
                var domainCultureDateFormat =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("CULTURE.DATE.FORMAT"));
                var domainCultureTimeFormat =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("CULTURE.TIME.FORMAT"));
                var domainCultureTimeZone = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("CULTURE.TIME.ZONE"));
                var domainQueuePriority = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("QUEUE.PRIORITY"));
                var domainQueuePriorityDec =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("QUEUE.PRIORITY.DECREMENT"));
                var domainGeneralPwdSenderFrm =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("GENERAL.PWD.SENDER.FROM"));
                var domainGeneralNotificationFrm =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("GENERAL.NOTIFICATION.FROM"));
                var domainGeneralDeliveryFrm =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("GENERAL.DELIVERY.FROM"));
                var domainSupportComp = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.COMPANY"));
                var domainSupportAddr = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.ADDRESS"));
                var domainSupportPhone = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.PHONE"));
                var domainSupportWebsite = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.WEBSITE"));
                var domainSupportEmailFrm =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.EMAIL.FROM"));
                var domainSupportReqEmail =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.REQUEST.EMAIL"));
                var domainSupportReqUrl =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SUPPORT.REQUEST.URL"));
                var domainAuthApprovalUserId =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("AUTH.APPROVAL.USER.ID"));
                var domainSendCtrlTrackMax =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.TRACK.MAX"));
                var domainTemplateDelivery =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.DELIVERY"));
                var domainTemplateNotifyMSS =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MSS"));
                var domainTemplateNotifyMSF =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MSF"));
                var domainTemplateNotifyMRS =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MRS"));
                var domainTemplateNotifyMRF =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MRF"));
                var domainTemplateNotifyRrs =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.RRS"));
                var domainTemplateNotifyRrf =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.RRF"));
                var domainTemplateNotifyMar =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MAR"));
                var domainTemplateNotifyMfr =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MFR"));
                var domainTemplateNotifySp =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.SP"));
                // TemplateResetPwd is read from TEMPLATE.NOTIFY.RP, a key that does not follow the
                // property name. CommandHandler writes the same key.
                var domainTemplateResetPwd =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.RP"));
                var domainTemplatePrintMsg =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.PRINT.MSG"));
                var domainTemplateNotifyAr =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.AR"));
                var domainTemplateNotifyArs =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.ARS"));
                var domainTemplateNotifyArf =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.ARF"));
                var domainTemplateNotifyMsb =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TEMPLATE.NOTIFY.MSB"));
                // The suffix after DELAY_ and MX_ATTEMPT_ selects the channel; _2 feeds the Fax
                // property and _9 feeds FaxRaw. CommandHandler uses exactly the same pairing, so a
                // suffix swapped in one handler would load one channel's value into another's
                // field.
                var domainSendXmitRetryDelayFax =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_2"));
                var domainSendXmitRetryDelayFaxRaw =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_9"));
                var domainSendXmitRetryDelayEmail =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_1"));
                var domainSendXmitRetryDelayHttp =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_3"));
                var domainSendXmitRetryDelayFtp =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_4"));
                var domainSendXmitRetryDelayFile =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_5"));
                var domainSendXmitRetryDelayPrinter =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.RETRY.DELAY_6"));
                var domainSendXmitMxAttemptFax =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_2"));
                var domainSendXmitMxAttemptFaxRaw =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_9"));
                var domainSendXmitMxAttemptEmail =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_1"));
                var domainSendXmitMxAttemptHttp =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_3"));
                var domainSendXmitMxAttemptFtp =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_4"));
                var domainSendXmitMxAttemptFile =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_5"));
                var domainSendXmitMxAttemptPrinter =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.XMIT.MX_ATTEMPT_6"));
                var domainRenderEmailAttachFormat =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("RENDER.EMAIL.ATTACHMENT.FORMAT"));
                // The enforce flag and its provider are read as two separate entries. The provider
                // loaded here is whatever was last saved, which CommandHandler writes as one of
                // the two provider names or as null.
                var domainEnforce2FA =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOMAIN.ENFORCE2FA"));
                var domainEnforce2FAProvider =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOMAIN.ENFORCE2FA.PROVIDER"));
                var domainUsrPreferPrintSaveFormat =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.PREFER.PRINT.SAVE.FORMAT"));
                var domainUsrPreferFileFormat =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.PREFER.FILE.FORMAT"));
                var domainUsrDefaultGridPageSize =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.DEFAULT.GRID.PAGE.SIZE"));
                var domainUsrDefaultGridRefreshInterval =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.DEFAULT.GRID.REFRESH.INTERVAL"));
                var domainUsrPreferSendernameFilter =
                    domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.IB.SENDER.NAME.MATCH"));

                // Free-text fields come straight from their entries through BuildConfigTypeString.
                // Choice fields call BuildConfigType on their option source, passing the entry.
                // Bool fields use BuildConfigTypeFormat or the parameterless BuildConfigType.
                // DomainId is copied from the request as text, and Action is left at 0.
                var model = new Model
                {
                    DomainId = request.DomainId,
                    CompanyName = domainCompanyName.BuildConfigTypeString(),
                    CompanyAddrStreet1 = domainCompanyAddrStreet1.BuildConfigTypeString(),
                    CompanyAddrStreet2 = domainCompanyAddrStreet2.BuildConfigTypeString(),
                    CompanyAddrStreet3 = domainCompanyAddrStreet3.BuildConfigTypeString(),
                    CompanyAddrCity = domainCompanyAddrCity.BuildConfigTypeString(),
                    CompanyAddrState = domainCompanyAddrState.BuildConfigTypeString(),
                    CompanyAddrPostal = domainCompanyAddrPostal.BuildConfigTypeString(),
                    CompanyAddrCountry = xmlGeneral.BuildConfigType(domainCompanyAddrCountry),
                    CultureLanguage = xmlCulture.BuildConfigType(domainCultureLanguage),
                    CultureDateFormat = xmlDateFormat.BuildConfigType(domainCultureDateFormat),
                    CultureTimeFormat = xmlTimeFormat.BuildConfigType(domainCultureTimeFormat),
                    CultureTimeZone = xmlTimeZone.BuildConfigType(domainCultureTimeZone),
                    QueuePriority = xmlDropHeader.BuildConfigType(domainQueuePriority),
                    QueuePriorityDec = domainQueuePriorityDec.BuildConfigTypeString(),
                    GeneralPwdSenderFrm = domainGeneralPwdSenderFrm.BuildConfigTypeString(),
                    GeneralNotificationFrm = domainGeneralNotificationFrm.BuildConfigTypeString(),
                    GeneralDeliveryFrm = domainGeneralDeliveryFrm.BuildConfigTypeString(),
                    SupportComp = domainSupportComp.BuildConfigTypeString(),
                    SupportAddr = domainSupportAddr.BuildConfigTypeString(),
                    SupportPhone = domainSupportPhone.BuildConfigTypeString(),
                    SupportWebsite = domainSupportWebsite.BuildConfigTypeString(),
                    SupportEmailFrm = domainSupportEmailFrm.BuildConfigTypeString(),
                    SupportReqEmail = domainSupportReqEmail.BuildConfigTypeString(),
                    SupportReqUrl = domainSupportReqUrl.BuildConfigTypeString(),
                    AuthApprovalUserID = domainAuthApprovalUserId.BuildConfigTypeString(),
                    SendCtrlTrackMax = xmlMaxAttempt.BuildConfigType(domainSendCtrlTrackMax),
                    TemplateDelivery = xmlServiceUser.BuildConfigType(domainTemplateDelivery),
                    TemplateNotifyMSS = xmlServiceUser.BuildConfigType(domainTemplateNotifyMSS),
                    TemplateNotifyMSF = xmlServiceUser.BuildConfigType(domainTemplateNotifyMSF),
                    TemplateNotifyMRS = xmlServiceUser.BuildConfigType(domainTemplateNotifyMRS),
                    TemplateNotifyMRF = xmlServiceUser.BuildConfigType(domainTemplateNotifyMRF),
                    TemplateNotifyRRS = xmlServiceUser.BuildConfigType(domainTemplateNotifyRrs),
                    TemplateNotifyRRF = xmlServiceUser.BuildConfigType(domainTemplateNotifyRrf),
                    TemplateNotifyMAR = xmlServiceUser.BuildConfigType(domainTemplateNotifyMar),
                    TemplateNotifyMFR = xmlServiceUser.BuildConfigType(domainTemplateNotifyMfr),
                    TemplateNotifySP = xmlServiceUser.BuildConfigType(domainTemplateNotifySp),
                    TemplateResetPwd = xmlServiceUser.BuildConfigType(domainTemplateResetPwd),
                    TemplatePrintMsg = xmlServiceUser.BuildConfigType(domainTemplatePrintMsg),
                    TemplateNotifyAR = xmlServiceUser.BuildConfigType(domainTemplateNotifyAr),
                    TemplateNotifyARS = xmlServiceUser.BuildConfigType(domainTemplateNotifyArs),
                    TemplateNotifyARF = xmlServiceUser.BuildConfigType(domainTemplateNotifyArf),
                    TemplateNotifyMSB = xmlServiceUser.BuildConfigType(domainTemplateNotifyMsb),
                    SendXmitRetryDelayFax = domainSendXmitRetryDelayFax.BuildConfigTypeString(),
                    SendXmitRetryDelayFaxRaw = domainSendXmitRetryDelayFaxRaw.BuildConfigTypeString(),
                    SendXmitRetryDelayEmail = domainSendXmitRetryDelayEmail.BuildConfigTypeString(),
                    SendXmitRetryDelayHttp = domainSendXmitRetryDelayHttp.BuildConfigTypeString(),
                    SendXmitRetryDelayFtp = domainSendXmitRetryDelayFtp.BuildConfigTypeString(),
                    SendXmitRetryDelayFile = domainSendXmitRetryDelayFile.BuildConfigTypeString(),
                    SendXmitRetryDelayPrinter = domainSendXmitRetryDelayPrinter.BuildConfigTypeString(),
                    SendXmitMxAttemptFax = xmlMaxAttempt.BuildConfigType(domainSendXmitMxAttemptFax),
                    SendXmitMxAttemptFaxRaw = xmlMaxAttempt.BuildConfigType(domainSendXmitMxAttemptFaxRaw),
                    SendXmitMxAttemptEmail = xmlMaxAttempt.BuildConfigType(domainSendXmitMxAttemptEmail),
                    SendXmitMxAttemptHttp = xmlMaxAttempt.BuildConfigType(domainSendXmitMxAttemptHttp),
                    SendXmitMxAttemptFtp = xmlMaxAttempt.BuildConfigType(domainSendXmitMxAttemptFtp),
                    SendXmitMxAttemptFile = xmlMaxAttempt.BuildConfigType(domainSendXmitMxAttemptFile),
                    SendXmitMxAttemptPrinter = xmlMaxAttempt.BuildConfigType(domainSendXmitMxAttemptPrinter),
                    RenderEmailAttachFormat = domainRenderEmailAttachFormat.BuildConfigTypeFormat(),
                    Enforce2FA = domainEnforce2FA.BuildConfigType(),
                    Enforce2FAProvider = domainEnforce2FAProvider.BuildConfigTypeString(),
                    UsrPreferPrintSaveFormat = domainUsrPreferPrintSaveFormat.BuildConfigTypeFormat(),
                    UsrPreferFileFormat = domainUsrPreferFileFormat.BuildConfigTypeFormat(),
                    UsrDefaultGridPageSize = xmlPageSize.BuildConfigType(domainUsrDefaultGridPageSize),
                    UsrDefaultGridRefreshInterval = xmlRefreshInterval.BuildConfigType(domainUsrDefaultGridRefreshInterval),
                    UsrPreferSendernameFilter = xmlSenderFilter.BuildConfigType(domainUsrPreferSendernameFilter)
                };

                // Derived only after the Model exists, because it needs the ID already wrapped in
                // AuthApprovalUserID. The name is looked up through _objRetrieval and is for
                // display only.
                model.AuthApprovalUserName = ConversionUtils.FormatUserSelectionName(_objRetrieval,
                    model.AuthApprovalUserID.Value);

                return model;
            }
        }

        /// <summary>
        /// Saves a posted Model. It checks Action, normalizes the approval user id and the 2FA
        /// provider, builds one DomainConfig per setting, then hands the list to IAdminManager.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<Model>
        {
            private readonly IAdminManager _adminManager;
            private readonly IObjRetrieval _objRetrieval;

            public CommandHandler(IAdminManager adminManager, IObjRetrieval objRetrieval)
            {
                _adminManager = adminManager;
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// The normalizing steps assign to the ConfigType objects the Model holds, so the
            /// caller sees the rewritten AuthApprovalUserID and Enforce2FAProvider values after the
            /// call.
            /// </summary>
            public async Task Handle(Model model, CancellationToken cancellationToken)
            {
                // Runs first, so an Action other than 1 or 2 throws before any value is changed or
                // any entry is built. The switch below has no default branch and relies on this
                // check.
                if (!IsValidModelAction(model))
                    throw new GARTEVIOException(986, Global.ErrorMessage.InvalidAction, true);

                // A failed parse leaves domainId at 0, and every entry below is built with that
                // value.
                long.TryParse(model.DomainId, out var domainId);

                // Must run before the list is built, because the AUTH.APPROVAL.USER.ID entry takes
                // its value from this field.
                model.AuthApprovalUserID.Value = ConversionUtils.FormatUserSelectionId(model.AuthApprovalUserID.Value);

                // Normalize 2FA provider
                if (!string.IsNullOrEmpty(model.Enforce2FAProvider.Value))
                {
                    // Any non-empty value other than googletwofactorauthenticator, ignoring case,
                    // becomes emailtwofactor. For example, "GoogleTwoFactorAuthenticator" becomes
                    // the lower-case name, while "EmailTwoFactor" and "sms" both become
                    // emailtwofactor. No error is raised here for an unknown name.
                    model.Enforce2FAProvider.Value = model.Enforce2FAProvider.Value.Equals("googletwofactorauthenticator", StringComparison.OrdinalIgnoreCase)
                        ? "googletwofactorauthenticator"
                        : "emailtwofactor";
                }
                else
                {
                    // An empty string is stored as null, so "" and null save the same way.
                    model.Enforce2FAProvider.Value = null;
                }

                // Keys must match the ones QueryHandler looks up, including TEMPLATE.NOTIFY.RP for
                // TemplateResetPwd, USER.MSG.IB.SENDER.NAME.MATCH for UsrPreferSendernameFilter,
                // and the numeric channel suffixes. The bool fields that load with
                // BuildConfigTypeFormat save with BuildDomainConfigFormat. DomainId, Action and
                // AuthApprovalUserName produce no entry.
                var domainConfigs = new List<DomainConfig>
                {
                    model.CompanyName.BuildDomainConfig(domainId,
                        "COMPANY.NAME"),
                    model.CompanyAddrStreet1.BuildDomainConfig(domainId, "COMPANY.ADDR.STREET1"),
                    model.CompanyAddrStreet2.BuildDomainConfig(domainId, "COMPANY.ADDR.STREET2"),
                    model.CompanyAddrStreet3.BuildDomainConfig(domainId, "COMPANY.ADDR.STREET3"),
                    model.CompanyAddrCity.BuildDomainConfig(domainId, "COMPANY.ADDR.CITY"),
                    model.CompanyAddrState.BuildDomainConfig(domainId, "COMPANY.ADDR.STATE"),
                    model.CompanyAddrPostal.BuildDomainConfig(domainId, "COMPANY.ADDR.POSTAL"),
                    model.CompanyAddrCountry.BuildDomainConfig(domainId, "COMPANY.ADDR.COUNTRY"),
                    model.CultureLanguage.BuildDomainConfig(domainId, "CULTURE.LANGUAGE"),
                    model.CultureDateFormat.BuildDomainConfig(domainId, "CULTURE.DATE.FORMAT"),
                    model.CultureTimeFormat.BuildDomainConfig(domainId, "CULTURE.TIME.FORMAT"),
                    model.CultureTimeZone.BuildDomainConfig(domainId, "CULTURE.TIME.ZONE"),
                    model.QueuePriority.BuildDomainConfig(domainId, "QUEUE.PRIORITY"),
                    model.QueuePriorityDec.BuildDomainConfig(domainId, "QUEUE.PRIORITY.DECREMENT"),
                    model.GeneralPwdSenderFrm.BuildDomainConfig(domainId,
                        "GENERAL.PWD.SENDER.FROM"),
                    model.GeneralNotificationFrm.BuildDomainConfig(domainId,
                        "GENERAL.NOTIFICATION.FROM"),
                    model.GeneralDeliveryFrm.BuildDomainConfig(domainId, "GENERAL.DELIVERY.FROM"),
                    model.SupportComp.BuildDomainConfig(domainId, "SUPPORT.COMPANY"),
                    model.SupportAddr.BuildDomainConfig(domainId, "SUPPORT.ADDRESS"),
                    model.SupportPhone.BuildDomainConfig(domainId, "SUPPORT.PHONE"),
                    model.SupportWebsite.BuildDomainConfig(domainId, "SUPPORT.WEBSITE"),
                    model.SupportEmailFrm.BuildDomainConfig(domainId, "SUPPORT.EMAIL.FROM"),
                    model.SupportReqEmail.BuildDomainConfig(domainId, "SUPPORT.REQUEST.EMAIL"),
                    model.SupportReqUrl.BuildDomainConfig(domainId, "SUPPORT.REQUEST.URL"),
                    model.AuthApprovalUserID.BuildDomainConfig(domainId,
                        "AUTH.APPROVAL.USER.ID"),
                    model.SendCtrlTrackMax.BuildDomainConfig(domainId, "SEND.CTRL.TRACK.MAX"),
                    model.TemplateDelivery.BuildDomainConfig(domainId, "TEMPLATE.DELIVERY"),
                    model.TemplateNotifyMSS.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.MSS"),
                    model.TemplateNotifyMSF.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.MSF"),
                    model.TemplateNotifyMRS.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.MRS"),
                    model.TemplateNotifyMRF.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.MRF"),
                    model.TemplateNotifyRRS.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.RRS"),
                    model.TemplateNotifyRRF.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.RRF"),
                    model.TemplateNotifyMAR.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.MAR"),
                    model.TemplateNotifyMFR.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.MFR"),
                    model.TemplateNotifySP.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.SP"),
                    model.TemplateResetPwd.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.RP"),
                    model.TemplatePrintMsg.BuildDomainConfig(domainId, "TEMPLATE.PRINT.MSG"),
                    model.TemplateNotifyAR.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.AR"),
                    model.TemplateNotifyARS.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.ARS"),
                    model.TemplateNotifyARF.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.ARF"),
                    model.TemplateNotifyMSB.BuildDomainConfig(domainId, "TEMPLATE.NOTIFY.MSB"),
                    model.SendXmitRetryDelayFax.BuildDomainConfig(domainId, "SEND.XMIT.RETRY.DELAY_2"),
                    model.SendXmitRetryDelayFaxRaw.BuildDomainConfig(domainId, "SEND.XMIT.RETRY.DELAY_9"),
                    model.SendXmitRetryDelayEmail.BuildDomainConfig(domainId, "SEND.XMIT.RETRY.DELAY_1"),
                    model.SendXmitRetryDelayHttp.BuildDomainConfig(domainId, "SEND.XMIT.RETRY.DELAY_3"),
                    model.SendXmitRetryDelayFtp.BuildDomainConfig(domainId, "SEND.XMIT.RETRY.DELAY_4"),
                    model.SendXmitRetryDelayFile.BuildDomainConfig(domainId, "SEND.XMIT.RETRY.DELAY_5"),
                    model.SendXmitRetryDelayPrinter.BuildDomainConfig(domainId,
                        "SEND.XMIT.RETRY.DELAY_6"),
                    model.SendXmitMxAttemptFax.BuildDomainConfig(domainId, "SEND.XMIT.MX_ATTEMPT_2"),
                    model.SendXmitMxAttemptFaxRaw.BuildDomainConfig(domainId, "SEND.XMIT.MX_ATTEMPT_9"),
                    model.SendXmitMxAttemptEmail.BuildDomainConfig(domainId, "SEND.XMIT.MX_ATTEMPT_1"),
                    model.SendXmitMxAttemptHttp.BuildDomainConfig(domainId, "SEND.XMIT.MX_ATTEMPT_3"),
                    model.SendXmitMxAttemptFtp.BuildDomainConfig(domainId, "SEND.XMIT.MX_ATTEMPT_4"),
                    model.SendXmitMxAttemptFile.BuildDomainConfig(domainId, "SEND.XMIT.MX_ATTEMPT_5"),
                    model.SendXmitMxAttemptPrinter.BuildDomainConfig(domainId,
                        "SEND.XMIT.MX_ATTEMPT_6"),
                    model.RenderEmailAttachFormat.BuildDomainConfigFormat(domainId, "RENDER.EMAIL.ATTACHMENT.FORMAT"),
                    model.Enforce2FA.BuildDomainConfig(domainId, "DOMAIN.ENFORCE2FA"),
                    model.Enforce2FAProvider.BuildDomainConfig(domainId, "DOMAIN.ENFORCE2FA.PROVIDER"),
                    model.UsrPreferPrintSaveFormat.BuildDomainConfigFormat(domainId,
                        "USER.PREFER.PRINT.SAVE.FORMAT"),
                    model.UsrPreferFileFormat.BuildDomainConfigFormat(domainId, "USER.PREFER.FILE.FORMAT"),
                    model.UsrDefaultGridPageSize.BuildDomainConfig(domainId, "USER.DEFAULT.GRID.PAGE.SIZE"),
                    model.UsrDefaultGridRefreshInterval.BuildDomainConfig(domainId,
                        "USER.DEFAULT.GRID.REFRESH.INTERVAL"),
                    model.UsrPreferSendernameFilter.BuildDomainConfig(domainId,
                        "USER.MSG.IB.SENDER.NAME.MATCH")
                };

                // Both actions send the full list of entries; only the manager method differs.
                switch (model.Action)
                {
                    case 1:
                        // Writes the entries for this domain under FaxSetting.
                        _adminManager.SaveSetting(DomainConfigType.FaxSetting, domainConfigs);
                        break;

                    case 2:
                        // Hands the same entries to ApplyToAll under FaxSetting. IAdminManager
                        // decides which domains they reach.
                        _adminManager.ApplyToAll(DomainConfigType.FaxSetting, domainConfigs);
                        break;
                }
            }

            /// <summary>
            /// Accepts exactly 1 and 2. For Action 0, 0 &gt; 0 is false, and for Action 3, 3 &lt; 3
            /// is false, so both are rejected.
            /// </summary>
            private bool IsValidModelAction(Model model)
            {
                return model.Action > 0 && model.Action < 3;
            }
        }

        /// <summary>
        /// Pushes a contact file format for a domain through IAdminManager.ApplyToAllContact.
        /// </summary>
        public sealed class ApplyAllCommandHandler : IRequestHandler<ModelApplyAllContact>
        {
            private readonly IAdminManager _adminManager;

            public ApplyAllCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task Handle(ModelApplyAllContact model, CancellationToken cancellationToken)
            {
                // DomainId text that is not a number becomes domain 0.
                long.TryParse(model.DomainId, out var domainID);
                // Takes the enum member name for PDF or TIF. The ToUpper call below makes sure the
                // text passed on is upper case, for example "PDF".
                var formatOutput = model.FormatFileIsPDF
                    ? ConversionUtils.FormatFile.PDF.ToString()
                    : ConversionUtils.FormatFile.TIF.ToString();

                _adminManager.ApplyToAllContact(domainID, formatOutput.ToUpper(), model.InclSubDomain);
            }
        }

        /// <summary>
        /// Sets two-factor enforcement for a domain's users. It validates the provider when
        /// enabling, normalizes it, then calls ApplyAllUserEnable2FA.
        /// </summary>
        public sealed class ApplyAllUserEnforce2FACommandHandler : IRequestHandler<ModelApplyAllUserEnforce2FA>
        {
            private readonly IAdminManager _adminManager;

            public ApplyAllUserEnforce2FACommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task Handle(ModelApplyAllUserEnforce2FA model, CancellationToken cancellationToken)
            {
                long.TryParse(model.DomainId, out var domainID);

                // A provider is required only when enabling. With Enable2FA false, any provider
                // text, or none, is accepted.
                if (model.Enable2FA)
                {
                    // Must come before the normalization below. That step maps any non-empty value
                    // to one of the two names, so a check placed after it would let a value such
                    // as "sms" through. Whitespace-only text fails here because of
                    // IsNullOrWhiteSpace.
                    if (string.IsNullOrWhiteSpace(model.Enable2FAProvider) ||
                        (!model.Enable2FAProvider.Equals("googletwofactorauthenticator", StringComparison.OrdinalIgnoreCase) &&
                         !model.Enable2FAProvider.Equals("emailtwofactor", StringComparison.OrdinalIgnoreCase)))
                    {
                        // Throws a plain Exception with a fixed English message, not the
                        // GARTEVIOException that CommandHandler throws for a bad Action.
                        throw new Exception("Two-factor authentication provider must be selected when 2FA is enabled.");
                    }
                }

                // Same mapping as in CommandHandler: googletwofactorauthenticator, ignoring case,
                // keeps that name, and any other non-empty text becomes emailtwofactor. With 2FA
                // disabled, "x" is therefore passed on as emailtwofactor.
                if (!string.IsNullOrEmpty(model.Enable2FAProvider))
                {
                    model.Enable2FAProvider = model.Enable2FAProvider.Equals("googletwofactorauthenticator", StringComparison.OrdinalIgnoreCase)
                        ? "googletwofactorauthenticator"
                        : "emailtwofactor";
                }
                else
                {
                    // An empty string is passed on as null. Whitespace-only text, which is allowed
                    // when disabling, is not empty, so it becomes emailtwofactor above.
                    model.Enable2FAProvider = null;
                }

                // The enable flag, the normalized provider and InclSubDomain go to IAdminManager
                // unchanged.
                _adminManager.ApplyAllUserEnable2FA(domainID, model.Enable2FA, model.Enable2FAProvider, model.InclSubDomain);
            }
        }
    }
}
