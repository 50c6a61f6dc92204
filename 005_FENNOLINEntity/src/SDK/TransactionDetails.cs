namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// One recipient transaction of a message as the SDK reports it. Its columns are mapped by DbField as the callers of each query need them.
    /// </summary>
    public class TransactionDetails
    {
    }
}
