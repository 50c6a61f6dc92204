/*
 * Splits a URL-style address, which may carry "usr=", "pwd=" and "FMT=" parts, into address, host,
 * port, credentials and file format, and builds display and canonical forms of it. The
 * four-argument constructor takes these parts separately, while the other two constructors pull
 * them out of one string through ParseAddress. Both paths first check _Address against
 * patternValidate, then take host and port from patternWithPort. When no port is found, a default
 * is picked from the scheme prefix. _FileFormat, _IsValid, _DisplayAddr, _CanonicalAddr and
 * _ErrorInfo come from AddrParser and are set here.
 */
using System.Text.RegularExpressions;
using Global = global::WelsaRix.Web.Localization.Global;
using System;

namespace FENNOLIN.BL.UT.Parser
{
    public class UrlParser : AddrParser
    {
        public string Port
        {
            get
            {
                return _Port;
            }
        }
        
        public string Host
        {
            get
            {
                return _Host;
            }
        }

        public string AuthUsr
        {
            get
            {
                return _AuthUsr;
            }
        }

        public string AuthPwd
        {
            get
            {
                return _AuthPwd;
            }
        }

        public string AuthPwdEncrypted
        {
            get
            {
                // An empty password gives an empty string instead of being passed to Encrypt.
                return _AuthPwd.Length > 0 ? Encrypt(_AuthPwd) : "";
            }
        }

        public string Address
        {
            get
            {
                return _Address;
            }
        }

        private string _Address = string.Empty;
        private string _Port = string.Empty;
        private string _Host = string.Empty;
        private string _AuthUsr = string.Empty;
        private string _AuthPwd = string.Empty;
        /// <summary>
        /// Matches an optional scheme (a letter, then letters, digits, "+", "-" or ".", then ":"),
        /// up to two slashes and a run of allowed characters, plus an optional "#" fragment; since
        /// every part is optional, an empty address also matches.
        /// </summary>
        private string patternValidate = @"^(([a-zA-Z][0-9a-zA-Z+\-\.]*:)?/{0,2}[0-9a-zA-Z;/?:@&=+$\.\-_!~*'()%]+)?" +
            @"(#[0-9a-zA-Z;/?:@&=+$\.\-_!~*'()%]+)?$";
        private string patternWithPort = @"^(?<proto>\w+://[^/]+?)?" + ":(?<port>\\d*)(?<path>[/\\w+\\p{P}*\\p{S}*]*)";

        public UrlParser(string address, string authUsr, string authPwd, string format)
        {
            _Address = address;
            _AuthUsr = authUsr;
            _AuthPwd = authPwd;
            _FileFormat = format;
            ValidateAddr();

            if (_IsValid)
            {
                var regPort = new Regex(patternWithPort, RegexOptions.Compiled);
                if (regPort.IsMatch(address))
                {
                    _Host = regPort.Match(address).Result("${proto}${path}");
                    _Port = regPort.Match(address).Result("${port}");
                }
                else
                {
                    _Host = address;
                }

                if (string.IsNullOrEmpty(_Port.Trim()))
                {
                    if (address.ToLower().StartsWith("http"))
                    {
                        if (address.ToLower().StartsWith("https"))
                            _Port = "443";
                        else
                            _Port = "80";
                    }
                    else
                    {
                        if (address.ToLower().StartsWith("ftps"))
                            _Port = "990";
                        else
                            _Port = "21";
                    }
                }
                // Built last, because both forms read the credentials and _FileFormat assigned
                // above.
                _DisplayAddr = BuildDisplayAddr();
                _CanonicalAddr = BuildCanonicalAddr();
            }
            else
                _ErrorInfo = Global.ErrorMessage.InvalidUrl;
        }

        /// <summary>
        /// Keeps what ParseAddress set: a display form without credentials and the raw input as the
        /// canonical form.
        /// </summary>
        public UrlParser(string address) 
        {
            ParseAddress(address);
        }
        
        public UrlParser(string address, string format)
        {
            ParseAddress(address);

            // The argument is used only when the input has no "FMT=" in any letter case; the two
            // forms are then rebuilt, replacing what ParseAddress stored.
            if (!address.ToUpperInvariant().Contains("FMT="))
                _FileFormat = format;

            _DisplayAddr = BuildDisplayAddr();
            _CanonicalAddr = BuildCanonicalAddr();
        }

