/*
 * Maps an external login's provider name to an SSO provider: "Saml2" gets a new SamlAuthProvider
 * on each call, and anything else, including missing login data, yields null.
 */
using FENNOLIN.BP.IF;
using FENNOLIN.BP.SSO;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using System.Web;

namespace FENNOLIN.SL.Providers
{
    public class SSOAuthProviderFactory
    {
        public ISSOAuthProvider GetAuthProvider(ExternalLoginInfo loginInfo)
        {
            if (loginInfo == null || loginInfo.Login?.LoginProvider == null)
            {
                return null;
            }
            // The string switch is case-sensitive, so "saml2" falls to default.
            switch (loginInfo.Login.LoginProvider)
            {
                case "Saml2":
                    return new SamlAuthProvider();
                case "okta":
                    return null;
                case "AzureAD":
                    return null;
                default:
                    return null;
            }
        }
    }
}
