/*
 * Splits an extended path of up to four "||"-separated fields into read-only properties: a file
 * path, an optional DOMAIN\name login, a password and an encryption flag. It can later extend the
 * file path with a file name and extension. Parsing runs once, in the constructor, and fields
 * after the fourth are ignored. If parsing throws, IsValid becomes false and ErrorInfo holds the
 * exception message.
 */
using System;
using System.Linq;
using System.IO;


namespace FENNOLIN.BL.UT.Parser
{
    public class ExtPathParser
    {
        private string _LoginName = string.Empty;
        private string _LoginDomain = string.Empty;
        private string _LoginPwd = string.Empty;
        private string _FilePath = string.Empty;
        private bool _IsEncrypted = false;
        private readonly string _ExtendedPath = string.Empty;
        private bool _IsValid = true;
        private string _ErrorInfo = string.Empty;

        public string LoginName { get { return _LoginName; } }

        public string LoginDomain { get { return _LoginDomain; } }

        public string LoginPwd { get { return _LoginPwd; } }

        public string FilePath { get { return _FilePath; } set { _FilePath = value; } }

        public bool IsEncrypted { get { return _IsEncrypted; } }

        public bool IsValid { get { return _IsValid; } }

        public string ErrorInfo { get { return _ErrorInfo; } }

        public ExtPathParser(string extendedPath)
        {
            _ExtendedPath = extendedPath;
            Parse();
        }

        /// <summary>
        /// Builds on the current FilePath. For example, "C:\out" with "rep" and "pdf" gives
        /// "C:\out\rep.pdf", or "C:\out\rep.pdf.enc" when encrypted. A second call appends again to
        /// that result.
        /// </summary>
        public void SetFilePath(string filename, string extension)
        {
            _FilePath = string.Format("{0}{1}{2}",
                _FilePath.EndsWith("\\") ? _FilePath : string.Format("{0}\\", _FilePath),
                filename,
                extension.StartsWith(".") ? extension : string.Format(".{0}", extension));

            // The check on the final extension keeps ".enc" from being added twice when the given
            // extension already is ".enc".
            if (_IsEncrypted && !Path.GetExtension(_FilePath).ToLowerInvariant().Equals(".enc"))
                _FilePath = string.Format("{0}.enc", _FilePath);
        }

        private void Parse()
        {
            try
            {
                // StringSplitOptions.None keeps empty fields, so each field stays at its position.
                // In "C:\out||||pw", the login at index 1 is empty and index 2 is "pw".
                string[] fileAttrb = _ExtendedPath.Split(new string[] { "||" }, StringSplitOptions.None);

                for (int i = 0; i < fileAttrb.Length; i++)
                {
                    string attrb = fileAttrb[i].Trim();

                    switch (i)
                    {
                        case 0:
                            _FilePath = attrb.Trim();
                            break;
                        case 1:
                            if (attrb.Contains("\\"))
                            {
                                _LoginDomain = attrb.Substring(0, attrb.IndexOf("\\")).Trim();
                                _LoginName = attrb.Substring(attrb.IndexOf("\\") + 1).Trim();
                            }
                            else
                            {
                                _LoginName = attrb.Trim();
                            }
                            break;
                        case 2:
                            _LoginPwd = attrb.Trim();
                            break;
                        case 3:
                            // Only the exact text "1" turns encryption on. Any other value, or a
                            // missing fourth field, leaves it off.
                            if (attrb.Trim().Equals("1")) _IsEncrypted = true;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                _ErrorInfo = ex.Message;
                _IsValid = false;
            }
        }
    }
}