        private void ParseAddress(string address) 
        {
                // The "usr=" and "pwd=" searches are case-sensitive, unlike the "FMT" searches.
                // The address is the text before "usr=".
                if (address.Contains("usr="))
                {
                    _Address = address.Substring(0, address.IndexOf("usr=")).Trim();

                    if (address.IndexOf("pwd=") == -1) 
                    {
                        // Without "pwd=", the user name ends at ";", else at "FMT", else at the
                        // end of the address.
                        string strTemp = address.Substring(address.IndexOf("usr=") + 4).Trim();
                        int usrEnd = strTemp.IndexOf(";");
                        if (usrEnd == -1)
                            usrEnd = strTemp.IndexOf("FMT", StringComparison.OrdinalIgnoreCase);
                        _AuthUsr = (usrEnd == -1 ? strTemp : strTemp.Substring(0, usrEnd)).Trim();
                    }
                    else
                    {
                        _AuthUsr = address.Substring(address.IndexOf("usr=") + 4, address.IndexOf("pwd=") - (address.IndexOf("usr=") + 4)).Trim().Replace(";", "");
                    }

                    if (address.IndexOf("pwd=") == -1)
                    {
                        _AuthPwd = string.Empty;
                    }
                    else if (address.IndexOf("FMT=", StringComparison.OrdinalIgnoreCase) == -1)
                    {
                        _AuthPwd = address.Substring(address.IndexOf("pwd=") + 4).Trim();
                    }
                    else
                    {
                        _AuthPwd = address.Substring(address.IndexOf("pwd=") + 4, address.IndexOf("FMT=", StringComparison.OrdinalIgnoreCase) - (address.IndexOf("pwd=") + 4)).Trim().Replace(";", "");   
                    }
                }
                else
                {
                    // Cuts at the first "FMT" in any case, even when it is not followed by "=".
                    if (address.ToUpper().Contains("FMT"))
                        _Address = address.Substring(0, address.IndexOf("FMT", StringComparison.OrdinalIgnoreCase)).Trim();
                    else
                        _Address = address.Trim();
                }

                // An _Address that is empty or only slashes gives no segments and is left as it is.
                string[] splA = _Address.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                if (splA.Length > 0 && splA[splA.Length - 1].Contains("."))
                {
                    _Address = _Address.TrimEnd('/').Trim();
                }

                // The format is everything after "FMT=" up to the end of the input.
                if (address.IndexOf("FMT=", StringComparison.OrdinalIgnoreCase) != -1)
                    _FileFormat = address.Substring(address.IndexOf("FMT=", StringComparison.OrdinalIgnoreCase) + 4).Trim();

                ValidateAddr();

                if (_IsValid)
                {
                    var regPort = new Regex(patternWithPort, RegexOptions.Compiled);
                    if (regPort.IsMatch(_Address.Trim()))
                    {
                        _Host = regPort.Match(_Address.Trim()).Result("${proto}${path}");
                        _Port = regPort.Match(_Address.Trim()).Result("${port}");
                    }
                    else
                    {
                        _Host = _Address.Trim();
                    }

                    _DisplayAddr = _Address;
                    // The raw input, credentials included, becomes the canonical form.
                    _CanonicalAddr = address;

                    if (string.IsNullOrEmpty(_Port.Trim()))
                    {
                        if (address.ToLower().StartsWith("http"))
                        {
                            if (address.ToLower().StartsWith("https"))
                                _Port = "443";
                            else
                                _Port = "80";
                        }
                        else
                        {
                            if (address.ToLower().StartsWith("ftps"))
                                _Port = "990";
                            else
                                _Port = "21";
                        }
                    }
                }
                else
                    _ErrorInfo = Global.ErrorMessage.InvalidUrl;
        }

        /// <summary>
        /// Builds a new Regex on each call; the result is stored only in _IsValid.
        /// </summary>
        protected override void ValidateAddr()
        {
            var reg = new Regex(patternValidate);
            _IsValid = reg.IsMatch(_Address);
        }

        protected override string BuildDisplayAddr()
        {
            string displayAddr = _Address;

            if (!string.IsNullOrEmpty(_AuthUsr))
            {
                if (!displayAddr.EndsWith("/"))
                    displayAddr = string.Format("{0}/", displayAddr.Trim());

                displayAddr = string.Format("{0}usr={1};pwd={2}", displayAddr, _AuthUsr, _AuthPwd);
            }

            return displayAddr;
        }

        protected override string BuildCanonicalAddr()
        {
            return string.Format("{0} FMT={1}", BuildDisplayAddr(), _FileFormat);
        }
    }
}
