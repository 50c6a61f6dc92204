/*
 * Every member is a public string constant. Notify* members hold short codes, and the other
 * members hold text equal to their own names. Because they are const, referencing assemblies embed
 * the literal at compile time, so a changed value reaches them only after they are rebuilt.
 */
namespace FENNOLIN.BL.Lib
{
    public static class MsgReferrence
    {
        public const string OverallStatus = "OverallStatus";
        public const string MaskPath = "MaskPath";
        public const string NotifySenderFailed = "MSF";
        public const string NotifySenderSuccess = "MSS";
        public const string NotifyRecpFailed = "RRF";
        public const string NotifyRecpSuccess = "RRS";
        public const string NotifySenderInBatch = "MSB";
        public const string ContinueNotify = "ContinueNotify";
        public const string ContinueXmitCr = "ContinueXmitCr";
        public const string PostStartPageNo = "PostStartPageNo";
        public const string PrePortNo = "PrePortNo";
        public const string PreBoardID = "PreBoardID";
        public const string PreServerIP = "PreServerIP";
        public const string PreAgentID = "PreAgentID";
        public const string ServerType = "ServerType";
        public const string RemoteCSID = "RemoteCSID";
        public const string CallingNumber = "CallingNumber";
        public const string PrevMsgID = "PrevMsgID";
        public const string NotifyType = "NotifyType";
        public const string CurrentPageNo = "CurrentPageNo";
        public const string CrType = "CrType";
    }
}
