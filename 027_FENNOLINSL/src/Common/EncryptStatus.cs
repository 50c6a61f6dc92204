namespace FENNOLIN.SL.Common
{
    /// <summary>
    /// Whether a message is stored encrypted.
    /// </summary>
    public enum EncryptStatus
    {
        None = 0,
        Encrypted = 1,
        // Other names callers use for None.
        Normal = None,
        NoEncrypt = None,
    }
}
