/*
 * Validates anti-forgery tokens for MVC actions as an authorization filter. Tokens sent in a
 * custom request header are checked against the anti-forgery cookie, and requests without that
 * header use the standard cookie-and-form check. GET requests and actions marked with an exclusion
 * attribute skip validation. When validation fails, anonymous users get a 401 response, and
 * authenticated users get the exception.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Helpers;
using System.Web.Mvc;

namespace ObdaTra.Attributes
{
    public class ValidateHeaderPostAntiforgeryTokenAttribute : FilterAttribute, IAuthorizationFilter
    {
        public const string RequestHeaderVerificationToken = "GARTEVIO-RequestVerificationToken";

        public void OnAuthorization(AuthorizationContext filterContext)
        {
            if (filterContext == null)
            {
                throw new ArgumentNullException("filterContext");
            }

            var request = filterContext.HttpContext.Request;

            // GET requests skip validation unless the action carries the allow-get attribute;
            // every other HTTP method continues to the checks below.
            if (request.HttpMethod == HttpMethod.Get.Method && !HasAllowGetAttribute(filterContext)) return;

            if (IgnoreAntiForgery(filterContext)) return;

            // Ajax POSTs and normal form posts have to be treated differently when it comes
            // to validating the AntiForgeryToken
            var actualHeaderValue = request.Headers[RequestHeaderVerificationToken];

            try
            {
                // With the header present, its token is paired with the cookie value, or with null
                // if the cookie is missing; otherwise the stock check reads the cookie and form
                // field.
                if (actualHeaderValue != null)
                {
                    var actualCookieValue = request.Cookies[AntiForgeryConfig.CookieName];
                    AntiForgery.Validate(actualCookieValue != null ? actualCookieValue.Value : null, actualHeaderValue);
                }
                else
                {
                    AntiForgery.Validate();
                }
            }
            catch (HttpAntiForgeryException e)
            {
                // Setting Result stops the action, so anonymous callers receive an empty JSON body
                // with status 401 instead of an error page.
                if (!filterContext.HttpContext.User.Identity.IsAuthenticated)
                {
                    filterContext.HttpContext.Response.StatusCode = 401;
                    filterContext.HttpContext.Response.TrySkipIisCustomErrors = true;
                    filterContext.Result = new JsonResult { ContentType = null, ContentEncoding = null, JsonRequestBehavior = JsonRequestBehavior.AllowGet };
                }
                else
                    throw e;
            }
        }

        private bool HasAllowGetAttribute(AuthorizationContext filterContext)
        {
            // Only attributes on the action method itself are found, since inherit is false.
            return filterContext.ActionDescriptor.GetCustomAttributes(typeof(AllowGetValidateAntiforgeryTokenAttribute), false).Any();
        }

        private bool IgnoreAntiForgery(AuthorizationContext filterContext)
        {
            return filterContext.ActionDescriptor.GetCustomAttributes(typeof(ExcludeAntiForgeryTokenAttribute), false).Any();
        }
    }
}
