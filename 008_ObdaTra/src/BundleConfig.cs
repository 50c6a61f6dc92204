/*
 * Builds the site's CSS and JavaScript bundles at startup. RegisterBundles reads the usecdn app
 * setting and forces bundling and minification on, then hands the same BundleCollection to AddCss
 * and AddJavaScript. Those two register each bundle under a virtual path, which pages render it
 * by. Style bundles group local stylesheets. Script bundles group local scripts, and four of them
 * also carry a CDN address with a browser-side fallback check. Whether any CDN address is used is
 * decided once, from the setting read here, for the whole collection.
 */
using System.Web.Optimization;

namespace ObdaTra
{
    /// <summary>
    /// BundleConfig
    /// </summary>
    public static class BundleConfig
    {
        /// <summary>
        /// RegisterBundles
        /// </summary>
        /// <param name="bundles"></param>
        public static void RegisterBundles(BundleCollection bundles)
        {
            // Defaults to true. A missing usecdn key gives null, and any text other than true or
            // false in some casing fails TryParse, so "no" still turns the CDN on and only "false"
            // turns it off.
            bool useCdn;
            if (!bool.TryParse(System.Configuration.ConfigurationManager.AppSettings.Get("usecdn"), out useCdn))
            {
                useCdn = true;
            }

            // Forces bundling and minification whatever the compilation debug setting is, so pages
            // get one combined, minified request per bundle. CDN paths are only emitted while
            // optimizations are on, so the usecdn flag depends on this line.
            BundleTable.EnableOptimizations = true;
            // Applies to the whole collection. Bundles created without a CDN path are served
            // locally either way.
            bundles.UseCdn = useCdn;

            // Both helpers only add to the collection passed in, and every bundle path they use is
            // distinct, so neither call depends on the other.
            AddCss(bundles);
            AddJavaScript(bundles);
            
        }

		/// <summary>
		/// AddCss
		/// </summary>
		/// <param name="bundles"></param>
		private static void AddCss(BundleCollection bundles)
        {
            // Bootstrap's base sheet is concatenated before the site sheet, so site rules win when
            // selectors tie.
            bundles.Add(new StyleBundle("~/Content/css").Include("~/Content/material-pro/assets/plugins/bootstrap/css/bootstrap.css").Include("~/Content/style.css"));
            bundles.Add(new StyleBundle("~/Content/fa").Include("~/Content/fontawesome/site.css"));
            bundles.Add(new StyleBundle("~/Content/material-pro/bootstrapSwitch").Include("~/Content/material-pro/assets/plugins/bootstrap-switch/bootstrap-switch.min.css"));
            bundles.Add(new StyleBundle("~/Content/material-pro/toast").Include("~/Content/material-pro/assets/plugins/toast-master/css/jquery.toast.css"));
            bundles.Add(new StyleBundle("~/Content/material-pro/css/materialPro").Include("~/Content/material-pro/css/style.css"));
            // CssRewriteUrlTransform turns relative url() references in the icon font sheet into
            // absolute paths. The font files then still resolve when the CSS is served from the
            // bundle URL rather than from its own folder.
            bundles.Add(new StyleBundle("~/Content/material-pro/scss/icons/material-design-iconic-font/css/materialIconicFont").Include("~/Content/material-pro/scss/icons/material-design-iconic-font/css/material-design-iconic-font.css", new CssRewriteUrlTransform()));
            bundles.Add(new StyleBundle("~/Content/gijgo/combined/gijgoGrd").Include("~/Content/gijgo/combined/gijgo.min.css"));
            bundles.Add(new StyleBundle("~/Content/sweetalert").Include("~/Content/material-pro/assets/plugins/sweetalert/sweetalert.css"));
            // Kendo's common and theme sheets come first so that the local style.css, concatenated
            // last, overrides them.
            bundles.Add(new StyleBundle("~/Content/kendo/kendoUI").Include("~/Content/kendo/kendo.common-material.min.css").Include("~/Content/kendo/kendo.material.min.css").Include("~/Content/kendo/style.css"));
            // These two bundles carry the same stylesheet under different paths, matching the
            // customUser and customAdmin script bundles below.
            bundles.Add(new StyleBundle("~/Content/contextmenu/customUser").Include("~/Content/contextmenu/jquery.contextMenu.min.css"));
            bundles.Add(new StyleBundle("~/Content/contextmenu/customAdmin").Include("~/Content/contextmenu/jquery.contextMenu.min.css"));
            bundles.Add(new StyleBundle("~/Content/stepWizard").Include("~/Content/material-pro/assets/plugins/wizard/steps.css"));
            bundles.Add(new StyleBundle("~/Content/hopscotchGuide").Include("~/Content/hopscotch/css/hopscotch.min.css").Include("~/Content/hopscotch/custom/hopscotch.custom.min.css"));
            bundles.Add(new StyleBundle("~/Content/messageViewer").Include("~/Content/msgViewer.css"));
        }

