/*
 * Builds a lookup table that pairs settings-screen field keys with the configuration identifiers
 * they are stored under, and wraps each identifier in a fresh ConfigAttributeModel. The single
 * static method holds no state, so each caller gets a new dictionary and its own model objects,
 * and changes to one map never reach another. Only ConfigId is set on each model; any other values
 * are left for the caller to fill.
 */
namespace FENNOLIN.SL.Admin.DomainManagement.Manage
{
    using System.Collections.Generic;
    using FENNOLIN.SL.Common;

    /// <summary>
    /// Static and stateless, so it can be called from any number of places in any order without
    /// setup.
    /// </summary>
    public static class ManageUserGeneralSettingHelper
    {
        /// <summary>
        /// Returns a new map on each call; lookups use the default ordinal, case-sensitive string
        /// comparer, so "companyname" finds nothing where "CompanyName" does, and reading a missing
        /// key through the indexer throws KeyNotFoundException, so TryGetValue or ContainsKey is
        /// the safer probe. For example, map["SendXmitRetryDelayFax"].ConfigId gives
        /// "SEND.XMIT.RETRY.DELAY_2".
        /// </summary>
        public static Dictionary<string, ConfigAttributeModel> GenerateConfigMap()
        {
            // The collection initializer calls Add for each entry, so adding a key that is already
            // present throws ArgumentException on the first call; check new keys against this
            // list. Key text does not always follow the identifier: "TemplateResetPwd" maps to
            // "TEMPLATE.NOTIFY.RP" and "UsrPreferSendernameFilter" to
            // "USER.MSG.IB.SENDER.NAME.MATCH", so search by the key string, not a guessed pattern.
            // The retry-delay and max-attempt groups use the same numeric suffix for each
            // transport (Email _1, Fax _2, Http _3, Ftp _4, File _5, Printer _6, FaxRaw _9), so a
            // new transport needs a matching entry in both groups with the same suffix.
            return new Dictionary<string, ConfigAttributeModel>
            {
                {"CompanyName", new ConfigAttributeModel {ConfigId = "COMPANY.NAME"}},
                {"CompanyAddrStreet1", new ConfigAttributeModel {ConfigId = "COMPANY.ADDR.STREET1"}},
                {"CompanyAddrStreet2", new ConfigAttributeModel {ConfigId = "COMPANY.ADDR.STREET2"}},
                {"CompanyAddrStreet3", new ConfigAttributeModel {ConfigId = "COMPANY.ADDR.STREET3"}},
                {"CompanyAddrCity", new ConfigAttributeModel {ConfigId = "COMPANY.ADDR.CITY"}},
                {"CompanyAddrState", new ConfigAttributeModel {ConfigId = "COMPANY.ADDR.STATE"}},
                {"CompanyAddrPostal", new ConfigAttributeModel {ConfigId = "COMPANY.ADDR.POSTAL"}},
                {"CompanyAddrCountry", new ConfigAttributeModel {ConfigId = "COMPANY.ADDR.COUNTRY"}},

                {"CultureLanguage", new ConfigAttributeModel {ConfigId = "CULTURE.LANGUAGE"}},
                {"CultureDateFormat", new ConfigAttributeModel {ConfigId = "CULTURE.DATE.FORMAT"}},
                {"CultureTimeFormat", new ConfigAttributeModel {ConfigId = "CULTURE.TIME.FORMAT"}},
                {"CultureTimeZone", new ConfigAttributeModel {ConfigId = "CULTURE.TIME.ZONE"}},

                {"QueuePriority", new ConfigAttributeModel {ConfigId = "QUEUE.PRIORITY"}},
                {"QueuePriorityDec", new ConfigAttributeModel {ConfigId = "QUEUE.PRIORITY.DECREMENT"}},

                {"GeneralPwdSenderFrm", new ConfigAttributeModel {ConfigId = "GENERAL.PWD.SENDER.FROM"}},
                {"GeneralNotificationFrm", new ConfigAttributeModel {ConfigId = "GENERAL.NOTIFICATION.FROM"}},
                {"GeneralDeliveryFrm", new ConfigAttributeModel {ConfigId = "GENERAL.DELIVERY.FROM"}},

                {"TemplateDelivery", new ConfigAttributeModel {ConfigId = "TEMPLATE.DELIVERY"}},
                {"TemplateNotifyMSS", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.MSS"}},
                {"TemplateNotifyMSF", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.MSF"}},
                {"TemplateNotifyMRS", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.MRS"}},
                {"TemplateNotifyMRF", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.MRF"}},
                {"TemplateNotifyRRS", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.RRS"}},
                {"TemplateNotifyRRF", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.RRF"}},
                {"TemplateNotifyMAR", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.MAR"}},
                {"TemplateNotifyMFR", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.MFR"}},
                {"TemplateNotifySP", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.SP"}},
                {"TemplateResetPwd", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.RP"}},
                {"TemplatePrintMsg", new ConfigAttributeModel {ConfigId = "TEMPLATE.PRINT.MSG"}},
                {"TemplateNotifyAR", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.AR"}},
                {"TemplateNotifyARS", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.ARS"}},
                {"TemplateNotifyARF", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.ARF"}},
                {"TemplateNotifyMSB", new ConfigAttributeModel {ConfigId = "TEMPLATE.NOTIFY.MSB"}},

                {"SendXmitRetryDelayFax", new ConfigAttributeModel {ConfigId = "SEND.XMIT.RETRY.DELAY_2"}},
                {"SendXmitRetryDelayFaxRaw", new ConfigAttributeModel {ConfigId = "SEND.XMIT.RETRY.DELAY_9"}},
                {"SendXmitRetryDelayEmail", new ConfigAttributeModel {ConfigId = "SEND.XMIT.RETRY.DELAY_1"}},
                {"SendXmitRetryDelayHttp", new ConfigAttributeModel {ConfigId = "SEND.XMIT.RETRY.DELAY_3"}},
                {"SendXmitRetryDelayFtp", new ConfigAttributeModel {ConfigId = "SEND.XMIT.RETRY.DELAY_4"}},
                {"SendXmitRetryDelayFile", new ConfigAttributeModel {ConfigId = "SEND.XMIT.RETRY.DELAY_5"}},
                {"SendXmitRetryDelayPrinter", new ConfigAttributeModel {ConfigId = "SEND.XMIT.RETRY.DELAY_6"}},

                {"SendXmitMxAttemptFax", new ConfigAttributeModel {ConfigId = "SEND.XMIT.MX_ATTEMPT_2"}},
                {"SendXmitMxAttemptFaxRaw", new ConfigAttributeModel {ConfigId = "SEND.XMIT.MX_ATTEMPT_9"}},
                {"SendXmitMxAttemptEmail", new ConfigAttributeModel {ConfigId = "SEND.XMIT.MX_ATTEMPT_1"}},
                {"SendXmitMxAttemptHttp", new ConfigAttributeModel {ConfigId = "SEND.XMIT.MX_ATTEMPT_3"}},
                {"SendXmitMxAttemptFtp", new ConfigAttributeModel {ConfigId = "SEND.XMIT.MX_ATTEMPT_4"}},
                {"SendXmitMxAttemptFile", new ConfigAttributeModel {ConfigId = "SEND.XMIT.MX_ATTEMPT_5"}},
                {"SendXmitMxAttemptPrinter", new ConfigAttributeModel {ConfigId = "SEND.XMIT.MX_ATTEMPT_6"}},

                {"AuthApprovalUserID", new ConfigAttributeModel {ConfigId = "AUTH.APPROVAL.USER.ID"}},

                {"RenderEmailAttachFormat", new ConfigAttributeModel {ConfigId = "RENDER.EMAIL.ATTACHMENT.FORMAT"}},
                {"UsrPreferPrintSaveFormat", new ConfigAttributeModel {ConfigId = "USER.PREFER.PRINT.SAVE.FORMAT"}},
                {"UsrPreferFileFormat", new ConfigAttributeModel {ConfigId = "USER.PREFER.FILE.FORMAT"}},
                {"UsrDefaultGridPageSize", new ConfigAttributeModel {ConfigId = "USER.DEFAULT.GRID.PAGE.SIZE"}},
                {"UsrDefaultGridRefreshInterval", new ConfigAttributeModel {ConfigId = "USER.DEFAULT.GRID.REFRESH.INTERVAL"}},
                {"UsrPreferSendernameFilter", new ConfigAttributeModel {ConfigId = "USER.MSG.IB.SENDER.NAME.MATCH"}},
            };
        }

    }
}
