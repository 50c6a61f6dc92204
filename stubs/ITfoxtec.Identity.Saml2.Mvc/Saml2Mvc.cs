// Stands in for ITfoxtec.Identity.Saml2.Mvc: a bound SAML request as an MVC result (the redirect
// binding as a redirect, the post binding as its auto-posting HTML form) and an ASP.NET request as
// the library's generic HTTP request; DeleteSession ends the local federated session (the WIF "FedAuth"
// cookies) of a logout request.
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace ITfoxtec.Identity.Saml2.Mvc
{
    public static class Saml2BindingExtensions
    {
        public static ActionResult ToActionResult(this Saml2RedirectBinding binding)
        {
            return new RedirectResult(binding.RedirectLocation.OriginalString);
        }

        public static ActionResult ToActionResult(this Saml2PostBinding binding)
        {
            return new ContentResult { ContentType = "text/html", Content = binding.PostContent };
        }
    }

    public static class Saml2LogoutRequestExtensions
    {
        /// <summary>Throws InvalidOperationException when the request names no session (no NameID or session index claims).</summary>
        public static Saml2LogoutRequest DeleteSession(this Saml2LogoutRequest request)
        {
            if (request.NameId == null || string.IsNullOrEmpty(request.SessionIndex))
                throw new System.InvalidOperationException("The user has no SAML 2.0 session: NameID or session index claim missing.");
            var context = HttpContext.Current;
            if (context != null)
            {
                foreach (var name in context.Request.Cookies.AllKeys.Where(n => n.StartsWith("FedAuth", System.StringComparison.Ordinal)))
                    context.Response.Cookies.Add(new HttpCookie(name, "") { Expires = System.DateTime.UtcNow.AddDays(-1) });
            }
            return request;
        }
    }

    public static class HttpRequestExtensions
    {
        /// <summary>With validate, ASP.NET's request validation checks the query and form as they are read.</summary>
        public static Http.HttpRequest ToGenericHttpRequest(this HttpRequestBase request, bool validate = false)
        {
            var post = "POST".Equals(request.HttpMethod, System.StringComparison.OrdinalIgnoreCase);
            return new Http.HttpRequest
            {
                Method = request.HttpMethod,
                QueryString = request.Url.Query,
                Query = validate ? request.QueryString : request.Unvalidated.QueryString,
                Form = post ? (validate ? request.Form : request.Unvalidated.Form) : null
            };
        }
    }
}
