using System;
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP.Helper;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.Msg;
using FENNOLIN.DL.DC;
using FENNOLIN.Log;
using FENNOLIN.Secure;

namespace FENNOLIN.BP.Dir
{
    /// <summary>
    /// Password recovery and reset for users who are not signed in.
    /// </summary>
    public class PwdManager : IPwdManager
    {
        private readonly string _IPAddress;
        private readonly DbConnectionString _ConnStr;

        public PwdManager(string ipAddr)
        {
            _IPAddress = ipAddr;
            _ConnStr = new DbConnectionString(true);
        }

        /// <summary>
        /// Mails a reset code to an active, internally authenticated user; false for any other
        /// name.
        /// </summary>
        public bool RetrievePwd(string username)
        {
            try
            {
                IUsrRetrieval usrRetr = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                long userID = usrRetr.GetUserIDByName(username);
                if (userID <= 0 || !usrRetr.IsUserActive(userID))
                    return false;
                if (usrRetr.GetUserByID(userID).IsExternalAuth == 1)
                    return false;

                // The reset code is the one ObjRetrieval.CheckResetExpiry reads back: "userID;UTC
                // time" encrypted with the reset key, in Base64.
                string code = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(InfoSecure.GARTEVIOEncrypt(
                    string.Format("{0};{1}", userID, DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)), UserHelper.resetPwdKey)));
                string email = usrRetr.GetLoggedUser(username).EmailAddress;
                new Xporter(_ConnStr).SendAdhocEmail(userID, "Password reset",
                    string.Format("A password reset was asked for the account {0}. Your reset code is:\r\n{1}", username, code), null, email);
                return true;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(ErrorCodeRef.RetrievePwd, ErrorDescRef.RetrievePwd, ex);
            }
        }

        public void ResetPassword(long userID, string newPwd)
        {
            try
            {
                ProviderBL.CreateUserProvider(userID, _IPAddress, _ConnStr).ResetPassword(userID, newPwd);
            }
            catch (GARTEVIOException) { throw; }
            catch (Exception ex)
            {
                throw new GARTEVIOException(ErrorCodeRef.ResetPwdError, ErrorDescRef.ResetPwdError, ex);
            }
        }
    }
}
