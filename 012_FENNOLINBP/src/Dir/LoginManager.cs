using System;
using System.DirectoryServices;
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP.Helper;
using FENNOLIN.BP.IF;
using FENNOLIN.DL.DC;
using FENNOLIN.EA.LDAP;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Log;

namespace FENNOLIN.BP.Dir
{
    /// <summary>
    /// Signs interactive users in and out. A user with external authentication is checked against
    /// the directory of the domain's external profile, every other user against the stored password.
    /// </summary>
    public class LoginManager : ILoginManager
    {
        private readonly string _IPAddress;
        private readonly DbConnectionString _ConnStr;
        private LoggedUser _LoggedUser;

        public LoginManager(string ipAddress, DbConnectionString connStr)
        {
            _IPAddress = ipAddress;
            _ConnStr = connStr;
        }

        public long UserID { get { return _LoggedUser == null ? 0 : _LoggedUser.UserID; } }

        public string UserName { get { return _LoggedUser == null ? string.Empty : _LoggedUser.UserName; } }

        public bool AllowAutoLogin { get { return _LoggedUser != null && _LoggedUser.IsAutoLogin; } }

        /// <summary>
        /// False for an unknown, inactive or wrongly authenticated user, or one whose domain is
        /// inactive. A successful login stamps the login date.
        /// </summary>
        public bool Login(string userName, string password)
        {
            try
            {
                IUsrRetrieval usrRetr = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                LoggedUser user = usrRetr.GetLoggedUser(userName);
                if (user == null || user.IsUserActive == 0 || !user.IsDomainActive)
                    return false;

                user.PasswordX = password;
                bool valid = (user.IsExternalAuth == 1) ? ExternalAuthentication(user) : usrRetr.ValidateUser(userName, password);
                user.PasswordX = string.Empty;
                if (!valid)
                    return false;

                _LoggedUser = user;
                ProviderBL.CreateUserProvider(user.UserID, _IPAddress, _ConnStr).CreateLoginDate();
                return true;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(ErrorCodeRef.LoginInvalid, ErrorDescRef.LoginInvalid, ex);
            }
        }

        public LoggedUser GetLoggedUser(string username)
        {
            return ProviderBL.CreateUsrRetrProvider(_ConnStr).GetLoggedUser(username);
        }

        public void Logoff(long userID)
        {
            if (_LoggedUser != null && _LoggedUser.UserID == userID)
                _LoggedUser = null;
        }

        /// <summary>
        /// Binds to the directory of the user's domain with the user's own name and password
        /// (user.PasswordX). False when the domain has no active external profile.
        /// </summary>
        public bool ExternalAuthentication(User user)
        {
            ExtProfile profile = ProviderBL.CreateCfgRetrProvider(_ConnStr).GetExtProfileByID(user.DomainID);
            if (profile == null || !(profile.IsExtAuthOn ?? false) || string.IsNullOrWhiteSpace(profile.Provider))
                return false;

            // Same "<DirectoryHeader>.<ADProvider>" provider string and bind type as the
            // directory sync of AdminManager.
            DirectoryHeader header = (DirectoryHeader)Enum.Parse(typeof(DirectoryHeader), profile.Provider.Substring(0, profile.Provider.IndexOf(".")).Trim());
            ADProvider provider = (ADProvider)Enum.Parse(typeof(ADProvider), profile.Provider.Substring(profile.Provider.IndexOf(".") + 1).Trim());
            AuthenticationTypes authType = header == DirectoryHeader.OPEN ? AuthenticationTypes.ServerBind
                : (header == DirectoryHeader.LN ? AuthenticationTypes.None : AuthenticationTypes.Secure);

            string userName = string.IsNullOrWhiteSpace(user.SyncUserName) ? user.UserName : user.SyncUserName;
            return new ADConnection(header, provider, profile.Server, userName, user.PasswordX, authType).Authentication();
        }
    }
}
