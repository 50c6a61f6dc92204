namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// A message with its sender, status and counts, read for the message viewers. Its columns are mapped by DbField as the callers of each query need them.
    /// </summary>
    public class MsgDetails
    {
    }
}
