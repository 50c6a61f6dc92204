/*
 * Parses an email destination that may carry a file format in the form "address FMT=format",
 * checks the address against a regex and fills the display and canonical forms held in the
 * inherited AddrParser fields. Both constructors leave _Email, _FileFormat, _DisplayAddr,
 * _CanonicalAddr and _IsValid set. GetEmailAddress and GetFormat read _CanonicalAddr, so it must
 * be assigned before either is called.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using WelsaRix.Web.Localization.Global;


namespace FENNOLIN.BL.UT.Parser
{
    public class EmailParser : AddrParser
    {
        private readonly string _Email = string.Empty;
        private string pattern = @"[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?";

        public string Email { get { return _Email; } }

        public EmailParser(string email, string format)
        {
            _Email = email;
            _FileFormat = format;

            // Only an uppercase "FMT=" starts this split. The input is copied to _CanonicalAddr
            // because GetEmailAddress and GetFormat read from there, and the format embedded in
            // the string replaces the format argument.
            if (_Email.Contains("FMT="))
            {
                _CanonicalAddr = _Email;
                _Email = GetEmailAddress();
                _FileFormat = GetFormat();
            }

            ValidateAddr();
            _DisplayAddr = BuildDisplayAddr();
            _CanonicalAddr = BuildCanonicalAddr();
        }

        public EmailParser(string canonicalAddress)
        {
            _CanonicalAddr = canonicalAddress;
            _Email = GetEmailAddress();
            _DisplayAddr = BuildDisplayAddr();
            _FileFormat = GetFormat();
            _CanonicalAddr = BuildCanonicalAddr();
            // Here validation runs last, after every field has been derived from the canonical
            // string.
            ValidateAddr();
        }

        protected override void ValidateAddr()
        {
            Regex regEx = new Regex(pattern);
            // The pattern lists only lowercase letters and no IgnoreCase option is set, hence the
            // lowering. IsMatch is not anchored, so it succeeds when any part of the address
            // matches.
            _IsValid = regEx.IsMatch(_Email.ToLower());

            if (!_IsValid) _ErrorInfo = ErrorMessage.InvalidEmailAddress;
        }

        protected override string BuildDisplayAddr()
        {
            return _Email.Trim();
        }

        protected override string BuildCanonicalAddr()
        {
            return string.Format("{0} FMT={1}", _Email, _FileFormat).Trim();
        }

        private string GetEmailAddress()
        {
            string emailAddr = _CanonicalAddr.Trim();

            if (emailAddr.ToUpper().Contains("FMT=")) emailAddr = emailAddr.Substring(0, emailAddr.IndexOf("FMT=", StringComparison.OrdinalIgnoreCase)).Trim();

            return emailAddr;
        }

        private string GetFormat()
        {
            string format = "TIF";

            // The format is taken after the first "FMT=", in any case. Without "FMT=" the default
            // is TIF.
            if (_CanonicalAddr.ToUpper().Contains("FMT=")) format = _CanonicalAddr.Substring(_CanonicalAddr.IndexOf("FMT=", StringComparison.OrdinalIgnoreCase) + 4).Trim();

            return format;
        }
    }
}
