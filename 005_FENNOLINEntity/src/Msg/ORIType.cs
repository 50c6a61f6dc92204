namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// The kind of a recipient address as given to a gateway or the SDK; the values are the
    /// address type IDs (1 e-mail, 2 fax number, 9 raw fax).
    /// </summary>
    public enum ORIType
    {
        Email = 1,
        Telco = 2,
        RawFax = 9
    }
}
