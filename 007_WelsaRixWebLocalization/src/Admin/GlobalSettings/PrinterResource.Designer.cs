namespace WelsaRix.Web.Localization.Admin.GlobalSettings {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class PrinterResource {

        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PrinterResource() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.GlobalSettings.PrinterResource", typeof(PrinterResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AllowBannerPage {
            get {
                return ResourceManager.GetString("AllowBannerPage", resourceCulture);
            }
        }

        public static string AllowBannerPageTooltip {
            get {
                return ResourceManager.GetString("AllowBannerPageTooltip", resourceCulture);
            }
        }

        public static string Authentication {
            get {
                return ResourceManager.GetString("Authentication", resourceCulture);
            }
        }

        public static string Banner {
            get {
                return ResourceManager.GetString("Banner", resourceCulture);
            }
        }

        public static string BannerPageValue {
            get {
                return ResourceManager.GetString("BannerPageValue", resourceCulture);
            }
        }

        public static string BannerPageValueTooltip {
            get {
                return ResourceManager.GetString("BannerPageValueTooltip", resourceCulture);
            }
        }

        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }

        public static string DescriptionTooltip {
            get {
                return ResourceManager.GetString("DescriptionTooltip", resourceCulture);
            }
        }

        public static string Disclaimer {
            get {
                return ResourceManager.GetString("Disclaimer", resourceCulture);
            }
        }

        public static string DomainName {
            get {
                return ResourceManager.GetString("DomainName", resourceCulture);
            }
        }

        public static string FontName {
            get {
                return ResourceManager.GetString("FontName", resourceCulture);
            }
        }

        public static string FontNameTooltip {
            get {
                return ResourceManager.GetString("FontNameTooltip", resourceCulture);
            }
        }

        public static string FontSize {
            get {
                return ResourceManager.GetString("FontSize", resourceCulture);
            }
        }

        public static string FontSizeTooltip {
            get {
                return ResourceManager.GetString("FontSizeTooltip", resourceCulture);
            }
        }

        public static string FontWeight {
            get {
                return ResourceManager.GetString("FontWeight", resourceCulture);
            }
        }

        public static string FontWeightTooltip {
            get {
                return ResourceManager.GetString("FontWeightTooltip", resourceCulture);
            }
        }

        public static string HorizontalMargin {
            get {
                return ResourceManager.GetString("HorizontalMargin", resourceCulture);
            }
        }

        public static string HorizontalMarginTooltip {
            get {
                return ResourceManager.GetString("HorizontalMarginTooltip", resourceCulture);
            }
        }

        public static string IsActiveLabel {
            get {
                return ResourceManager.GetString("IsActiveLabel", resourceCulture);
            }
        }

        public static string IsActiveLabelTooltip {
            get {
                return ResourceManager.GetString("IsActiveLabelTooltip", resourceCulture);
            }
        }

        public static string NetworkDomain {
            get {
                return ResourceManager.GetString("NetworkDomain", resourceCulture);
            }
        }

        public static string NetworkDomainTooltip {
            get {
                return ResourceManager.GetString("NetworkDomainTooltip", resourceCulture);
            }
        }

        public static string NetworkPrinter {
            get {
                return ResourceManager.GetString("NetworkPrinter", resourceCulture);
            }
        }

        public static string NetworkUserName {
            get {
                return ResourceManager.GetString("NetworkUserName", resourceCulture);
            }
        }

        public static string NetworkUserNameTooltip {
            get {
                return ResourceManager.GetString("NetworkUserNameTooltip", resourceCulture);
            }
        }

        public static string NetworkUserPwd {
            get {
                return ResourceManager.GetString("NetworkUserPwd", resourceCulture);
            }
        }

        public static string NetworkUserPwdTooltip {
            get {
                return ResourceManager.GetString("NetworkUserPwdTooltip", resourceCulture);
            }
        }

        public static string PageSetup {
            get {
                return ResourceManager.GetString("PageSetup", resourceCulture);
            }
        }

        public static string PaperSize {
            get {
                return ResourceManager.GetString("PaperSize", resourceCulture);
            }
        }

        public static string PaperSizeTooltip {
            get {
                return ResourceManager.GetString("PaperSizeTooltip", resourceCulture);
            }
        }

        public static string PrinterLabel {
            get {
                return ResourceManager.GetString("PrinterLabel", resourceCulture);
            }
        }

        public static string PrinterLabelTooltip {
            get {
                return ResourceManager.GetString("PrinterLabelTooltip", resourceCulture);
            }
        }

        public static string PrinterName {
            get {
                return ResourceManager.GetString("PrinterName", resourceCulture);
            }
        }

        public static string PrinterNameTooltip {
            get {
                return ResourceManager.GetString("PrinterNameTooltip", resourceCulture);
            }
        }

        public static string PrinterSettings {
            get {
                return ResourceManager.GetString("PrinterSettings", resourceCulture);
            }
        }

        public static string ServerName {
            get {
                return ResourceManager.GetString("ServerName", resourceCulture);
            }
        }

        public static string ServerNameTooltip {
            get {
                return ResourceManager.GetString("ServerNameTooltip", resourceCulture);
            }
        }

        public static string SwalSuccessTestPrint {
            get {
                return ResourceManager.GetString("SwalSuccessTestPrint", resourceCulture);
            }
        }

        public static string VerticalMargin {
            get {
                return ResourceManager.GetString("VerticalMargin", resourceCulture);
            }
        }

        public static string VerticalMarginTooltip {
            get {
                return ResourceManager.GetString("VerticalMarginTooltip", resourceCulture);
            }
        }

        public static string Visibility {
            get {
                return ResourceManager.GetString("Visibility", resourceCulture);
            }
        }

        public static string VisibilityTooltip {
            get {
                return ResourceManager.GetString("VisibilityTooltip", resourceCulture);
            }
        }
    }
}
