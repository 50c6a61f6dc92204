namespace WelsaRix.Web.Localization.Admin.GlobalSettings {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ServerSettingsResource {

        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ServerSettingsResource() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.GlobalSettings.ServerSettingsResource", typeof(ServerSettingsResource).Assembly);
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

        public static string AllowOcr {
            get {
                return ResourceManager.GetString("AllowOcr", resourceCulture);
            }
        }

        public static string AllowOcrTooltip {
            get {
                return ResourceManager.GetString("AllowOcrTooltip", resourceCulture);
            }
        }

        public static string HttpMode {
            get {
                return ResourceManager.GetString("HttpMode", resourceCulture);
            }
        }

        public static string HttpModeTooltip {
            get {
                return ResourceManager.GetString("HttpModeTooltip", resourceCulture);
            }
        }

        public static string ImageRenderSettings {
            get {
                return ResourceManager.GetString("ImageRenderSettings", resourceCulture);
            }
        }

        public static string NetworkIdentification {
            get {
                return ResourceManager.GetString("NetworkIdentification", resourceCulture);
            }
        }

        public static string OcrLanguage {
            get {
                return ResourceManager.GetString("OcrLanguage", resourceCulture);
            }
        }

        public static string OcrLanguageTooltip {
            get {
                return ResourceManager.GetString("OcrLanguageTooltip", resourceCulture);
            }
        }

        public static string OutFileType {
            get {
                return ResourceManager.GetString("OutFileType", resourceCulture);
            }
        }

        public static string OutFileTypeTooltip {
            get {
                return ResourceManager.GetString("OutFileTypeTooltip", resourceCulture);
            }
        }

        public static string PageType {
            get {
                return ResourceManager.GetString("PageType", resourceCulture);
            }
        }

        public static string PageTypeTooltip {
            get {
                return ResourceManager.GetString("PageTypeTooltip", resourceCulture);
            }
        }

        public static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }

        public static string PortTooltip {
            get {
                return ResourceManager.GetString("PortTooltip", resourceCulture);
            }
        }

        public static string Server {
            get {
                return ResourceManager.GetString("Server", resourceCulture);
            }
        }

        public static string ServerTooltip {
            get {
                return ResourceManager.GetString("ServerTooltip", resourceCulture);
            }
        }

        public static string SkipBlankPage {
            get {
                return ResourceManager.GetString("SkipBlankPage", resourceCulture);
            }
        }

        public static string SkipBlankPageTooltip {
            get {
                return ResourceManager.GetString("SkipBlankPageTooltip", resourceCulture);
            }
        }

        public static string Saml2Summary {
            get {
                return ResourceManager.GetString("Saml2Summary", resourceCulture);
            }
        }

        public static string SamlDomainName {
            get {
                return ResourceManager.GetString("SamlDomainName", resourceCulture);
            }
        }

        public static string SamlFqdn {
            get {
                return ResourceManager.GetString("SamlFqdn", resourceCulture);
            }
        }

        public static string SamlNoConfig {
            get {
                return ResourceManager.GetString("SamlNoConfig", resourceCulture);
            }
        }

        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
    }
}
