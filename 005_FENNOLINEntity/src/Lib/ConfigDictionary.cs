/*
 * Declares the settings-key half of ConfigDictionary: a long list of string constants, grouped by
 * region, naming company, SAML, culture, document, email, fax, queue, forwarding, send-control,
 * rendering, template, user, storage and feature settings. The type has no fields, methods or
 * instances; callers only read its constants. NotMapped tells Entity Framework not to treat the
 * type as an entity, and the attribute also covers the other partial declaration. Most values are
 * upper-case dotted words. Families that vary by delivery channel share one numeric suffix scheme,
 * so a new key should follow its neighbours' pattern.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Lib
{
    [NotMapped()]
    public partial class ConfigDictionary
    {
        #region General
        /// <summary>
        /// COMPANY.ADDR.STREET1 to STREET3 are three separate keys, not one indexed entry.
        /// </summary>
        public const string CompanyName = "COMPANY.NAME";
        public const string CompanyAddrCity = "COMPANY.ADDR.CITY";
        public const string CompanyAddrStreet1 = "COMPANY.ADDR.STREET1";
        public const string CompanyAddrStreet2 = "COMPANY.ADDR.STREET2";
        public const string CompanyAddrStreet3 = "COMPANY.ADDR.STREET3";
        public const string CompanyAddrPostal = "COMPANY.ADDR.POSTAL";
        public const string CompanyAddrState = "COMPANY.ADDR.STATE";
        public const string CompanyAddrCountry = "COMPANY.ADDR.COUNTRY";
        /// <summary>
        /// The key text is xDomainFQDN rather than the constant's name, so any search of stored
        /// settings must use this value.
        /// </summary>
        public const string DomainFQDN = "xDomainFQDN";
        /// <summary>
        /// SAML keys use PascalCase with no dots, unlike the upper-case dotted keys around them; an
        /// exact comparison treats SAMLIssuer and samlissuer as different keys.
        /// </summary>
        public const string SAMLIssuer = "SAMLIssuer";
        public const string SAMLCertificateValidationMode = "SAMLCertificateValidationMode";
        public const string SAMLRevocationMode = "SAMLRevocationMode";
        public const string SAMLAllowedIssuer = "SAMLAllowedIssuer";
        public const string SAMLSingleSignOnDestination = "SAMLSingleSignOnDestination";
        public const string SAMLSingleLogoutDestination = "SAMLSingleLogoutDestination";
        public const string SAMLSignatureValidationCertificates = "SAMLSignatureValidationCertificates";
        public const string SAMLSigningCertificate = "SAMLSigningCertificate";
        public const string SAMLSigningCertificatePassword = "SAMLSigningCertificatePassword";
        #endregion

        #region Culture Settings
        public const string CultureDateFormat = "CULTURE.DATE.FORMAT";
        public const string CultureLanguage = "CULTURE.LANGUAGE";
        public const string CultureTimeFormat = "CULTURE.TIME.FORMAT";
        public const string CultureTimeZone = "CULTURE.TIME.ZONE";
        #endregion

        #region Authentication Control
        public const string AuthApprovalUserID = "AUTH.APPROVAL.USER.ID";
        public const string AuthExtOn = "AUTH.EXT.ON";
        #endregion

        #region Document Control
        /// <summary>
        /// Upload allow and quota come as a domain pair and a user pair whose texts differ only in
        /// DOMAIN versus USER.
        /// </summary>
        public const string DocCtrlDmnUploadAllow = "DOC.CTRL.DOMAIN.UPLOAD.ALLOW";
        public const string DocCtrlDmnUploadQuota = "DOC.CTRL.DOMAIN.UPLOAD.QUOTA";
        public const string DocCtrlUsrUploadAllow = "DOC.CTRL.USER.UPLOAD.ALLOW";
        public const string DocCtrlUsrUploadQuota = "DOC.CTRL.USER.UPLOAD.QUOTA";
        #endregion

        #region Email Send
        /// <summary>
        /// The SSL and default-credential keys end in .ON, an ending that several other keys in
        /// this class share; the username and password keys are separate entries.
        /// </summary>
        public const string EmailSendAuthPwd = "EMAIL.SEND.AUTH.PWD";
        public const string EmailSendAuthUsn = "EMAIL.SEND.AUTH.USERNAME";
        public const string EmailSendDefaultCredential = "EMAIL.SEND.DEFAULT.CREDENTIAL.ON";
        public const string EmailSendDeliveryMethod = "EMAIL.SEND.DELIVERY.METHOD";
        public const string EmailSendPickupLocation = "EMAIL.SEND.PICKUP.LOCATION";
        public const string EmailSendPort = "EMAIL.SEND.PORT";
        public const string EmailSendServer = "EMAIL.SEND.SERVER";
        public const string EmailSendSSL = "EMAIL.SEND.SSL.ON";
        public const string EmailSendTimeout = "EMAIL.SEND.TIMEOUT";
        #endregion

        #region Fax Receive
        public const string FaxRecvAllowPartial = "FAX.RECV.ALLOW.PARTIAL";
        /// <summary>
        /// The _1 suffix is the same number that the Email-named forward and send constants below
        /// carry.
        /// </summary>
        public const string FaxRecvFwdAttachSizeEmail = "FAX.RECV.FORWARD.ATTACH.MAXBYTES_1";
        public const string FaxRecvFwdAttachEmail = "FAX.RECV.FORWARD.ATTACH_1";
        public const string FaxRecvUnassignedUser = "FAX.RECV.UNASSIGNED.USER";
        #endregion

        #region Fax Send
        /// <summary>
        /// The dial prefix and the dial suffix each pair a value key with a .RULE key beside it.
        /// </summary>
        public const string FaxSendDefaultAddrType = "FAX.SEND.DEFAULT.ADDR.TYPE";
        public const string FaxSendDialPrefix = "FAX.SEND.DIAL.PREFIX";
        public const string FaxSendDialPrefixRule = "FAX.SEND.DIAL.PREFIX.RULE";
        public const string FaxSendDialSuffix = "FAX.SEND.DIAL.SUFFIX";
        public const string FaxSendDialSuffixRule = "FAX.SEND.DIAL.SUFFIX.RULE";
        public const string FaxSendLocalCallerID = "FAX.SEND.LOCAL.CALLER.ID";
        public const string FaxSendLocalCSID = "FAX.SEND.LOCAL.CSID";
        public const string FaxSendLocalNumber = "FAX.SEND.LOCAL.NUMBER";
        public const string FaxSendXmitColor = "FAX.SEND.XMIT.COLOR";
        public const string FaxSendXmitFooter = "FAX.SEND.XMIT.FOOTER";
        public const string FaxSendXmitHeader = "FAX.SEND.XMIT.HEADER";
        public const string FaxSendXmitProtocol = "FAX.SEND.XMIT.PROTOCOL";
        public const string FaxSendXmitReso = "FAX.SEND.XMIT.RESO";
        public const string FaxSendXmitSpeed = "FAX.SEND.XMIT.SPEED";
        /// <summary>
        /// These send notification attachment keys reuse the MAXBYTES_1 and _1 pattern of the
        /// receive forward attachment keys.
        /// </summary>
        public const string FaxSendNotifyAttachSizeEmail = "FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1";
        public const string FaxSendNotifyAttachEmail = "FAX.SEND.NOTIFY.ATTACH_1";
        public const string FaxSendPageCountLimit = "FAX.SEND.PAGE.COUNT.LIMIT";
        #endregion

        #region GARTEVIO Contexts
        public const string GartevioHttpMode = "GARTEVIO.HTTP.MODE";
        public const string GartevioPort = "GARTEVIO.PORT";
        public const string GartevioServer = "GARTEVIO.SERVER";
        #endregion

        #region General Delivery From
        public const string GeneralDeliveryFrm = "GENERAL.DELIVERY.FROM";
        public const string GeneralNotificationFrm = "GENERAL.NOTIFICATION.FROM";
        public const string GeneralPwdSenderFrm = "GENERAL.PWD.SENDER.FROM";
        #endregion

        #region Queue Contexts
        /// <summary>
        /// A base priority key plus two decrement keys, the second ending in .LOW.
        /// </summary>
        public const string QueuePriority = "QUEUE.PRIORITY";
        public const string QueuePriorityDec = "QUEUE.PRIORITY.DECREMENT";
        public const string QueuePriorityDecLow = "QUEUE.PRIORITY.DECREMENT.LOW";
        #endregion

        #region Receive Domain Forward
        /// <summary>
        /// By the constant names, channels are numbered by suffix: _1 Email, _2 Fax, _3 Http, _4
        /// Ftp, _5 File, _6 Printer, _7 Mobile, _9 FaxRaw. No family in this class uses _8, and the
        /// attachment keys reuse _1.
        /// </summary>
        public const string RecvCtrlDmnFwdAttachSizeEmail = "RECV.CTRL.DOMAIN.FORWARD.ATTACH.MAXBYTES_1";
        public const string RecvCtrlDmnFwdAttachEmail = "RECV.CTRL.DOMAIN.FORWARD.ATTACH_1";
        /// <summary>
        /// RECV.CTRL.DOMAIN.FORWARD.ON carries no number, which sets it apart from the per-channel
        /// keys that follow.
        /// </summary>
        public const string RecvCtrlDmnFwdOn = "RECV.CTRL.DOMAIN.FORWARD.ON";
        public const string RecvCtrlDmnFwdEmail = "RECV.CTRL.DOMAIN.FORWARD_1";
        public const string RecvCtrlDmnFwdFax = "RECV.CTRL.DOMAIN.FORWARD_2";
        public const string RecvCtrlDmnFwdHttp = "RECV.CTRL.DOMAIN.FORWARD_3";
        public const string RecvCtrlDmnFwdFtp = "RECV.CTRL.DOMAIN.FORWARD_4";
        public const string RecvCtrlDmnFwdFile = "RECV.CTRL.DOMAIN.FORWARD_5";
        public const string RecvCtrlDmnFwdPrinter = "RECV.CTRL.DOMAIN.FORWARD_6";
        public const string RecvCtrlDmnFwdMobile = "RECV.CTRL.DOMAIN.FORWARD_7";
        public const string RecvCtrlDmnFwdFaxRaw = "RECV.CTRL.DOMAIN.FORWARD_9";
        #endregion

        #region Receive User Forward
        /// <summary>
        /// Mirrors the domain forward block with USER in place of DOMAIN, keeping the same suffix
        /// for each channel.
        /// </summary>
        public const string RecvCtrlUsrFwdAttachSizeEmail = "RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1";
        public const string RecvCtrlUsrFwdAttachEmail = "RECV.CTRL.USER.FORWARD.ATTACH_1";
        public const string RecvCtrlUsrFwdOn = "RECV.CTRL.USER.FORWARD.ON";
        public const string RecvCtrlUsrFwdEmail = "RECV.CTRL.USER.FORWARD_1";
        public const string RecvCtrlUsrFwdFax = "RECV.CTRL.USER.FORWARD_2";
        public const string RecvCtrlUsrFwdHttp = "RECV.CTRL.USER.FORWARD_3";
        public const string RecvCtrlUsrFwdFtp = "RECV.CTRL.USER.FORWARD_4";
        public const string RecvCtrlUsrFwdFile = "RECV.CTRL.USER.FORWARD_5";
        public const string RecvCtrlUsrFwdPrinter = "RECV.CTRL.USER.FORWARD_6";
        public const string RecvCtrlUsrFwdMobile = "RECV.CTRL.USER.FORWARD_7";
        public const string RecvCtrlUsrFwdFaxRaw = "RECV.CTRL.USER.FORWARD_9";
        #endregion

        #region Render Contexts
        public const string RenderDitherMode = "RENDER.DITHER.MODE";
        public const string RenderEmailAttachFormat = "RENDER.EMAIL.ATTACHMENT.FORMAT";
        public const string RenderInternal = "RENDER.INTERNAL";
        public const string RenderOutputFileType = "RENDER.OUTPUT.FILE.TYPE";
        public const string RenderOutputReso = "RENDER.OUTPUT.RESO";
        public const string RenderPageType = "RENDER.PAGE.TYPE";
        #endregion

        #region Send Control Domain
        /// <summary>
        /// Send control keys drop the FORWARD word and use SEND.CTRL.DOMAIN_n directly, with the
        /// same channel numbers as the forward blocks.
        /// </summary>
        public const string SendCtrlDmnOn = "SEND.CTRL.DOMAIN.ON";
        public const string SendCtrlDmnEmail = "SEND.CTRL.DOMAIN_1";
        public const string SendCtrlDmnFax = "SEND.CTRL.DOMAIN_2";
        /// <summary>
        /// Built from the fax key at compile time: SEND.CTRL.DOMAIN_2 plus .COLOR gives
        /// SEND.CTRL.DOMAIN_2.COLOR. Changing the fax key's text therefore also changes this key
        /// and the INTL key.
        /// </summary>
        public const string SendCtrlDmnFaxColor = SendCtrlDmnFax + ".COLOR";
        public const string SendCtrlDmnFaxIntl = SendCtrlDmnFax + ".INTL";
        public const string SendCtrlDmnHttp = "SEND.CTRL.DOMAIN_3";
        public const string SendCtrlDmnFtp = "SEND.CTRL.DOMAIN_4";
        public const string SendCtrlDmnFile = "SEND.CTRL.DOMAIN_5";
        public const string SendCtrlDmnPrinter = "SEND.CTRL.DOMAIN_6";
        public const string SendCtrlDmnMobile = "SEND.CTRL.DOMAIN_7";
        public const string SendCtrlDmnFaxRaw = "SEND.CTRL.DOMAIN_9";
        #endregion

        #region Send Control User
        public const string SendCtrlUsrOn = "SEND.CTRL.USER.ON";
        public const string SendCtrlUsrEmail = "SEND.CTRL.USER_1";
        public const string SendCtrlUsrFax = "SEND.CTRL.USER_2";
        /// <summary>
        /// Same composition as the domain block, giving SEND.CTRL.USER_2.COLOR and
        /// SEND.CTRL.USER_2.INTL.
        /// </summary>
        public const string SendCtrlUsrFaxColor = SendCtrlUsrFax + ".COLOR";
        public const string SendCtrlUsrFaxIntl = SendCtrlUsrFax + ".INTL";
        public const string SendCtrlUsrHttp = "SEND.CTRL.USER_3";
        public const string SendCtrlUsrFtp = "SEND.CTRL.USER_4";
        public const string SendCtrlUsrFile = "SEND.CTRL.USER_5";
        public const string SendCtrlUsrPrinter = "SEND.CTRL.USER_6";
        public const string SendCtrlUsrMobile = "SEND.CTRL.USER_7";
        public const string SendCtrlUsrFaxRaw = "SEND.CTRL.USER_9";
        /// <summary>
        /// Both the user and the domain attachment keys sit in this region; the domain ones are not
        /// in the Send Control Domain region above.
        /// </summary>
        public const string SendCtrlUsrAttachSizeEmail = "SEND.CTRL.USER.ATTACH.MAXBYTES_1";
        public const string SendCtrlUsrAttachEmail = "SEND.CTRL.USER.ATTACH_1";
        public const string SendCtrlDmnAttachSizeEmail = "SEND.CTRL.DOMAIN.ATTACH.MAXBYTES_1";
        public const string SendCtrlDmnAttachEmail = "SEND.CTRL.DOMAIN.ATTACH_1";
        public const string SendCtrlTrackMax = "SEND.CTRL.TRACK.MAX";
        #endregion

        #region Send Exchange MX
        /// <summary>
        /// Attempt and retry-delay keys exist for all eight channel numbers, while result keys
        /// exist only for _1 and _3.
        /// </summary>
        public const string SendXmitMxAttemptEmail = "SEND.XMIT.MX_ATTEMPT_1";
        public const string SendXmitMxAttemptFax = "SEND.XMIT.MX_ATTEMPT_2";
        public const string SendXmitMxAttemptHttp = "SEND.XMIT.MX_ATTEMPT_3";
        public const string SendXmitMxAttemptFtp = "SEND.XMIT.MX_ATTEMPT_4";
        public const string SendXmitMxAttemptFile = "SEND.XMIT.MX_ATTEMPT_5";
        public const string SendXmitMxAttemptPrinter = "SEND.XMIT.MX_ATTEMPT_6";
        public const string SendXmitMxAttemptMobile = "SEND.XMIT.MX_ATTEMPT_7";
        public const string SendXmitMxAttemptFaxRaw = "SEND.XMIT.MX_ATTEMPT_9";
        public const string SendXmitResEmail = "SEND.XMIT.RES_1";
        public const string SendXmitResHttp = "SEND.XMIT.RES_3";
        public const string SendXmitRetryDelayEmail = "SEND.XMIT.RETRY.DELAY_1";
        public const string SendXmitRetryDelayFax = "SEND.XMIT.RETRY.DELAY_2";
        public const string SendXmitRetryDelayHttp = "SEND.XMIT.RETRY.DELAY_3";
        public const string SendXmitRetryDelayFtp = "SEND.XMIT.RETRY.DELAY_4";
        public const string SendXmitRetryDelayFile = "SEND.XMIT.RETRY.DELAY_5";
        public const string SendXmitRetryDelayPrinter = "SEND.XMIT.RETRY.DELAY_6";
        public const string SendXmitRetryDelayMobile = "SEND.XMIT.RETRY.DELAY_7";
        public const string SendXmitRetryDelayFaxRaw = "SEND.XMIT.RETRY.DELAY_9";
        #endregion

        #region Support Contexts
        public const string SupportAddr = "SUPPORT.ADDRESS";
        public const string SupportComp = "SUPPORT.COMPANY";
        public const string SupportEmailFrm = "SUPPORT.EMAIL.FROM";
        public const string SupportPhone = "SUPPORT.PHONE";
        public const string SupportReqEmail = "SUPPORT.REQUEST.EMAIL";
        public const string SupportReqUrl = "SUPPORT.REQUEST.URL";
        public const string SupportWebsite = "SUPPORT.WEBSITE";
        #endregion

        #region Telco Dial Rules
        public const string TelcoDialRulesAreaCode = "TELCO.DIAL.RULES.AREA.CODE";
        public const string TelcoDialRulesCountryCode = "TELCO.DIAL.RULES.COUNTRY.CODE";
        #endregion

        #region Template Contexts
        /// <summary>
        /// Notification template keys end in short letter codes that must be used exactly as
        /// written. Two more, MSB and RP, are declared in the System Defaults region.
        /// </summary>
        public const string TemplateDelivery = "TEMPLATE.DELIVERY";
        public const string TemplateNotifyAR = "TEMPLATE.NOTIFY.AR";
        public const string TemplateNotifyARF = "TEMPLATE.NOTIFY.ARF";
        public const string TemplateNotifyARS = "TEMPLATE.NOTIFY.ARS";
        public const string TemplateNotifyMAR = "TEMPLATE.NOTIFY.MAR";
        public const string TemplateNotifyMFR = "TEMPLATE.NOTIFY.MFR";
        public const string TemplateNotifyMRF = "TEMPLATE.NOTIFY.MRF";
        public const string TemplateNotifyMRS = "TEMPLATE.NOTIFY.MRS";
        public const string TemplateNotifyMSF = "TEMPLATE.NOTIFY.MSF";
        public const string TemplateNotifyMSS = "TEMPLATE.NOTIFY.MSS";
        public const string TemplateNotifyRE = "TEMPLATE.NOTIFY.RE";
        public const string TemplateNotifyRRF = "TEMPLATE.NOTIFY.RRF";
        public const string TemplateNotifyRRS = "TEMPLATE.NOTIFY.RRS";
        public const string TemplateNotifySP = "TEMPLATE.NOTIFY.SP";
        public const string TemplatePrintMsg = "TEMPLATE.PRINT.MSG";
        #endregion

        #region User Contexts
        /// <summary>
        /// User keys start with USER, except the two FAX.SEND.RAW.DIAL.RULE keys, which are
        /// declared in this region but carry the FAX.SEND prefix.
        /// </summary>
        public const string UsrAddrBookEdit = "USER.ADDRBOOK.EDIT";
        public const string UsrAddrBookEditPriv = "USER.ADDRBOOK.EDIT.PRIV";
        public const string UsrAdvancedEvents = "USER.ADVANCED.EVENTS";
        public const string UsrAdvancedSend = "USER.ADVANCED.SEND";
        public const string UsrAutoLogon = "USER.AUTO.LOGON";
        public const string UsrDefaultCP = "USER.DEFAULT.COVER.PAGE";
        public const string UsrMsgAssign = "USER.MSG.ASSIGN";
        public const string UsrMsgDeletePermanentAllow = "USER.MSG.DELETE.PERMANENT.ALLOW";
        public const string UsrMsgRecvFail = "USER.MSG.RECEIVE.FAIL";
        public const string UsrMsgRecvSuccess = "USER.MSG.RECEIVE.SUCCESS";
        public const string UsrMsgSendFail = "USER.MSG.SEND.FAIL";
        public const string UsrMsgSendSuccess = "USER.MSG.SEND.SUCCESS";
        public const string UsrOptionSet = "USER.OPTION.SET";
        public const string UsrPFolderLevelAllow = "USER.P.FOLDER.LEVEL.ALLOW";
        public const string UsrDelegationAllow = "USER.DELEGATION.ALLOW";

        /// <summary>
        /// The domain-level counterpart of the integration enable key is DmnExchIntEnable, in the
        /// Feature Toggle region.
        /// </summary>
        public const string UsrExchDomain = "USER.EXCHANGE.DOMAIN";
        public const string UsrExchIntEnable = "USER.EXCHANGE.INTEGRATION.ENABLE";
        public const string UsrExchPwd = "USER.EXCHANGE.PASSWORD";
        public const string UsrExchUsn = "USER.EXCHANGE.USERNAME";
        public const string UsrPreferPrintSaveFormat = "USER.PREFER.PRINT.SAVE.FORMAT";
        public const string UsrPreferFileFormat = "USER.PREFER.FILE.FORMAT";
        public const string UsrDefaultGridPageSize = "USER.DEFAULT.GRID.PAGE.SIZE";
        public const string UsrDefaultGridRefreshInterval = "USER.DEFAULT.GRID.REFRESH.INTERVAL";
        /// <summary>
        /// The key text USER.MSG.IB.SENDER.NAME.MATCH does not echo the constant name, so searches
        /// of stored settings need this value.
        /// </summary>
        public const string UsrPreferSendernameFilter = "USER.MSG.IB.SENDER.NAME.MATCH";
        public const string FaxSendRawDialRuleOn = "FAX.SEND.RAW.DIAL.RULE.ON";
        public const string FaxSendRawDialRuleInherit = "FAX.SEND.RAW.DIAL.RULE.INHERIT";

        public const string UsrBroadcastAllow = "USER.BROADCAST.ALLOW";
        #endregion

        #region Forwarding Control Context
        /// <summary>
        /// These user and domain .ON keys differ in text from RECV.CTRL.USER.FORWARD.ON and
        /// RECV.CTRL.DOMAIN.FORWARD.ON above, so they are distinct settings.
        /// </summary>
        public const string FwdCtrlUsrOn = "FORWARD.CTRL.USER.ON";
        public const string FwdCtrlDmnOn = "FORWARD.CTRL.DOMAIN.ON";
        #endregion

        #region Storage Locations
        /// <summary>
        /// Storage keys begin with a number from 101 to 107 in declaration order, so an ordinal
        /// sort of the texts lists them in this order.
        /// </summary>
        public const string StorageUploadDoc = "101.UPLOAD.DOCUMENT";
        public const string StorageMsgOutbound = "102.MESSAGE.OUTBOUND";
        public const string StorageMsgInbound = "103.MESSAGE.INBOUND";
        public const string StorageRenderXmlFile = "104.RENDER.XML.FILE.STORAGE";
        public const string StorageMsgAttachment = "105.MESSAGE.ATTACHMENT";
        public const string StorageRenderTemp = "106.RENDER.TEMP.STORAGE";
        public const string StorageTempFolder = "107.TEMP.FOLDER";
        #endregion

        #region Feature Toggle
        /// <summary>
        /// The toggle keys mix USER and DOMAIN prefixes. DmnDelgAllow pairs by text with
        /// UsrDelegationAllow's USER.DELEGATION.ALLOW.
        /// </summary>
        public const string UsrMsgAutoResumeOn = "USER.MSG.AUTO.RESUME.ON";
        public const string UsrMsgHistoryViewAllow = "USER.MSG.HISTORY.VIEW.ALLOW";
        public const string DmnExchIntEnable = "DOMAIN.EXCHANGE.INTEGRATION.ENABLE";
        public const string DmnDelgAllow = "DOMAIN.DELEGATION.ALLOW";
        #endregion

        #region System Defaults
        /// <summary>
        /// TEMPLATE.NOTIFY.MSB and TEMPLATE.NOTIFY.RP, the latter named TemplateResetPwd, belong to
        /// the template family but are declared here.
        /// </summary>
        public const string UsrMsgSendBatch = "USER.MSG.SEND.BATCH";
        public const string TemplateNotifyMSB = "TEMPLATE.NOTIFY.MSB";
        public const string DmnOcrAllow = "DOMAIN.OCR.ALLOW";
        public const string DmnOcrLang = "DOMAIN.OCR.LANGUAGE";
        public const string RenderSkipBlank = "RENDER.SKIP.BLANK";
        public const string TemplateResetPwd = "TEMPLATE.NOTIFY.RP";
        #endregion

        /// <summary>
        /// These keys sit outside any region. The user send limit key uses an underscore before
        /// LIMIT, and print and download each have a domain and a user key.
        /// </summary>
        public const string SendCtrlUsrXsactLimit = "SEND.CTRL.USER.XSACT_LIMIT";
        public const string DmnMsgDownload = "DOMAIN.MSG.DOWNLOAD";
        public const string DmnMsgPrint = "DOMAIN.MSG.PRINT";
        public const string UsrMsgPrint = "USER.MSG.PRINT";
        public const string UsrMsgDownload = "USER.MSG.DOWNLOAD";

        #region 2FA Toggle
        /// <summary>
        /// The provider names emailtwofactor and googletwofactorauthenticator are declared in the
        /// identity-and-roles part of this class.
        /// </summary>
        public const string DmnEnforce2FA = "DOMAIN.ENFORCE2FA";
        public const string DmnEnforce2FAProvider = "DOMAIN.ENFORCE2FA.PROVIDER";
        #endregion
    }
}
