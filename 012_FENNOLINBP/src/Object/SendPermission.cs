using System;
using System.Collections.Generic;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Lib;

namespace FENNOLIN.BP
{
    /// <summary>
    /// What a user may send, read from the user's settings (inherited from the domain): sending
    /// (or forwarding) at all, per address type, international fax, the sender notices
    /// (success, failure, batch) and the approvers every message must pass first.
    /// </summary>
    public class SendPermission
    {
        public SendPermission(long userID, SendType sendType, DbConnectionString connStr)
        {
            Func<string, string> cfg = id => (Retrieval.GetConfigValue(userID, id, connStr) ?? string.Empty).Trim();
            Func<string, bool> on = id => { string v = cfg(id); return v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase); };

            bool isForward = sendType == SendType.Forward || sendType == SendType.ForwardReceive;
            On = on(isForward ? ConfigDictionary.FwdCtrlUsrOn : ConfigDictionary.SendCtrlUsrOn);
            Email = on(ConfigDictionary.SendCtrlUsrEmail);
            Fax = on(ConfigDictionary.SendCtrlUsrFax);
            FaxIntl = on(ConfigDictionary.SendCtrlUsrFaxIntl);
            Http = on(ConfigDictionary.SendCtrlUsrHttp);
            Ftp = on(ConfigDictionary.SendCtrlUsrFtp);
            File = on(ConfigDictionary.SendCtrlUsrFile);
            Printer = on(ConfigDictionary.SendCtrlUsrPrinter);
            RawFax = on(ConfigDictionary.SendCtrlUsrFaxRaw);
            MSS = IsSet(cfg(ConfigDictionary.TemplateNotifyMSS));
            MSF = IsSet(cfg(ConfigDictionary.TemplateNotifyMSF));
            MSB = IsSet(cfg(ConfigDictionary.TemplateNotifyMSB));
            ApprovalList = new List<string>(cfg(ConfigDictionary.AuthApprovalUserID).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries));
            ApprovalList.RemoveAll(a => !IsSet(a.Trim()));
            Approval = ApprovalList.Count > 0;
        }

        /// <summary>
        /// A setting holding an ID counts as set unless it is empty or 0.
        /// </summary>
        private static bool IsSet(string value)
        {
            return !string.IsNullOrWhiteSpace(value) && value.Trim() != "0";
        }

        public bool On { get; private set; }
        public bool Email { get; private set; }
        public bool Fax { get; private set; }
        public bool FaxIntl { get; private set; }
        public bool Http { get; private set; }
        public bool Ftp { get; private set; }
        public bool File { get; private set; }
        public bool Printer { get; private set; }
        public bool RawFax { get; private set; }
        public bool MSS { get; private set; }
        public bool MSF { get; private set; }
        public bool MSB { get; private set; }
        public bool Approval { get; private set; }
        public List<string> ApprovalList { get; private set; }
    }
}
