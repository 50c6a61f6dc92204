namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// A message as the SDK reports it, read from the message details query. Its columns are mapped by DbField as the callers of each query need them.
    /// </summary>
    public class MessageDetails
    {
    }
}
