using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// The transmission error a message's transaction ended with, as the message viewer and the
    /// notification page show it; DataRetrieval.GetMsgErrorInfo looks it up by error ID or text,
    /// and an empty one stands when nothing is found.
    /// </summary>
    public class MsgErrorInfo
    {
        [DbField("xResultName")]
        public string ResultName { get; set; } = string.Empty;

        [DbField("xDesc")]
        public string Desc { get; set; } = string.Empty;

        [DbField("xResultType")]
        public string ResultType { get; set; } = string.Empty;

        [DbField("xResultContext")]
        public string ResultContext { get; set; } = string.Empty;
    }
}
