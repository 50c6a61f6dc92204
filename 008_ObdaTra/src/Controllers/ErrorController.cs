/*
 * Renders the site's error pages under the "error" route prefix. Each public action passes its
 * HTTP status and a view of the same name to GetErrorView. GetErrorView sets the response status
 * and chooses a full page or a partial view. Responses are output-cached under per-status cache
 * profiles defined in configuration.
 */
using System.Net;
using System.Web.Mvc;

namespace ObdaTra.Controllers
{
    /// <summary>
    /// Contains a set of actions, which can be using for error handling
    /// </summary>
    [RoutePrefix("error")]
    public sealed class ErrorController :
        Controller
    {
        [Route("badrequest", Name = "ErrorGetBadRequest")]
        [OutputCache(CacheProfile = "BadRequest")]
        public ActionResult BadRequest()
        {
            return GetErrorView(HttpStatusCode.BadRequest, "BadRequest");
        }

        [Route("forbidden", Name = "ErrorGetForbidden")]
        [OutputCache(CacheProfile = "Forbidden")]
        public ActionResult Forbidden()
        {
            return GetErrorView(HttpStatusCode.Forbidden, "Forbidden");
        }

        [Route("internalservererror", Name = "ErrorGetInternalServerError")]
        [OutputCache(CacheProfile = "InternalServerError")]
        public ActionResult InternalServerError()
        {
            return GetErrorView(HttpStatusCode.InternalServerError, "InternalServerError");
        }

        [Route("internalservererrorwithparams", Name = "ErrorGetInternalServerErrorParams")]
        [OutputCache(CacheProfile = "InternalServerError")]
        public ActionResult InternalServerErrorWithParams(string title, string description)
        {
            // The caller-supplied title and description reach the shared InternalServerError view
            // through ViewBag, and the status stays 500.
            ViewBag.Title = title;
            ViewBag.Description = description;
            return GetErrorView(HttpStatusCode.InternalServerError, "InternalServerError");
        }
        

        [Route("methodnotallowed", Name = "ErrorGetMethodNotAllowed")]
        [OutputCache(CacheProfile = "MethodNotAllowed")]
        public ActionResult MethodNotAllowed()
        {
            return GetErrorView(HttpStatusCode.MethodNotAllowed, "MethodNotAllowed");
        }

        [Route("notfound", Name = "ErrorGetNotFound")]
        [OutputCache(CacheProfile = "NotFound")]
        public ActionResult NotFound()
        {
            return GetErrorView(HttpStatusCode.NotFound, "NotFound");
        }

        [Route("unauthorized", Name = "ErrorUnauthorized")]
        [OutputCache(CacheProfile = "Unauthorized")]
        public ActionResult Unauthorized()
        {
            return GetErrorView(HttpStatusCode.Unauthorized, "Unauthorized");
        }

        private ActionResult GetErrorView(HttpStatusCode statusCode, string viewName)
        {
            // Setting StatusCode keeps the real error status on the rendered page.
            // TrySkipIisCustomErrors stops IIS from replacing this body with its own custom error
            // page.
            Response.StatusCode = (int)statusCode;
            Response.TrySkipIisCustomErrors = true;

            // AJAX requests are detected by the X-Requested-With header and get the view without
            // its layout, so the caller can insert the fragment. All other requests get the full
            // page.
            if (Request.IsAjaxRequest())
            {
                return PartialView(viewName);
            }

            return View(viewName);
        }
    }
}