        /// <summary>
        /// AddJavaScript
        /// </summary>
        /// <param name="bundles"></param>
        private static void AddJavaScript(BundleCollection bundles)
        {
            // With the CDN on, the page loads jQuery from the given CDN address. The local include
            // uses {version}, which matches whichever jquery-x.y.z.js file sits in Scripts, so
            // swapping that file needs no change here.
            var jquery = new ScriptBundle("~/bundles/jquery", "//ajax.googleapis.com/ajax/libs/jquery/3.6.0/jquery.min.js").Include("~/Scripts/jquery-{version}.js");
            // The browser evaluates this expression after the CDN script tag. If it is falsy, a
            // tag for the local copy of the bundle is written instead. It has to name something
            // the library defines, or the check gives the wrong answer.
            jquery.CdnFallbackExpression = "window.jQuery";
            bundles.Add(jquery);

            // Has no CDN path, so SignalR's client is always served locally. It needs jQuery on
            // the page first.
            bundles.Add(new ScriptBundle("~/bundles/signalr").Include("~/Scripts/jquery.signalR-{version}.js"));

            var jqueryVal = new ScriptBundle("~/bundles/jqueryval", "//ajax.aspnetcdn.com/ajax/jquery.validate/1.19.3/jquery.validate.min.js").Include("~/Scripts/jquery.validate.min.js");
            // $.validator only exists once the validation plugin has run, so it tests whether the
            // CDN load worked. It also needs jQuery to be present already.
            jqueryVal.CdnFallbackExpression = "$.validator";
            bundles.Add(jqueryVal);
            
            var jqueryValUnobtrusive = new ScriptBundle("~/bundles/jqueryvalunobtrusive", "//ajax.aspnetcdn.com/ajax/mvc/5.2.3/jquery.validate.unobtrusive.min.js").Include("~/Scripts/jquery.validate.unobtrusive.min.js");
            // The unobtrusive adapter hangs off jQuery.validator, so this bundle has to render
            // after jqueryval.
            jqueryValUnobtrusive.CdnFallbackExpression = "window.jQuery.validator.unobtrusive";
            bundles.Add(jqueryValUnobtrusive);

            // modernizr-* pulls in every Scripts file whose name starts with modernizr-.
            // window.Modernizr is the global the library defines.
            var modernizr = new ScriptBundle("~/bundles/modernizr", "//ajax.aspnetcdn.com/ajax/modernizr/modernizr-2.8.3.js").Include("~/Scripts/modernizr-*");
            modernizr.CdnFallbackExpression = "window.Modernizr";
            bundles.Add(modernizr);
            bundles.Add(new ScriptBundle("~/bundles/bootstrap").Include("~/Content/material-pro/assets/plugins/bootstrap/js/bootstrap.js"));
            bundles.Add(new ScriptBundle("~/bundles/popper").Include("~/Content/material-pro/assets/plugins/bootstrap/js/popper.min.js"));
            bundles.Add(new ScriptBundle("~/bundles/site").Include("~/Scripts/site.js"));


            // Theme plugins are listed in load order, with custom.min.js last after the plugins.
            // jQuery is not part of this bundle and must be rendered earlier on the page.
            bundles.Add(new ScriptBundle("~/bundles/materialsProScripts")
                .Include("~/Content/material-pro/assets/plugins/sticky-kit-master/dist/sticky-kit.min.js")
                .Include("~/Content/material-pro/assets/plugins/sparkline/jquery.sparkline.min.js")
                .Include("~/Content/material-pro/assets/plugins/bootstrap-switch/bootstrap-switch.min.js")
                .Include("~/Content/material-pro/assets/plugins/styleswitcher/jQuery.style.switcher.js")
                .Include("~/Content/material-pro/assets/plugins/toast-master/js/jquery.toast.js")
                .Include("~/Scripts/material-pro/js/jquery.slimscroll.js")
                .Include("~/Scripts/material-pro/js/waves.js")
                .Include("~/Scripts/material-pro/js/sidebarmenu.js")
                .Include("~/Scripts/material-pro/js/custom.min.js")
                );

            bundles.Add(new ScriptBundle("~/bundles/bootstrapSwitchScript")
                .Include("~/Scripts/material-pro/js/bootstrap-switcher-validator.js")
                );

            // Repeats bootstrap-switch and waves from materialsProScripts with the unminified
            // custom.js, so it can be rendered without that bundle.
            bundles.Add(new ScriptBundle("~/bundles/homematerialpro")
                .Include("~/Content/material-pro/assets/plugins/bootstrap-switch/bootstrap-switch.min.js")
                .Include("~/Scripts/material-pro/js/waves.js")
                .Include("~/Scripts/material-pro/js/custom.js")
                );

            bundles.Add(new ScriptBundle("~/bundles/gijgo")
                .Include("~/Scripts/gijgo/combined/gijgo.js"));

            // The application scripts are concatenated in the listed order into one minified file.
            // The transport and content scripts come first, and the two scripts from the Custom
            // folder come last.
            bundles.Add(new ScriptBundle("~/bundles/fxcscripts")
                .Include("~/Scripts/gartevio.request.transport.js")
                .Include("~/Scripts/gartevio.content.handler.js")
                .Include("~/Scripts/gartevio.admin.keeplocalsettings.js")
                .Include("~/Scripts/gartevio.pushnotification.js")
                .Include("~/Scripts/gartevio.validation.js")
                .Include("~/Scripts/gartevio.admin.formvalidation.min.js")
                .Include("~/Scripts/Custom/gartevio.custom.swal.js")
                .Include("~/Scripts/Custom/gartevio.custom.index.js"));

            // The custom alert script follows the library it builds on.
            bundles.Add(new ScriptBundle("~/bundles/sweetalert")
                .Include("~/Content/material-pro/assets/plugins/sweetalert/sweetalert.min.js")
                .Include("~/Content/material-pro/assets/plugins/sweetalert/jquery.sweet-alert.custom.js"));

            bundles.Add(new ScriptBundle("~/bundles/toast")
                .Include("~/Content/material-pro/assets/plugins/toast-master/js/jquery.toast.js"));

            // Kendo uses the zip library for spreadsheet export, so it comes first. The local
            // customization script comes after the Kendo build it adjusts.
            bundles.Add(new ScriptBundle("~/bundles/kendoUI")
                .Include("~/Scripts/kendo/jszip.min.js")
                .Include("~/Scripts/kendo/kendo.custom.min.js")
                .Include("~/Scripts/gartevio.kendo.customization.js"));

            // Loads the context menu plugin and its position helper, then the shared context menu
            // script, then the user-area script. customAdmin below shares the first three files
            // and differs only in the last one.
            bundles.Add(new ScriptBundle("~/bundles/customUser")
                .Include("~/Scripts/contextmenu/jquery.contextMenu.js")
                .Include("~/Scripts/contextmenu/jquery.ui.position.js")
                .Include("~/Scripts/gartevio.user.contextmenu.js")
                .Include("~/Scripts/User/gartevio.user.usercommon.js"));

            bundles.Add(new ScriptBundle("~/bundles/customAdmin")
                .Include("~/Scripts/contextmenu/jquery.contextMenu.js")
                .Include("~/Scripts/contextmenu/jquery.ui.position.js")
                .Include("~/Scripts/gartevio.user.contextmenu.js")
                .Include("~/Scripts/Admin/gartevio.admin.shared._configuredomain.js"));

            bundles.Add(new ScriptBundle("~/bundles/stepWizard")
                .Include("~/Content/material-pro/assets/plugins/wizard/jquery.steps.min.js")
                .Include("~/Content/material-pro/assets/plugins/wizard/steps.js"));

            // Notification script first, then the connection and hub scripts, in that load order.
            bundles.Add(new ScriptBundle("~/bundles/gartevioSignalR")
                .Include("~/Scripts/gartevio.browser.notification.js")
                .Include("~/Scripts/gartevio.signalr.connectivity.js")
                .Include("~/Scripts/gartevio.signalr.messagehub.js"));

            // The library comes first, then the template file that builds on it.
            bundles.Add(new ScriptBundle("~/bundles/hopScotch")
                .Include("~/Scripts/hopscotch/hopscotch.js")
                .Include("~/Scripts/hopscotch/hopscotch.custom.template.min.js"));
        }
	}
}
