namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// A barcode found on a message page as the SDK reports it. Its columns are mapped by DbField as the callers of each query need them.
    /// </summary>
    public class Barcode
    {
    }
}
