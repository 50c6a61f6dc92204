using FENNOLIN.BP.Helper;

namespace FENNOLIN.BP
{
    /// <summary>
    /// Error codes of the message manager, by the names MsgManager uses; the values are those of
    /// ErrorCodeRef.
    /// </summary>
    internal static class RetCode
    {
        public const int MSG_DOMAIN_NORECIPIENT = ErrorCodeRef.MsgNoRecp;
        public const int MSG_DOMAIN_NODOCUMENT = ErrorCodeRef.MsgNoDoc;
        public const int MSG_SND_GENERIC = ErrorCodeRef.MsgSend;
        public const int MSG_SND_GENERIC_BROADCAST = ErrorCodeRef.MsgBroadcast;
        public const int MSG_GENERIC_IB = ErrorCodeRef.MsgRecv;
        public const int MSG_WF_RENDER_GENERIC = ErrorCodeRef.MsgWFRendering;
        public const int MSG_SND_APPROVALREQ = ErrorCodeRef.MsgSendApprReq;
        public const int MSG_SND_GENERIC_UPDATE_JOB_OUT = ErrorCodeRef.MsgOBResultFA;
        public const int MSG_SND_GENERIC_UPDATE_OTHER = ErrorCodeRef.MsgOBResultOth;
        public const int MSG_RENDER_GENERIC_PICK = ErrorCodeRef.MsgPickJob;
        public const int MSG_RENDER_GENERIC_DROP = ErrorCodeRef.MsgDropJob;
        public const int MSG_RENDER_GENERIC_GET_FAILEDLIST = ErrorCodeRef.FailedRenderList;
        public const int MSG_INVALID_GROUPMSTMEMBERS = ErrorCodeRef.MsgEmptyRecpGrp;
        public const int MSG_SNDPRM_NOPERMSSTOSEND = ErrorCodeRef.UserPermSend;
        public const int DOC_UPLOAD_FAILED = ErrorCodeRef.DocUpload;
    }

    /// <summary>
    /// Error codes of the user profile checks (addresses).
    /// </summary>
    internal static class Rendatra
    {
        internal enum Strings
        {
            NoPrimaryAddress = ErrorCodeRef.UserPriNotSet,
            NoPrimaryEmailAddress = ErrorCodeRef.UserLoginEmailPrimary,
            NewPrimaryAddressRequired = ErrorCodeRef.UserLoginEmailRequired,
            CustElmeliaError = ErrorCodeRef.UserPriDel
        }
    }

    /// <summary>
    /// Small text conversions of the managers.
    /// </summary>
    internal static class DataManipulate
    {
        /// <summary>
        /// Hides the middle of an address, keeping its first and last quarter: "5550100" gives
        /// "55***00"; an e-mail keeps its domain ("jo***@x.com").
        /// </summary>
        public static string MaskAddress(string address, int addrTypeID)
        {
            if (string.IsNullOrEmpty(address)) return string.Empty;
            string local = address, domain = string.Empty;
            int at = address.IndexOf('@');
            if (addrTypeID == (int)AddressType.email && at > 0)
            {
                local = address.Substring(0, at);
                domain = address.Substring(at);
            }
            int keep = local.Length / 4;
            return local.Substring(0, keep) + new string('*', local.Length - 2 * keep) + local.Substring(local.Length - keep) + domain;
        }

        /// <summary>
        /// A date written in the culture's format; empty text gives DateTime.MinValue.
        /// </summary>
        public static System.DateTime ConvertDate(string date, System.Globalization.CultureInfo culture)
        {
            return string.IsNullOrWhiteSpace(date) ? System.DateTime.MinValue : System.DateTime.Parse(date.Trim(), culture);
        }

        public static string Base64Decode(string input)
        {
            return System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(input));
        }
    }
}
