namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// One transaction (recipient or notification) with its status, read back by ID, message or parent. Its columns are mapped by DbField as the callers of each query need them.
    /// </summary>
    public class XsactDetails
    {
    }
}
