// Stands in for NWebsec.Mvc.HttpHeaders (package NWebsec.Mvc): filters that set security headers on
// each response: no-cache (Cache-Control and Pragma through the response's cache policy),
// X-Content-Type-Options: nosniff, X-Download-Options: noopen and X-Frame-Options.
using System;
using System.Web;
using System.Web.Mvc;

namespace NWebsec.Mvc.HttpHeaders
{
    public enum XFrameOptionsPolicy { Disabled, Deny, SameOrigin }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class SetNoCacheHttpHeadersAttribute : ActionFilterAttribute
    {
        public override void OnResultExecuting(ResultExecutingContext filterContext)
        {
            if (filterContext.IsChildAction) return;
            var response = filterContext.HttpContext.Response;
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.Cache.SetNoStore();
            response.Cache.SetRevalidation(HttpCacheRevalidation.AllCaches);
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class XContentTypeOptionsAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (!filterContext.IsChildAction) filterContext.HttpContext.Response.AppendHeader("X-Content-Type-Options", "nosniff");
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class XDownloadOptionsAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (!filterContext.IsChildAction) filterContext.HttpContext.Response.AppendHeader("X-Download-Options", "noopen");
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class XFrameOptionsAttribute : ActionFilterAttribute
    {
        public XFrameOptionsPolicy Policy { get; set; } = XFrameOptionsPolicy.Deny;

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (Policy == XFrameOptionsPolicy.Disabled || filterContext.IsChildAction) return;
            filterContext.HttpContext.Response.AppendHeader("X-Frame-Options", Policy == XFrameOptionsPolicy.Deny ? "Deny" : "SameOrigin");
        }
    }
}
