namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// The transmission error a message's transaction ended with, as the message viewer and the
    /// notification page show it; DataRetrieval.GetMsgErrorInfo looks it up by error ID or text,
    /// and an empty one stands when nothing is found.
    /// </summary>
    public class MsgErrorInfo
    {
    }
}
