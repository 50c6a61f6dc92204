// Stands in for System.Web.Optimization (package Microsoft.AspNet.Web.Optimization): bundles named
// by virtual path, each listing files ("{version}" and "*" match files on disk), and Scripts.Render /
// Styles.Render writing one plain <script>/<link> tag per file of the bundle (no joining or
// minifying). With optimizations and the CDN on, a bundle with a CDN path is written as the CDN tag,
// followed by the local files when its fallback expression is false in the browser.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace System.Web.Optimization
{
    public interface IItemTransform
    {
        string Process(string includedVirtualPath, string input);
    }

    /// <summary>Makes relative url(...) references in a style file absolute, from the file's own folder.</summary>
    public class CssRewriteUrlTransform : IItemTransform
    {
        private static readonly Regex UrlPattern = new Regex(@"url\(\s*['""]?(?<url>[^'"")]+)['""]?\s*\)", RegexOptions.IgnoreCase);

        public string Process(string includedVirtualPath, string input)
        {
            var folder = BundleResolver.ToUrl(includedVirtualPath);
            folder = folder.Substring(0, folder.LastIndexOf('/') + 1);
            return UrlPattern.Replace(input, m =>
            {
                var url = m.Groups["url"].Value;
                if (url.StartsWith("/") || url.StartsWith("data:", StringComparison.OrdinalIgnoreCase) || url.Contains("://")) return m.Value;
                return "url(" + new Uri(new Uri("http://x" + folder), url).PathAndQuery + ")";
            });
        }
    }

    public class BundleFile
    {
        public BundleFile(string virtualPath, IItemTransform transform) { IncludedVirtualPath = virtualPath; Transform = transform; }
        public string IncludedVirtualPath { get; private set; }
        public IItemTransform Transform { get; private set; }
    }

    public class Bundle
    {
        private readonly List<BundleFile> _items = new List<BundleFile>();

        public Bundle(string virtualPath) : this(virtualPath, null) { }

        public Bundle(string virtualPath, string cdnPath) { Path = virtualPath; CdnPath = cdnPath; }

        public string Path { get; private set; }
        public string CdnPath { get; set; }
        public string CdnFallbackExpression { get; set; }

        internal IList<BundleFile> Items { get { return _items; } }

        public virtual Bundle Include(params string[] virtualPaths)
        {
            foreach (var path in virtualPaths) _items.Add(new BundleFile(path, null));
            return this;
        }

        public virtual Bundle Include(string virtualPath, params IItemTransform[] transforms)
        {
            _items.Add(new BundleFile(virtualPath, transforms.FirstOrDefault()));
            return this;
        }

        /// <summary>The site-relative URLs of the bundle's files, in the order they were included.</summary>
        public IEnumerable<string> GetFileUrls()
        {
            return _items.SelectMany(i => BundleResolver.Expand(i.IncludedVirtualPath)).Distinct().Select(BundleResolver.ToUrl).ToList();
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
        public StyleBundle(string virtualPath, string cdnPath) : base(virtualPath, cdnPath) { }
    }

    public class BundleCollection : IEnumerable<Bundle>
    {
        private readonly List<Bundle> _bundles = new List<Bundle>();

        public bool UseCdn { get; set; }

        public void Add(Bundle bundle)
        {
            if (bundle == null) throw new ArgumentNullException("bundle");
            _bundles.RemoveAll(b => string.Equals(b.Path, bundle.Path, StringComparison.OrdinalIgnoreCase));
            _bundles.Add(bundle);
        }

        public Bundle GetBundleFor(string bundleVirtualPath)
        {
            return _bundles.FirstOrDefault(b => string.Equals(b.Path, bundleVirtualPath, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<Bundle> GetEnumerator() { return _bundles.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public static class BundleTable
    {
        private static readonly BundleCollection _bundles = new BundleCollection();

        public static BundleCollection Bundles { get { return _bundles; } }

        public static bool EnableOptimizations { get; set; }
    }

    public static class Scripts
    {
        public static string DefaultTagFormat = "<script src=\"{0}\"></script>";

        public static IHtmlString Render(params string[] paths) { return BundleResolver.Render(DefaultTagFormat, paths); }

    }

    public static class Styles
    {
        public static string DefaultTagFormat = "<link href=\"{0}\" rel=\"stylesheet\"/>";

        public static IHtmlString Render(params string[] paths) { return BundleResolver.Render(DefaultTagFormat, paths); }

    }

    internal static class BundleResolver
    {
        internal static IHtmlString Render(string tagFormat, string[] paths)
        {
            var html = new StringBuilder();
            foreach (var path in paths)
            {
                var bundle = BundleTable.Bundles.GetBundleFor(path);
                if (bundle == null)
                {
                    html.AppendFormat(tagFormat, HttpUtility.HtmlAttributeEncode(ToUrl(path))).AppendLine();
                    continue;
                }
                var local = new StringBuilder();
                foreach (var url in bundle.GetFileUrls()) local.AppendFormat(tagFormat, HttpUtility.HtmlAttributeEncode(url)).AppendLine();
                if (BundleTable.EnableOptimizations && BundleTable.Bundles.UseCdn && !string.IsNullOrEmpty(bundle.CdnPath))
                {
                    html.AppendFormat(tagFormat, HttpUtility.HtmlAttributeEncode(bundle.CdnPath)).AppendLine();
                    if (!string.IsNullOrEmpty(bundle.CdnFallbackExpression))
                        html.Append("<script>(").Append(bundle.CdnFallbackExpression).Append(")||document.write(")
                            .Append(HttpUtility.JavaScriptStringEncode(local.ToString(), true)).AppendLine(");</script>");
                }
                else html.Append(local);
            }
            return new HtmlString(html.ToString());
        }

        /// <summary>"~/a/b.js" as a URL of this site ("/app/a/b.js").</summary>
        internal static string ToUrl(string virtualPath)
        {
            if (!virtualPath.StartsWith("~/")) return virtualPath;
            var root = HttpRuntime.AppDomainAppVirtualPath ?? "/";
            return root.TrimEnd('/') + virtualPath.Substring(1);
        }

        /// <summary>The virtual paths of the files an include names; "{version}" and "*" match files on disk.</summary>
        internal static IEnumerable<string> Expand(string virtualPath)
        {
            var physical = MapPath(virtualPath);
            var slash = virtualPath.LastIndexOf('/');
            var name = virtualPath.Substring(slash + 1);
            if (name.IndexOf('*') < 0 && name.IndexOf("{version}", StringComparison.Ordinal) < 0)
            {
                // Off the web host nothing can be checked; on it, a missing file is left out.
                if (physical == null || File.Exists(physical)) yield return virtualPath;
                yield break;
            }
            if (physical == null) yield break;
            var folder = Path.GetDirectoryName(physical);
            if (!Directory.Exists(folder)) yield break;
            var pattern = new Regex("^" + Regex.Escape(name).Replace(@"\{version}", @"\d+(?:\.\d+){1,3}(?:-[A-Za-z0-9]+)?").Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase);
            foreach (var file in Directory.GetFiles(folder).Select(Path.GetFileName).Where(f => pattern.IsMatch(f)).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                yield return virtualPath.Substring(0, slash + 1) + file;
        }

        private static string MapPath(string virtualPath)
        {
            var root = HttpRuntime.AppDomainAppPath;
            if (root == null || !virtualPath.StartsWith("~/")) return null;
            return Path.Combine(root, virtualPath.Substring(2).Replace('/', Path.DirectorySeparatorChar));
        }
    }
}
