// Stands in for Boilerplate.Web.Mvc.Filters (ASP.NET MVC Boilerplate): RedirectToCanonicalUrlAttribute
// answers a GET whose URL is not canonical (trailing slash as the routes want it, lower case when
// the routes are lower case) with a permanent redirect to the canonical URL; [NoLowercaseQueryString]
// on an action or controller keeps its query string's case.
using System;
using System.Web;
using System.Web.Mvc;

namespace Boilerplate.Web.Mvc.Filters
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class NoLowercaseQueryStringAttribute : FilterAttribute { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class RedirectToCanonicalUrlAttribute : FilterAttribute, IAuthorizationFilter
    {
        private const char SlashCharacter = '/';

        private readonly bool _appendTrailingSlash;
        private readonly bool _lowercaseUrls;

        public RedirectToCanonicalUrlAttribute(bool appendTrailingSlash, bool lowercaseUrls)
        {
            _appendTrailingSlash = appendTrailingSlash;
            _lowercaseUrls = lowercaseUrls;
        }

        public virtual void OnAuthorization(AuthorizationContext filterContext)
        {
            if (filterContext == null) throw new ArgumentNullException("filterContext");
            if (filterContext.IsChildAction) return;
            if (!string.Equals(filterContext.HttpContext.Request.HttpMethod, "GET", StringComparison.OrdinalIgnoreCase)) return;

            string canonicalUrl;
            if (!TryGetCanonicalUrl(filterContext, out canonicalUrl))
                filterContext.Result = new RedirectResult(canonicalUrl, true);
        }

        /// <summary>True when the request's URL is canonical; otherwise gives the canonical URL.</summary>
        protected virtual bool TryGetCanonicalUrl(AuthorizationContext filterContext, out string canonicalUrl)
        {
            var url = filterContext.HttpContext.Request.Url;
            var path = url.AbsolutePath;
            var query = url.Query;
            var isCanonical = true;

            var hasSlash = path.Length > 0 && path[path.Length - 1] == SlashCharacter;
            // Every action gets the trailing-slash rule here. The library also lets a
            // [NoTrailingSlash] attribute on an action exempt it from this rule, and this stub has
            // no such attribute.
            if (_appendTrailingSlash && !hasSlash)
            {
                path += SlashCharacter;
                isCanonical = false;
            }
            else if (!_appendTrailingSlash && hasSlash && path.Length > 1)
            {
                path = path.TrimEnd(SlashCharacter);
                isCanonical = false;
            }

            if (_lowercaseUrls)
            {
                if (HasUpper(path))
                {
                    path = path.ToLowerInvariant();
                    isCanonical = false;
                }
                if (HasUpper(query) && !HasAttribute<NoLowercaseQueryStringAttribute>(filterContext))
                {
                    query = query.ToLowerInvariant();
                    isCanonical = false;
                }
            }

            canonicalUrl = isCanonical ? null : url.Scheme + "://" + url.Authority + path + query;
            return isCanonical;
        }

        private static bool HasUpper(string value)
        {
            foreach (var c in value) if (char.IsUpper(c)) return true;
            return false;
        }

        private static bool HasAttribute<T>(AuthorizationContext filterContext) where T : Attribute
        {
            return filterContext.ActionDescriptor.IsDefined(typeof(T), true)
                || filterContext.ActionDescriptor.ControllerDescriptor.IsDefined(typeof(T), true);
        }
    }
}
