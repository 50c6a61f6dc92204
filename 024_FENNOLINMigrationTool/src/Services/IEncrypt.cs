namespace FENNOLIN.MigrationTool.Services
{
    /// <summary>
    /// Only encryption is declared here, so callers get no way to reverse a stored value through
    /// this interface.
    /// </summary>
    public interface IEncrypt
    {
        /// <summary>
        /// Encrypts a plain text string.
        /// </summary>
        /// <param name="text">Plan text string.</param>
        /// <returns>A encrypted string.</returns>
        string Encrypt(string text);
    }
}
