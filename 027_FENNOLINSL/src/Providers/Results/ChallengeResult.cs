/*
 * An MVC result that, instead of a bare 401, asks the OWIN middleware named by LoginProvider to
 * challenge, passing RedirectUri so the external sign-in returns there.
 */
using System.Web;
using System.Web.UI;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using System.Web.Mvc;

namespace FENNOLIN.SL.Providers.Results
{
    public class ChallengeResult : HttpUnauthorizedResult
    {
        public ChallengeResult(string provider, string redirectUri)
        {
            LoginProvider = provider;
            RedirectUri = redirectUri;
        }

        public string LoginProvider { get; private set; }
        public string RedirectUri { get; private set; }

        public override void ExecuteResult(ControllerContext context)
        {
            var properties = new AuthenticationProperties { RedirectUri = RedirectUri };
            // The base ExecuteResult is not called; the response comes from the middleware
            // handling the challenge.
            context.HttpContext.GetOwinContext().Authentication.Challenge(properties, LoginProvider);
        }
    }
}
