// Stands in for System.Web.Optimization (package Microsoft.AspNet.Web.Optimization): the bundle
// table the site's BundleConfig fills (script and style bundles by virtual path, their files, CDN
// paths and fallbacks). No page of the site renders a bundle (Scripts.Render / Styles.Render), so
// the bundles are only kept, not served.
using System;
using System.Collections.Generic;

namespace System.Web.Optimization
{
    public interface IItemTransform { }

    /// <summary>Marks a style file whose relative url(...) references the real library rewrites.</summary>
    public class CssRewriteUrlTransform : IItemTransform { }

    public class Bundle
    {
        private readonly List<string> _files = new List<string>();

        public Bundle(string virtualPath) : this(virtualPath, null) { }

        public Bundle(string virtualPath, string cdnPath) { Path = virtualPath; CdnPath = cdnPath; }

        public string Path { get; private set; }
        public string CdnPath { get; set; }
        public string CdnFallbackExpression { get; set; }

        public virtual Bundle Include(string virtualPath, params IItemTransform[] transforms)
        {
            _files.Add(virtualPath);
            return this;
        }
    }

    public class ScriptBundle : Bundle
    {
        public ScriptBundle(string virtualPath) : base(virtualPath) { }
        public ScriptBundle(string virtualPath, string cdnPath) : base(virtualPath, cdnPath) { }
    }

    public class StyleBundle : Bundle
    {
        public StyleBundle(string virtualPath) : base(virtualPath) { }
    }

    public class BundleCollection
    {
        private readonly List<Bundle> _bundles = new List<Bundle>();

        public bool UseCdn { get; set; }

        public void Add(Bundle bundle)
        {
            if (bundle == null) throw new ArgumentNullException("bundle");
            _bundles.RemoveAll(b => string.Equals(b.Path, bundle.Path, StringComparison.OrdinalIgnoreCase));
            _bundles.Add(bundle);
        }
    }

    public static class BundleTable
    {
        private static readonly BundleCollection _bundles = new BundleCollection();

        public static BundleCollection Bundles { get { return _bundles; } }

        public static bool EnableOptimizations { get; set; }
    }
}
