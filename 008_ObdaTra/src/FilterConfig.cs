/*
 * Registers the MVC filters applied to every action, in four groups added in a fixed order: a
 * canonical-URL redirect, response-hardening headers, a Content-Security-Policy header built
 * directive by directive, and the application's own attributes. The redirect copies the
 * trailing-slash and lowercase flags from RouteTable.Routes when it is constructed. Routes must
 * therefore already be configured before RegisterGlobalFilters runs. The CSP group reads a
 * cspDomain configuration section and merges its hosts into the connect, form-action and script
 * source lists.
 */
using Boilerplate.Web.Mvc.Filters;
using ObdaTra.Attributes;
using ObdaTra.Services;
using FENNOLIN.SL.Extension;
using NWebsec.Mvc.HttpHeaders;
using NWebsec.Mvc.HttpHeaders.Csp;
using System.Collections.Generic;
using System.Configuration;
using System.Web.Mvc;
using System.Web.Routing;

namespace ObdaTra
{
    /// <summary>
    /// FilterConfig
    /// </summary>
    public static class FilterConfig
    {
        /// <summary>
        /// RegisterGlobalFilters
        /// </summary>
        /// <param name="filters"></param>
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            // Order of adding decides run order among global filters of the same kind and Order
            // value.
            AddSearchEngineOptimizationFilters(filters);
            AddSecurityFilters(filters);
            AddContentSecurityPolicyFilters(filters);
            AddGartevioCustomFilters(filters);
        }

        /// <summary>
        /// AddGartevioCustomFilters
        /// </summary>
        /// <param name="filters"></param>
        private static void AddGartevioCustomFilters(GlobalFilterCollection filters)
        {
            filters.Add(new AjaxValidationAttribute());
            // The pre-auth localization step is added ahead of the general one, so it runs first
            // under the same ordering rule.
            filters.Add(new PreAuthLocalizationAttribute());
            filters.Add(new LocalizationAttribute());
            filters.Add(new ErrorHandlerAttribute());
            filters.Add(new RequestIpLoggerAttribute());
            filters.Add(new ValidateHeaderPostAntiforgeryTokenAttribute());
        } // method AddGartevioCustomFilters

        /// <summary>
        /// AddSearchEngineOptimizationFilters
        /// </summary>
        /// <param name="filters"></param>
        private static void AddSearchEngineOptimizationFilters(GlobalFilterCollection filters)
        {
            // Both flags are evaluated now and stored. With RegisterRoutes setting both to true, a
            // request for /Home/About is redirected to /home/about/.
            filters.Add(new RedirectToCanonicalUrlAttribute(RouteTable.Routes.AppendTrailingSlash, RouteTable.Routes.LowercaseUrls));
        }

        /// <summary>
        /// AddSecurityFilters
        /// </summary>
        /// <param name="filters"></param>
        private static void AddSecurityFilters(GlobalFilterCollection filters)
        {
            // Responses are marked not cacheable, X-Content-Type-Options turns off content
            // sniffing, and X-Download-Options stops downloads from opening in the site's context.
            // Deny forbids framing the page anywhere.
            filters.Add(new SetNoCacheHttpHeadersAttribute());
            filters.Add(new XContentTypeOptionsAttribute());
            filters.Add(new XDownloadOptionsAttribute());
            filters.Add(new XFrameOptionsAttribute() { Policy = XFrameOptionsPolicy.Deny });
        }

        /// <summary>
        /// AddContentSecurityPolicyFilters
        /// </summary>
        /// <param name="filters"></param>
        private static void AddContentSecurityPolicyFilters(GlobalFilterCollection filters)
        {
            // The cast yields null when the section is absent, and the next line then throws, so
            // the cspDomain section is required in configuration.
            var cspDomain = (ContentDomainConfiguration)ConfigurationManager.GetSection("cspDomain");

            var cspSameOriginCustomDomains = cspDomain.Instances.Enumerate();

            // Turns the CSP header on. The directive attributes that follow fill in its content.
            filters.Add(new CspAttribute());
            
            // Sends violation reports to NWebsec's built-in report endpoint.
            filters.Add(new CspReportUriAttribute() { EnableBuiltinHandler = true });

            // Any resource kind without a directive of its own falls back to default-src, so loads
            // of such kinds are blocked. The attributes below open up each kind that is needed.
            filters.Add(new CspDefaultSrcAttribute { None = true });

            // Self = false keeps 'self' out of base-uri, and the same holds for child-src below.
            filters.Add(new CspBaseUriAttribute() { Self = false });

            filters.Add(new CspChildSrcAttribute() { Self = false });

            var connectCustomDomains = new List<string>() { "login.microsoftonline.com", "graph.microsoft.com", "*.stripe.com" };
            // CSP separates sources with spaces, so the configured hosts and the sign-in and
            // payment hosts are joined that way. Self adds the page's own origin.
            filters.Add(new CspConnectSrcAttribute() { CustomSources = string.Join(" ", cspSameOriginCustomDomains.Merge(connectCustomDomains)), Self = true });
           
            // data: allows fonts embedded as data URIs.
            filters.Add(new CspFontSrcAttribute() { CustomSources = string.Join(" ", "data:", "maxcdn.bootstrapcdn.com", "fonts.googleapis.com", "fonts.gstatic.com"), Self = true });

            var formActionCustomDomains = new List<string>() { "accounts.google.com", "login.microsoftonline.com", "www.facebook.com", "www.linkedin.com", "*.twitter.com", "*.okta.com", "*.onelogin.com" };
            // form-action limits where forms may post. The external hosts are identity providers
            // that sign-in forms submit to.
            filters.Add(new CspFormActionAttribute { Self = true, CustomSources = string.Join(" ", cspSameOriginCustomDomains.Merge(formActionCustomDomains)) });

            filters.Add(new CspFrameSrcAttribute() { CustomSources = string.Join(" ", "*.stripe.com", "https://www.google.com/recaptcha/", "*.google.com", "accounts.google.com/", "www.dropbox.com/static/"), Self = false });

            // Keeps 'self' out of frame-ancestors, in line with the X-Frame-Options Deny set
            // above.
            filters.Add(new CspFrameAncestorsAttribute() { Self = false });

            filters.Add(new CspImgSrcAttribute() { CustomSources = string.Join(" ", "data:", "www.dropbox.com/static/"), Self = true });

            // Includes the two CDN hosts that BundleConfig's CDN-backed script bundles load from.
            // Dropping either one blocks those CDN copies.
            var scriptCustomDimains = new List<string>() { "www.google.com/recaptcha/", "www.gstatic.com/recaptcha/", "*.telerik.com",
                "*.stripe.com", "js.live.net", "*.google.com", "www.googleapis.com",
                "www.dropbox.com/static/", "login.microsoftonline.com", "*.okta.com", "*.onelogin.com", "ajax.googleapis.com", "ajax.aspnetcdn.com" };
            filters.Add(new CspScriptSrcAttribute
            {
                CustomSources = string.Join(" ", cspSameOriginCustomDomains.Merge(scriptCustomDimains)),
                Self = true,
                UnsafeEval = true,
                UnsafeInline = true,
            });
            

            filters.Add(new CspMediaSrcAttribute { Self = false });

            filters.Add(new CspObjectSrcAttribute() { Self = true });

            // Same-origin stylesheets plus the font and payment hosts. Inline styles are also
            // allowed.
            filters.Add(new CspStyleSrcAttribute() { CustomSources =  string.Join(" ", "*.stripe.com", "maxcdn.bootstrapcdn.com", "fonts.googleapis.com", "fonts.gstatic.com"), Self = true, UnsafeInline = true });
        }
    }
}
