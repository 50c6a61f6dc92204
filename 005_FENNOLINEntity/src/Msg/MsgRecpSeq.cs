namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// Sequence numbers of a message's transactions: 1 is the message as received or sent (its
    /// sender side), the recipients follow.
    /// </summary>
    public enum MsgRecpSeq
    {
        From = 1
    }
}
