// Stands in for NWebsec.Mvc.HttpHeaders.Csp (package NWebsec.Mvc): each Csp…SrcAttribute (and
// base-uri, form-action, frame-ancestors) adds its directive for the request ('self', 'none',
// 'unsafe-inline', 'unsafe-eval' and the custom sources; a directive left with no source is
// 'none'); CspAttribute writes the Content-Security-Policy header from them. Violation reports have
// no built-in handler here, so CspReportUriAttribute adds no report-uri.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace NWebsec.Mvc.HttpHeaders.Csp
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class CspAttribute : ActionFilterAttribute
    {
        public override void OnResultExecuting(ResultExecutingContext filterContext)
        {
            if (filterContext.IsChildAction) return;
            var directives = CspDirectiveAttributeBase.Directives(filterContext.HttpContext);
            if (directives.Count == 0) return;
            filterContext.HttpContext.Response.AppendHeader("Content-Security-Policy",
                string.Join("; ", directives.Select(d => d.Key + " " + d.Value)));
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class CspReportUriAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// This is stored and never read, and the class adds no filter logic, so no report-uri
        /// reaches the policy. In NWebsec, setting it to true adds a report-uri that points at its
        /// built-in violation report handler.
        /// </summary>
        public bool EnableBuiltinHandler { get; set; }
    }

    public abstract class CspDirectiveAttributeBase : ActionFilterAttribute
    {
        private static readonly object ItemsKey = typeof(CspDirectiveAttributeBase);

        protected CspDirectiveAttributeBase(string directive) { Directive = directive; }

        protected string Directive { get; private set; }
        public bool None { get; set; }
        public bool Self { get; set; }
        public string CustomSources { get; set; }

        internal static IDictionary<string, string> Directives(HttpContextBase context)
        {
            var directives = context.Items[ItemsKey] as IDictionary<string, string>;
            if (directives == null) context.Items[ItemsKey] = directives = new Dictionary<string, string>();
            return directives;
        }

        protected virtual IEnumerable<string> Sources()
        {
            if (Self) yield return "'self'";
            if (!string.IsNullOrWhiteSpace(CustomSources))
                foreach (var source in CustomSources.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) yield return source;
        }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (filterContext.IsChildAction) return;
            var sources = None ? new List<string>() : Sources().Distinct().ToList();
            Directives(filterContext.HttpContext)[Directive] = sources.Count == 0 ? "'none'" : string.Join(" ", sources);
        }
    }

    public abstract class CspScriptLikeDirectiveAttributeBase : CspDirectiveAttributeBase
    {
        protected CspScriptLikeDirectiveAttributeBase(string directive) : base(directive) { }

        public bool UnsafeInline { get; set; }
        public bool UnsafeEval { get; set; }

        protected override IEnumerable<string> Sources()
        {
            foreach (var source in base.Sources()) yield return source;
            if (UnsafeInline) yield return "'unsafe-inline'";
            if (UnsafeEval) yield return "'unsafe-eval'";
        }
    }

    public class CspDefaultSrcAttribute : CspDirectiveAttributeBase { public CspDefaultSrcAttribute() : base("default-src") { } }
    public class CspBaseUriAttribute : CspDirectiveAttributeBase { public CspBaseUriAttribute() : base("base-uri") { } }
    public class CspChildSrcAttribute : CspDirectiveAttributeBase { public CspChildSrcAttribute() : base("child-src") { } }
    public class CspConnectSrcAttribute : CspDirectiveAttributeBase { public CspConnectSrcAttribute() : base("connect-src") { } }
    public class CspFontSrcAttribute : CspDirectiveAttributeBase { public CspFontSrcAttribute() : base("font-src") { } }
    public class CspFormActionAttribute : CspDirectiveAttributeBase { public CspFormActionAttribute() : base("form-action") { } }
    public class CspFrameSrcAttribute : CspDirectiveAttributeBase { public CspFrameSrcAttribute() : base("frame-src") { } }
    public class CspFrameAncestorsAttribute : CspDirectiveAttributeBase { public CspFrameAncestorsAttribute() : base("frame-ancestors") { } }
    public class CspImgSrcAttribute : CspDirectiveAttributeBase { public CspImgSrcAttribute() : base("img-src") { } }
    public class CspMediaSrcAttribute : CspDirectiveAttributeBase { public CspMediaSrcAttribute() : base("media-src") { } }
    public class CspObjectSrcAttribute : CspDirectiveAttributeBase { public CspObjectSrcAttribute() : base("object-src") { } }
    public class CspScriptSrcAttribute : CspScriptLikeDirectiveAttributeBase { public CspScriptSrcAttribute() : base("script-src") { } }
    public class CspStyleSrcAttribute : CspScriptLikeDirectiveAttributeBase { public CspStyleSrcAttribute() : base("style-src") { } }
}
