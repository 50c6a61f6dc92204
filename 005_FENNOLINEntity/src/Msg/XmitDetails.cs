namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// One transmission with its transaction and channel, read back by transmission ID and address type. Its columns are mapped by DbField as the callers of each query need them.
    /// </summary>
    public class XmitDetails
    {
    }
}
