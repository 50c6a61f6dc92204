using System.IO;

namespace FENNOLIN.BL.UT.Parser
{
    /// <summary>
    /// A file-drop address: a local or UNC folder (\\server\path), optionally followed by
    /// " usr=&lt;login&gt;;pwd=&lt;password&gt;" and by " FMT=&lt;format&gt;" (";FMT=" is read too) for
    /// the file format. It is valid when the folder is a rooted path without invalid characters.
    /// </summary>
    public class FileParser : AddrParser
    {
        public FileParser(string address) : this(address, string.Empty)
        {
        }

        public FileParser(string address, string format)
        {
            string folder = (address ?? string.Empty).Trim();
            _FileFormat = format ?? string.Empty;
            int fmt = folder.ToUpperInvariant().IndexOf("FMT=");
            if (fmt >= 0)
            {
                _FileFormat = folder.Substring(fmt + 4).Trim();
                folder = folder.Substring(0, fmt).TrimEnd(' ', ';');
            }
            int usr = folder.IndexOf(" usr=");
            if (usr >= 0)
            {
                string cred = folder.Substring(usr + 5);
                folder = folder.Substring(0, usr).Trim();
                int pwd = cred.IndexOf(";pwd=");
                _LoginName = (pwd >= 0 ? cred.Substring(0, pwd) : cred).Trim();
                _Password = pwd >= 0 ? cred.Substring(pwd + 5).Trim() : string.Empty;
            }
            _Path = folder;
            if (folder.StartsWith(@"\\"))
            {
                int cut = folder.IndexOf('\\', 2);
                _Server = cut > 0 ? folder.Substring(2, cut - 2) : folder.Substring(2);
                _Path = cut > 0 ? folder.Substring(cut + 1) : string.Empty;
            }
            Parse(folder);
        }

        /// <summary>
        /// The parts as a form gives them: a server (blank for a local folder), the path on it, and
        /// the login, password and file format.
        /// </summary>
        public FileParser(string server, string path, string loginName, string password, string format)
        {
            _Server = (server ?? string.Empty).Trim().Trim('\\');
            _Path = (path ?? string.Empty).Trim();
            _LoginName = loginName ?? string.Empty;
            _Password = password ?? string.Empty;
            _FileFormat = format ?? string.Empty;
            Parse(_Server.Length > 0 ? @"\\" + _Server + @"\" + _Path.TrimStart('\\') : _Path);
        }

        private void Parse(string folder)
        {
            _Folder = folder;
            _IsValid = folder.Length > 0 && folder.IndexOfAny(System.IO.Path.GetInvalidPathChars()) < 0 && (System.IO.Path.IsPathRooted(folder) || folder.StartsWith(@"\\"));
            if (_IsValid)
            {
                _DisplayAddr = BuildDisplayAddr();
                _CanonicalAddr = BuildCanonicalAddr();
            }
            else
            {
                _ErrorInfo = "Invalid folder path!";
            }
        }

        private string _Folder = string.Empty;
        private readonly string _Server = string.Empty;
        private readonly string _Path = string.Empty;
        private readonly string _LoginName = string.Empty;
        private readonly string _Password = string.Empty;

        public string Server { get { return _Server; } }

        public string Path { get { return _Path; } }

        public string LoginName { get { return _LoginName; } }

        public string Password { get { return _Password; } }

        /// <summary>
        /// The password encrypted for a form to hold; empty when there is none.
        /// </summary>
        public string PwdEncrypted { get { return _Password.Length > 0 ? Encrypt(_Password) : string.Empty; } }

        protected override string BuildDisplayAddr()
        {
            return _Folder;
        }

        protected override string BuildCanonicalAddr()
        {
            string canonical = _Folder.TrimEnd('\\', '/');
            if (_LoginName.Length > 0)
                canonical = string.Format("{0} usr={1};pwd={2}", canonical, _LoginName, _Password);
            return _FileFormat.Length > 0 ? string.Format("{0} FMT={1}", canonical, _FileFormat) : canonical;
        }
    }
}
