using System.IO;

namespace FENNOLIN.BL.UT.Parser
{
    /// <summary>
    /// A file-drop address: a local or UNC folder, optionally followed by ";FMT=&lt;format&gt;" for
    /// the file format. It is valid when it is a rooted path without invalid characters.
    /// </summary>
    public class FileParser : AddrParser
    {
        public FileParser(string address) : this(address, string.Empty)
        {
        }

        public FileParser(string address, string format)
        {
            string path = (address ?? string.Empty).Trim();
            _FileFormat = format ?? string.Empty;
            int fmt = path.ToUpperInvariant().IndexOf(";FMT=");
            if (fmt >= 0)
            {
                _FileFormat = path.Substring(fmt + 5).Trim();
                path = path.Substring(0, fmt).Trim();
            }
            _IsValid = path.Length > 0 && path.IndexOfAny(Path.GetInvalidPathChars()) < 0 && (Path.IsPathRooted(path) || path.StartsWith(@"\\"));
            _Path = path;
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

        private readonly string _Path;

        protected override string BuildDisplayAddr()
        {
            return _Path;
        }

        protected override string BuildCanonicalAddr()
        {
            return _Path.TrimEnd('\\', '/');
        }
    }
}
