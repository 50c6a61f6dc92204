using FENNOLIN.Secure;

namespace FENNOLIN.BL.UT.Parser
{
    /// <summary>
    /// Shared base of the address parsers: each parser fills the canonical form (stored) and the
    /// display form (shown) of one address, and records whether it is valid. An address counts as
    /// valid until a parser says otherwise.
    /// </summary>
    public abstract class AddrParser
    {
        protected string _CanonicalAddr = string.Empty;
        protected string _DisplayAddr = string.Empty;
        protected string _FileFormat = string.Empty;
        protected bool _IsValid = true;
        protected string _ErrorInfo = string.Empty;

        public string CanonicalAddr { get { return _CanonicalAddr; } }

        public string DisplayAddr { get { return _DisplayAddr; } }

        public bool IsValid { get { return _IsValid; } }

        public string ErrorInfo { get { return _ErrorInfo; } }

        /// <summary>
        /// The file format (PDF, TIF, …) the address asks for; empty when it names none.
        /// </summary>
        public string FileFormat { get { return _FileFormat; } }

        /// <summary>
        /// Parsers without their own rule accept the address as given.
        /// </summary>
        protected virtual void ValidateAddr()
        {
        }

        protected abstract string BuildDisplayAddr();

        protected abstract string BuildCanonicalAddr();

        protected string Encrypt(string text)
        {
            return InfoSecure.GARTEVIOEncrypt(text);
        }

        /// <summary>
        /// A password a parser gave out encrypted (e.g. UrlParser.AuthPwdEncrypted), in clear.
        /// </summary>
        public static string Decrypt(string text)
        {
            return InfoSecure.GARTEVIODecrypt(text);
        }
    }
}
