/*
 * Accepts external logins whose provider name is exactly "OAuth" and adds no claims for them,
 * returning an empty array rather than null.
 */
using System.Security.Claims;
using Microsoft.AspNet.Identity.Owin;
using FENNOLIN.BP.IF;

namespace FENNOLIN.BP.SSO
{
    /// <summary>
    /// OAuth SSO auth provider
    /// </summary>
    public class OAuthAuthProvider : ISSOAuthProvider
    {
        public bool IsApplicable(ExternalLoginInfo loginInfo)
        {
            return loginInfo != null && loginInfo.Login.LoginProvider == "OAuth";
        }

        public Claim[] GetClaims(ExternalLoginInfo loginInfo)
        {
            // Callers get an empty array here, so they can iterate the result without a null
            // check.
            return new Claim[0];
        }
    }
}
