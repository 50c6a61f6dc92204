/*
 * Builds the configuration rows for one user from a save request by pairing each fixed setting key
 * with a value and its matching _IsSet flag. The values come from the request's general, fax,
 * permission, SMTP relay and Exchange integration sections. Only the default cover page is
 * normalized first: a null or "none" value becomes null. Everything else goes, in listed order,
 * through one GetUserConfig call per key inside a single list initializer. The two format settings
 * pass through AttacthmentFormat before GetUserConfig.
 */
using FENNOLIN.SL.Extension;
using System.Collections.Generic;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public partial class ManageUser
    {
        public partial class SaveHandler : MediatR.IRequestHandler<SaveQuery, SaveQueryModel>
        {
            #region QUERY

            /// <summary>
            /// Returns a new list on each call, with userid handed to every GetUserConfig call. The
            /// request's faxSetting, generalSetting, Permission, SMTPRelay and ExchangeIntegration
            /// objects are read without null checks. A null section throws NullReferenceException,
            /// faxSetting first since it is read before the list is built. The stored key is always
            /// the string literal, not the property name. For example, TEMPLATE.NOTIFY.RP takes
            /// TemplateResetPwd and AUTH.APPROVAL.USER.ID takes AuthApprovalUserName, so renaming a
            /// property leaves the saved key unchanged.
            /// </summary>
            public List<FENNOLIN.Entity.Cfg.UserConfig> GetUserConfigList(long userid, SaveQuery request)
            {
                // Starts as null so that a missing value and an explicit "none" choice both reach
                // USER.DEFAULT.COVER.PAGE as null. UsrDefaultCP_IsSet is still passed unchanged in
                // both cases.
                string defaultCoverPage = null;
                // The null test must come first, because calling ToLower on a null string throws.
                // The comparison ignores case. "None" and "NONE" both lower to "none", so the
                // cover page stays null. "Standard" is not "none", so it is copied. An empty
                // string is neither null nor "none", so it is copied as an empty string rather
                // than becoming null.
                if (request.faxSetting.UsrDefaultCP != null && !request.faxSetting.UsrDefaultCP.ToLower().Equals("none"))
                {
                    // Copied exactly as received, with its original case and no trimming. " none "
                    // with surrounding spaces does not equal "none", so it is kept as a cover page
                    // name.
                    defaultCoverPage = request.faxSetting.UsrDefaultCP;
                }

                // Entries appear in the returned list in the order written here, grouped by the
                // section comments. A key named in an EXCLUDED comment has no entry, so it is not
                // part of the list. In each key with a numeric suffix, the suffix matches the
                // channel in the paired property name: _1 Email, _2 Fax, _3 Http, _4 Ftp, _5 File,
                // _6 Printer, _9 FaxRaw. For example, SEND.XMIT.RETRY.DELAY_4 takes
                // SendXmitRetryDelayFtp. A new channel setting should follow the same pairing.
                return new List<FENNOLIN.Entity.Cfg.UserConfig>
                {
                    // EXCLUDED: USER.TRAY.PATH reserved for drag drop cover page design feature

                    // ------------------------------- General Setting
                    // EXCLUDED: GENERAL.STYLE.MODE
                    userid.GetUserConfig("COMPANY.NAME", request.generalSetting.CompanyName, request.generalSetting.CompanyName_IsSet),
                    userid.GetUserConfig("COMPANY.ADDR.STREET1", request.generalSetting.CompanyAddrStreet1, request.generalSetting.CompanyAddrStreet1_IsSet),
                    userid.GetUserConfig("COMPANY.ADDR.STREET2", request.generalSetting.CompanyAddrStreet2, request.generalSetting.CompanyAddrStreet2_IsSet),
                    userid.GetUserConfig("COMPANY.ADDR.STREET3", request.generalSetting.CompanyAddrStreet3, request.generalSetting.CompanyAddrStreet3_IsSet),
                    userid.GetUserConfig("COMPANY.ADDR.CITY", request.generalSetting.CompanyAddrCity, request.generalSetting.CompanyAddrCity_IsSet),
                    userid.GetUserConfig("COMPANY.ADDR.STATE", request.generalSetting.CompanyAddrState, request.generalSetting.CompanyAddrState_IsSet),
                    userid.GetUserConfig("COMPANY.ADDR.POSTAL", request.generalSetting.CompanyAddrPostal, request.generalSetting.CompanyAddrPostal_IsSet),
                    userid.GetUserConfig("COMPANY.ADDR.COUNTRY", request.generalSetting.CompanyAddrCountry, request.generalSetting.CompanyAddrCountry_IsSet),
                    userid.GetUserConfig("CULTURE.LANGUAGE", request.generalSetting.CultureLanguage, request.generalSetting.CultureLanguage_IsSet),
                    userid.GetUserConfig("CULTURE.DATE.FORMAT", request.generalSetting.CultureDateFormat, request.generalSetting.CultureDateFormat_IsSet),
                    userid.GetUserConfig("CULTURE.TIME.FORMAT", request.generalSetting.CultureTimeFormat, request.generalSetting.CultureTimeFormat_IsSet),
                    userid.GetUserConfig("CULTURE.TIME.ZONE", request.generalSetting.CultureTimeZone, request.generalSetting.CultureTimeZone_IsSet),
                    userid.GetUserConfig("QUEUE.PRIORITY", request.generalSetting.QueuePriority, request.generalSetting.QueuePriority_IsSet),
                    userid.GetUserConfig("QUEUE.PRIORITY.DECREMENT", request.generalSetting.QueuePriorityDec, request.generalSetting.QueuePriorityDec_IsSet),
                    userid.GetUserConfig("GENERAL.PWD.SENDER.FROM", request.generalSetting.GeneralPwdSenderFrm, request.generalSetting.GeneralPwdSenderFrm_IsSet),
                    userid.GetUserConfig("GENERAL.NOTIFICATION.FROM", request.generalSetting.GeneralNotificationFrm, request.generalSetting.GeneralNotificationFrm_IsSet),
                    userid.GetUserConfig("GENERAL.DELIVERY.FROM", request.generalSetting.GeneralDeliveryFrm, request.generalSetting.GeneralDeliveryFrm_IsSet),

                    // EXCLUDED: TEMPLATE.DELIVERY.EMAIL.SUBJECT, TEMPLATE.DELIVERY.EMAIL.BODY, TEMPLATE.NOTIFY.MAIL.SUBJECT
                    // EXCLUDED: LOGON.KEEPALIVE.FREQ, LOGON.PAGE.MESSAGE, LOGON.FORGET.PASSWORD.URL, BRANDING.EMAIL.FOOTER
                    // EXCLUDED: BRANDING.EMAIL.SERVER, BRANDING.EMAIL.PORT, BRANDING.EMAIL.TIMEOUT, BRANDING.EMAIL.RETRY.COUNT
                    // EXCLUDED: BRANDING.EMAIL.RETRY.DELAY, BRANDING.EMAIL.DEFAULT.CREDENTIAL.ON, BRANDING.EMAIL.AUTH.USERNAME
                    // EXCLUDED: BRANDING.EMAIL.AUTH.PWD, BRANDING.EMAIL.SSL.ON, BRANDING.FWD.FAX.INBOUND.DISPLAY.NAME
                    // EXCLUDED: BRANDING.FWD.FAX.INBOUND.EMAIL.ADDRESS, RENDER.PORTRAIT.DIMENSION
                    // EXCLUDED: RENDER.PAPER.SIZE, RENDER.MC.MIN.RESO.VERT, RENDER.MC.PLUGIN.FILE.THRESHOLD, RENDER.EMAIL.ATTACHMENT.MAX.BYTES
                    // EXCLUDED: FXCWEBPORTAL_LAST_USER_XML_URL_DB_FILENAME, GARTEVIO_PRODUCE_FILE_SIZE_INCLUDING_METADATA, GARTEVIO_LARGE_IMAGE_DISPLAY_SIZE_THRESHOLD
                    // EXCLUDED: GARTEVIO_IMAGE_DISPLAY_WIDTH, GARTEVIO_IMAGE_DISPLAY_WIDTH2, GARTEVIO_IMAGE_DISPLAY_WIDTH_FULL_PARAM, GARTEVIO_IMAGE_DISPLAY_WIDTH_SMALL_PARAM
                    // EXCLUDED: GARTEVIO_IMAGE_DISPLAY_HEIGHT, GARTEVIO_IMAGE_DISPLAY_HEIGHT2, MC_DOMAIN_LOGON_MESSAGE_TITLE

                    userid.GetUserConfig("TEMPLATE.DELIVERY", request.generalSetting.TemplateDelivery, request.generalSetting.TemplateDelivery_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.MSS", request.generalSetting.TemplateNotifyMSS, request.generalSetting.TemplateNotifyMSS_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.MSF", request.generalSetting.TemplateNotifyMSF, request.generalSetting.TemplateNotifyMSF_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.MRS", request.generalSetting.TemplateNotifyMRS, request.generalSetting.TemplateNotifyMRS_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.MRF", request.generalSetting.TemplateNotifyMRF, request.generalSetting.TemplateNotifyMRF_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.RRS", request.generalSetting.TemplateNotifyRRS, request.generalSetting.TemplateNotifyRRS_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.RRF", request.generalSetting.TemplateNotifyRRF, request.generalSetting.TemplateNotifyRRF_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.MAR", request.generalSetting.TemplateNotifyMAR, request.generalSetting.TemplateNotifyMAR_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.SP", request.generalSetting.TemplateNotifySP, request.generalSetting.TemplateNotifySP_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.RP", request.generalSetting.TemplateResetPwd, request.generalSetting.TemplateResetPwd_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.AR", request.generalSetting.TemplateNotifyAR, request.generalSetting.TemplateNotifyAR_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.ARS", request.generalSetting.TemplateNotifyARS, request.generalSetting.TemplateNotifyARS_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.ARF", request.generalSetting.TemplateNotifyARF, request.generalSetting.TemplateNotifyARF_IsSet),
                    userid.GetUserConfig("TEMPLATE.NOTIFY.MSB", request.generalSetting.TemplateNotifyMSB, request.generalSetting.TemplateNotifyMSB_IsSet),
                    // EXCLUDED:  EJ.MSG.PONDER.NOTIFY.IB, EJ.MSG.PONDER.NOTIFY.OB, EJ.MSG.TIMEOUT, EJ.MSG.PONDER.ATTEMPT, EJ.MSG.SEND.PONDER.DURATION, EJ.MSG.RECV.PONDER.DURATION


                    userid.GetUserConfig("SEND.XMIT.RETRY.DELAY_2", request.generalSetting.SendXmitRetryDelayFax, request.generalSetting.SendXmitRetryDelayFax_IsSet),
                    userid.GetUserConfig("SEND.XMIT.RETRY.DELAY_9", request.generalSetting.SendXmitRetryDelayFaxRaw, request.generalSetting.SendXmitRetryDelayFaxRaw_IsSet),
                    userid.GetUserConfig("SEND.XMIT.RETRY.DELAY_1", request.generalSetting.SendXmitRetryDelayEmail, request.generalSetting.SendXmitRetryDelayEmail_IsSet),
                    userid.GetUserConfig("SEND.XMIT.RETRY.DELAY_3", request.generalSetting.SendXmitRetryDelayHttp, request.generalSetting.SendXmitRetryDelayHttp_IsSet),
                    userid.GetUserConfig("SEND.XMIT.RETRY.DELAY_4", request.generalSetting.SendXmitRetryDelayFtp, request.generalSetting.SendXmitRetryDelayFtp_IsSet),
                    userid.GetUserConfig("SEND.XMIT.RETRY.DELAY_5", request.generalSetting.SendXmitRetryDelayFile, request.generalSetting.SendXmitRetryDelayFile_IsSet),
                    userid.GetUserConfig("SEND.XMIT.RETRY.DELAY_6", request.generalSetting.SendXmitRetryDelayPrinter, request.generalSetting.SendXmitRetryDelayPrinter_IsSet),
                    // EXCLUDED: SEND.XMIT.RETRY.DELAY_5.B

                    userid.GetUserConfig("SEND.XMIT.MX_ATTEMPT_2", request.generalSetting.SendXmitMxAttemptFax, request.generalSetting.SendXmitMxAttemptFax_IsSet),                
                    userid.GetUserConfig("SEND.XMIT.MX_ATTEMPT_9", request.generalSetting.SendXmitMxAttemptFaxRaw, request.generalSetting.SendXmitMxAttemptFaxRaw_IsSet),                
                    userid.GetUserConfig("SEND.XMIT.MX_ATTEMPT_1", request.generalSetting.SendXmitMxAttemptEmail, request.generalSetting.SendXmitMxAttemptEmail_IsSet),                
                    userid.GetUserConfig("SEND.XMIT.MX_ATTEMPT_3", request.generalSetting.SendXmitMxAttemptHttp, request.generalSetting.SendXmitMxAttemptHttp_IsSet),                
                    userid.GetUserConfig("SEND.XMIT.MX_ATTEMPT_4", request.generalSetting.SendXmitMxAttemptFtp, request.generalSetting.SendXmitMxAttemptFtp_IsSet),                
                    userid.GetUserConfig("SEND.XMIT.MX_ATTEMPT_5", request.generalSetting.SendXmitMxAttemptFile, request.generalSetting.SendXmitMxAttemptFile_IsSet),                
                    userid.GetUserConfig("SEND.XMIT.MX_ATTEMPT_6", request.generalSetting.SendXmitMxAttemptPrinter, request.generalSetting.SendXmitMxAttemptPrinter_IsSet),
                    userid.GetUserConfig("AUTH.APPROVAL.USER.ID", request.generalSetting.AuthApprovalUserName, request.generalSetting.AuthApprovalUserName_IsSet),
                    userid.GetUserConfig("RENDER.EMAIL.ATTACHMENT.FORMAT", AttacthmentFormat(request.generalSetting.RenderEmailAttachFormat), request.generalSetting.RenderEmailAttachFormat_IsSet),
                    userid.GetUserConfig("USER.PREFER.PRINT.SAVE.FORMAT", AttacthmentFormat(request.generalSetting.UsrPreferPrintSaveFormat), request.generalSetting.UsrPreferPrintSaveFormat_IsSet),

                    // ------------------------------- Preference Setting

                    userid.GetUserConfig("USER.DEFAULT.GRID.PAGE.SIZE", request.generalSetting.UsrDefaultGridPageSize, request.generalSetting.UsrDefaultGridPageSize_IsSet),
                    userid.GetUserConfig("USER.DEFAULT.GRID.REFRESH.INTERVAL", request.generalSetting.UsrDefaultGridRefreshInterval, request.generalSetting.UsrDefaultGridRefreshInterval_IsSet),
                    userid.GetUserConfig("USER.MSG.IB.SENDER.NAME.MATCH", request.generalSetting.UsrPreferSendernameFilter, request.generalSetting.UsrPreferSendernameFilter_IsSet),


                    // ------------------------------- Fax Setting

                    userid.GetUserConfig("TELCO.DIAL.RULES.COUNTRY.CODE", request.faxSetting.TelcoDialRulesCountryCode, request.faxSetting.TelcoDialRulesCountryCode_IsSet),
                    userid.GetUserConfig("TELCO.DIAL.RULES.AREA.CODE", request.faxSetting.TelcoDialRulesAreaCode, request.faxSetting.TelcoDialRulesAreaCode_IsSet),
                    userid.GetUserConfig("FAX.SEND.DIAL.PREFIX", request.faxSetting.FaxSendDialPrefix, request.faxSetting.FaxSendDialPrefix_IsSet),
                    userid.GetUserConfig("FAX.SEND.DIAL.PREFIX.RULE", request.faxSetting.FaxSendDialPrefixRule, request.faxSetting.FaxSendDialPrefixRule_IsSet),
                    userid.GetUserConfig("FAX.SEND.DIAL.SUFFIX", request.faxSetting.FaxSendDialSuffix, request.faxSetting.FaxSendDialSuffix_IsSet),
                    userid.GetUserConfig("FAX.SEND.DIAL.SUFFIX.RULE", request.faxSetting.FaxSendDialSuffixRule, request.faxSetting.FaxSendDialSuffixRule_IsSet),
                    userid.GetUserConfig("FAX.SEND.LOCAL.CSID", request.faxSetting.FaxSendLocalCSID, request.faxSetting.FaxSendLocalCSID_IsSet),
                    userid.GetUserConfig("FAX.SEND.LOCAL.CALLER.ID", request.faxSetting.FaxSendLocalCallerID, request.faxSetting.FaxSendLocalCallerID_IsSet),
                    userid.GetUserConfig("FAX.SEND.LOCAL.NUMBER", request.faxSetting.FaxSendLocalNumber, request.faxSetting.FaxSendLocalNumber_IsSet),
                    userid.GetUserConfig("FAX.SEND.DEFAULT.ADDR.TYPE", request.faxSetting.FaxSendDefaultAddrType, request.faxSetting.FaxSendDefaultAddrType_IsSet),

                    // EXCLUDED: DOMAIN.FAX.DEFAULT.PNAME.SEND, DOMAIN.FAX.DEFAULT.PNAME.RECV

                    userid.GetUserConfig("FAX.SEND.NOTIFY.ATTACH_1", request.faxSetting.FaxSendNotifyAttachEmail, request.faxSetting.FaxSendNotifyAttachEmail_IsSet),
                    userid.GetUserConfig("FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1", request.faxSetting.FaxSendNotifyAttachSizeEmail, request.faxSetting.FaxSendNotifyAttachSizeEmail_IsSet),

                    // ------------------------------- Fax Sending Preference
                    userid.GetUserConfig("FAX.SEND.XMIT.RESO", request.faxSetting.FaxSendXmitReso, request.faxSetting.FaxSendXmitReso_IsSet),
                    userid.GetUserConfig("FAX.SEND.XMIT.HEADER", request.faxSetting.FaxSendXmitHeader, request.faxSetting.FaxSendXmitHeader_IsSet),
                    userid.GetUserConfig("FAX.SEND.PAGE.COUNT.LIMIT", request.faxSetting.FaxSendPageCountLimit, request.faxSetting.FaxSendPageCountLimit_IsSet),
                    userid.GetUserConfig("SEND.CTRL.USER.XSACT_LIMIT", request.faxSetting.SendCtrlUsrXsactLimit, request.faxSetting.SendCtrlUsrXsactLimit_IsSet),

                    // ------------------------------- Fax Receive Preference

                    userid.GetUserConfig("FAX.RECV.ALLOW.PARTIAL", request.faxSetting.FaxRecvAllowPartial, request.faxSetting.FaxRecvAllowPartial_IsSet),
                    userid.GetUserConfig("FAX.RECV.FORWARD.ATTACH_1", request.faxSetting.FaxRecvFwdAttachEmail, request.faxSetting.FaxRecvFwdAttachEmail_IsSet),
                    userid.GetUserConfig("FAX.RECV.FORWARD.ATTACH.MAXBYTES_1", request.faxSetting.FaxRecvFwdAttachSizeEmail, request.faxSetting.FaxRecvFwdAttachSizeEmail_IsSet),
                    userid.GetUserConfig("FAX.RECV.UNASSIGNED.USER", request.faxSetting.FaxRecvUnassignedUser,request.faxSetting.FaxRecvUnassignedUser_IsSet),
                    userid.GetUserConfig("USER.DEFAULT.COVER.PAGE", defaultCoverPage, request.faxSetting.UsrDefaultCP_IsSet),

                    // ------------------------------- Permission

                    userid.GetUserConfig("USER.MSG.ASSIGN", request.Permission.UsrMsgAssign, request.Permission.UsrMsgAssign_IsSet),
                    userid.GetUserConfig("USER.MSG.DELETE.PERMANENT.ALLOW", request.Permission.UsrMsgDeletePermanentAllow, request.Permission.UsrMsgDeletePermanentAllow_IsSet),
                    userid.GetUserConfig("USER.BROADCAST.ALLOW", request.Permission.UsrBroadcastAllow, request.Permission.UsrBroadcastAllow_IsSet),
                    userid.GetUserConfig("USER.DELEGATION.ALLOW", request.Permission.UsrDelegationAllow, request.Permission.UsrDelegationAllow_IsSet),
                    userid.GetUserConfig("USER.MSG.AUTO.RESUME.ON", request.Permission.UsrMsgAutoResumeOn, request.Permission.UsrMsgAutoResumeOn_IsSet),
                    userid.GetUserConfig("USER.MSG.HISTORY.VIEW.ALLOW", request.Permission.UsrMsgHistoryViewAllow, request.Permission.UsrMsgHistoryViewAllow_IsSet),
                    userid.GetUserConfig("USER.MSG.DOWNLOAD", request.Permission.UsrMsgDownload, request.Permission.UsrMsgDownload_IsSet),
                    userid.GetUserConfig("USER.MSG.PRINT", request.Permission.UsrMsgPrint, request.Permission.UsrMsgPrint_IsSet),

                    userid.GetUserConfig("USER.ADDRBOOK.EDIT", request.Permission.UsrAddrBookEdit, request.Permission.UsrAddrBookEdit_IsSet),

                    // EXCLUDED: "USER.ADDRBOOK.POPUP" "USER.CREDIT.CHANGE.HANDLE" "USER.ADDRBOOK.MANAGE"
                    userid.GetUserConfig("USER.P.FOLDER.LEVEL.ALLOW", request.Permission.UsrPFolderLevelAllow, request.Permission.UsrPFolderLevelAllow_IsSet),

                    // EXCLUDED: USER.SETTING.EDIT.ON, USER.VOICE.TO.TEXT.EDIT.ON, USER.TEXT.TO.VOICE.EDIT.ON, USER.DELEGATE.ADDR.ADD.ON, USER.DELEGATE.ADDR.DELETE.ON

                    userid.GetUserConfig("USER.MSG.RECEIVE.SUCCESS", request.Permission.UsrMsgRecvSuccess, request.Permission.UsrMsgRecvSuccess_IsSet),
                    userid.GetUserConfig("USER.MSG.RECEIVE.FAIL", request.Permission.UsrMsgRecvFail, request.Permission.UsrMsgRecvFail_IsSet),
                    userid.GetUserConfig("USER.MSG.SEND.SUCCESS", request.Permission.UsrMsgSendSuccess, request.Permission.UsrMsgSendSuccess_IsSet),
                    userid.GetUserConfig("USER.MSG.SEND.FAIL", request.Permission.UsrMsgSendFail, request.Permission.UsrMsgSendFail_IsSet),
                    userid.GetUserConfig("USER.MSG.SEND.BATCH", request.Permission.UsrMsgSendBatch, request.Permission.UsrMsgSendBatch_IsSet),

                    // EXCLUDED: DOMAIN.RECV.CTRL.ALLOW, DOMAIN.SEND.CTRL.ALLOW, SEND.CTRL.USER.TIMEZONE

                    userid.GetUserConfig("RECV.CTRL.USER.FORWARD.ON", request.Permission.RecvCtrlUsrFwdOn, request.Permission.RecvCtrlUsrFwdOn_IsSet),
                    userid.GetUserConfig("RECV.CTRL.USER.FORWARD_2", request.Permission.RecvCtrlUsrFwdFax, request.Permission.RecvCtrlUsrFwdFax_IsSet),
                    userid.GetUserConfig("RECV.CTRL.USER.FORWARD_9", request.Permission.RecvCtrlUsrFwdFaxRaw, request.Permission.RecvCtrlUsrFwdFaxRaw_IsSet),
                    userid.GetUserConfig("RECV.CTRL.USER.FORWARD_1", request.Permission.RecvCtrlUsrFwdEmail, request.Permission.RecvCtrlUsrFwdEmail_IsSet),
                    userid.GetUserConfig("RECV.CTRL.USER.FORWARD.ATTACH_1", request.Permission.RecvCtrlUsrFwdAttachEmail, request.Permission.RecvCtrlUsrFwdAttachEmail_IsSet),
                    userid.GetUserConfig("RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1", request.Permission.RecvCtrlUsrFwdAttachSizeEmail, request.Permission.RecvCtrlUsrFwdAttachSizeEmail_IsSet),
                    userid.GetUserConfig("RECV.CTRL.USER.FORWARD_6", request.Permission.RecvCtrlUsrFwdPrinter, request.Permission.RecvCtrlUsrFwdPrinter_IsSet),

                    // EXCLUDED: RECV.CTRL.USER.FORWARD_6.B
                    userid.GetUserConfig("RECV.CTRL.USER.FORWARD_3", request.Permission.RecvCtrlUsrFwdHttp, request.Permission.RecvCtrlUsrFwdHttp_IsSet),
                    userid.GetUserConfig("RECV.CTRL.USER.FORWARD_4", request.Permission.RecvCtrlUsrFwdFtp, request.Permission.RecvCtrlUsrFwdFtp_IsSet),
                    userid.GetUserConfig("RECV.CTRL.USER.FORWARD_5", request.Permission.RecvCtrlUsrFwdFile, request.Permission.RecvCtrlUsrFwdFile_IsSet),

                    // EXCLUDED: SEND.CTRL.USER.TIMEZONE.ALLOW, SEND.CTRL.USER.TIMEZONE.VALUE
                    userid.GetUserConfig("SEND.CTRL.USER.ON", request.Permission.SendCtrlUsrOn, request.Permission.SendCtrlUsrOn_IsSet),
                    userid.GetUserConfig("SEND.CTRL.USER_2", request.Permission.SendCtrlUsrFax, request.Permission.SendCtrlUsrFax_IsSet),
                    userid.GetUserConfig("SEND.CTRL.USER_2.INTL", request.Permission.SendCtrlUsrFaxIntl, request.Permission.SendCtrlUsrFaxIntl_IsSet),
                    userid.GetUserConfig("SEND.CTRL.USER_2.COLOR", request.Permission.SendCtrlUsrFaxColor, request.Permission.SendCtrlUsrFaxColor_IsSet),
                    userid.GetUserConfig("SEND.CTRL.USER_9", request.Permission.SendCtrlUsrFaxRaw, request.Permission.SendCtrlUsrFaxRaw_IsSet),
                    userid.GetUserConfig("SEND.CTRL.USER_1", request.Permission.SendCtrlUsrEmail, request.Permission.SendCtrlUsrEmail_IsSet),
                    userid.GetUserConfig("SEND.CTRL.USER.ATTACH_1", request.Permission.SendCtrlUsrAttachEmail, request.Permission.SendCtrlUsrAttachEmail_IsSet),
                    userid.GetUserConfig("SEND.CTRL.USER.ATTACH.MAXBYTES_1", request.Permission.SendCtrlUsrAttachSizeEmail, request.Permission.SendCtrlUsrAttachSizeEmail_IsSet),
                    userid.GetUserConfig("SEND.CTRL.USER_3", request.Permission.SendCtrlUsrHttp, request.Permission.SendCtrlUsrHttp_IsSet),
                    userid.GetUserConfig("SEND.CTRL.USER_4", request.Permission.SendCtrlUsrFtp, request.Permission.SendCtrlUsrFtp_IsSet),
                    userid.GetUserConfig("SEND.CTRL.USER_5", request.Permission.SendCtrlUsrFile, request.Permission.SendCtrlUsrFile_IsSet),
                    userid.GetUserConfig("SEND.CTRL.USER_6", request.Permission.SendCtrlUsrPrinter, request.Permission.SendCtrlUsrPrinter_IsSet),
                    // EXCLUDED: SEND.CTRL.USER_6.B

                    userid.GetUserConfig("FORWARD.CTRL.USER.ON", request.Permission.FwdCtrlUsrOn, request.Permission.FwdCtrlUsrOn_IsSet),

                    // EXCLUDED: SEND.INTL.DIAL.ON, EJ.MSG.RECV.FWD.PONDERABLE, EJ.MSG.SEND.FWD.PONDERABLE, EJ.MSG.MARKUP.RENDERABLE, EJ.MSG.AR.PONDERABLE,
                    // EXCLUDED: EJ.MSG.MR.PONDERABLE, EJ.MSG.SP.PONDERABLE, EJ.MSG.DM.IDB.ON, EJ.MSG.DM.IDB.TOP.RECV.REQUEST
                    // EXCLUDED: EJ.MSG.DM.IDB.TOP.RECV.READ, EJ.MSG.DM.IDB.TOP.SEND.REQUEST, EJ.MSG.DM.IDB.TOP.SEND.READ, EJ.MSG.DM.IDB.ADR.RECV
                    // EXCLUDED: EJ.MSG.DM.FRM.RECV.READ, EJ.MSG.DM.IDB.FRM.RECV.REQUEST, EJ.MSG.DM.IDB.FRM.SEND.READ, EJ.MSG.DM.IDB.FRM.SEND.REQUEST

                    // ------------------------------- User Preference Level
                    userid.GetUserConfig("DOC.CTRL.USER.UPLOAD.ALLOW", request.Permission.DocCtrlUsrUploadAllow, request.Permission.DocCtrlUsrUploadAllow_IsSet),
                    userid.GetUserConfig("DOC.CTRL.USER.UPLOAD.QUOTA", request.Permission.DocCtrlUsrUploadQuota, request.Permission.DocCtrlUsrUploadQuota_IsSet),

                    // ------------------------------- SMTP Relay
                    userid.GetUserConfig("EMAIL.SEND.SERVER", request.SMTPRelay.SMTPSendServer, request.SMTPRelay.SMTPSendServer_IsSet),
                    userid.GetUserConfig("EMAIL.SEND.PORT", request.SMTPRelay.SMTPSendPort, request.SMTPRelay.SMTPSendPort_IsSet),
                    userid.GetUserConfig("EMAIL.SEND.DEFAULT.CREDENTIAL.ON", request.SMTPRelay.SMTPSendDefaultCredential, request.SMTPRelay.SMTPSendDefaultCredential_IsSet),
                    userid.GetUserConfig("EMAIL.SEND.AUTH.USERNAME", request.SMTPRelay.SMTPSendAuthUsn, request.SMTPRelay.SMTPSendAuthUsn_IsSet),
                    userid.GetUserConfig("EMAIL.SEND.AUTH.PWD", request.SMTPRelay.SMTPSendAuthPwd, request.SMTPRelay.SMTPSendAuthPwd_IsSet),
                    userid.GetUserConfig("EMAIL.SEND.SSL.ON", request.SMTPRelay.SMTPSendSSL, request.SMTPRelay.SMTPSendSSL_IsSet),
                    userid.GetUserConfig("EMAIL.SEND.TIMEOUT", request.SMTPRelay.SMTPSendTimeout, request.SMTPRelay.SMTPSendTimeout_IsSet),

                    // ------------------------------- Microsoft Exchange Integration
                    userid.GetUserConfig("USER.EXCHANGE.INTEGRATION.ENABLE", request.ExchangeIntegration.EnableExchangeIntegration, request.ExchangeIntegration.EnableExchangeIntegration_IsSet),
                    userid.GetUserConfig("USER.EXCHANGE.DOMAIN", request.ExchangeIntegration.LogonDomain, request.ExchangeIntegration.LogonDomain_IsSet),
                    userid.GetUserConfig("USER.EXCHANGE.USERNAME", request.ExchangeIntegration.LogonUserName, request.ExchangeIntegration.LogonUserName_IsSet),
                    userid.GetUserConfig("USER.EXCHANGE.PASSWORD", request.ExchangeIntegration.LogonPassword, request.ExchangeIntegration.LogonPassword_IsSet)
                };
            }

            #endregion QUERY
        }
    }
}
