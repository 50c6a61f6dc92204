using System;
using System.DirectoryServices;

namespace FENNOLIN.EA.LDAP
{
    /// <summary>
    /// The bind to an external directory: its kind, the provider ("LDAP" gives paths such as
    /// LDAP://server), the server and the account and bind type used for every entry opened.
    /// </summary>
    public class ADConnection
    {
        private readonly DirectoryHeader _DirHeader;
        private readonly ADProvider _Provider;
        private readonly string _Server;
        private readonly string _UserName;
        private readonly string _Password;
        private readonly AuthenticationTypes _AuthTypes;
        private string _AuthError = string.Empty;

        public ADConnection(DirectoryHeader dirHeader, ADProvider provider, string server, string userName, string password, AuthenticationTypes authTypes)
        {
            _DirHeader = dirHeader;
            _Provider = provider;
            _Server = server;
            _UserName = userName;
            _Password = password;
            _AuthTypes = authTypes;
        }

        public DirectoryHeader DirHeader { get { return _DirHeader; } }

        public string Server { get { return _Server; } }

        public string UserName { get { return _UserName; } }

        public string Password { get { return _Password; } }

        /// <summary>
        /// The directory root, e.g. "LDAP://dc1.corp.local"; search paths append "/OU=...,DC=...".
        /// </summary>
        public string Path { get { return string.Format("{0}://{1}", _Provider, _Server.Trim().TrimEnd('/')); } }

        /// <summary>
        /// The error of the last failed Authentication, empty when it succeeded.
        /// </summary>
        public string AuthError { get { return _AuthError; } }

        public DirectoryEntry CreateADConnection()
        {
            return CreateADConnection(Path);
        }

        public DirectoryEntry CreateADConnection(string path)
        {
            return new DirectoryEntry(path, _UserName, _Password, _AuthTypes);
        }

        /// <summary>
        /// Binds to the directory root with the account; false (with AuthError set) when the
        /// server cannot be reached or refuses the account.
        /// </summary>
        public bool Authentication()
        {
            try
            {
                using (DirectoryEntry entry = CreateADConnection())
                {
                    // Reading the root entry's properties binds with the account.
                    entry.RefreshCache();
                }
                _AuthError = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                _AuthError = ex.Message;
                return false;
            }
        }
    }
}
