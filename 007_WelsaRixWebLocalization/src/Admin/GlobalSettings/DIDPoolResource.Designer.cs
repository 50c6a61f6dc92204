namespace WelsaRix.Web.Localization.Admin.GlobalSettings {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DIDPoolResource {

        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DIDPoolResource() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.GlobalSettings.DIDPoolResource", typeof(DIDPoolResource).Assembly);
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

        public static string AddDIDNum {
            get {
                return ResourceManager.GetString("AddDIDNum", resourceCulture);
            }
        }

        public static string DIDNumTooltip {
            get {
                return ResourceManager.GetString("DIDNumTooltip", resourceCulture);
            }
        }

        public static string DIDPool {
            get {
                return ResourceManager.GetString("DIDPool", resourceCulture);
            }
        }

        public static string Domain {
            get {
                return ResourceManager.GetString("Domain", resourceCulture);
            }
        }

        public static string EditDIDNum {
            get {
                return ResourceManager.GetString("EditDIDNum", resourceCulture);
            }
        }

        public static string IBPriorityRule {
            get {
                return ResourceManager.GetString("IBPriorityRule", resourceCulture);
            }
        }

        public static string IBRouteTooltip {
            get {
                return ResourceManager.GetString("IBRouteTooltip", resourceCulture);
            }
        }

        public static string ImportDesc1 {
            get {
                return ResourceManager.GetString("ImportDesc1", resourceCulture);
            }
        }

        public static string ImportDesc2 {
            get {
                return ResourceManager.GetString("ImportDesc2", resourceCulture);
            }
        }

        public static string ImportDesc3 {
            get {
                return ResourceManager.GetString("ImportDesc3", resourceCulture);
            }
        }

        public static string ImportToDomain {
            get {
                return ResourceManager.GetString("ImportToDomain", resourceCulture);
            }
        }

        public static string PrefixRule {
            get {
                return ResourceManager.GetString("PrefixRule", resourceCulture);
            }
        }

        public static string PrefixRuleDesc1 {
            get {
                return ResourceManager.GetString("PrefixRuleDesc1", resourceCulture);
            }
        }

        public static string PrefixRuleDesc2 {
            get {
                return ResourceManager.GetString("PrefixRuleDesc2", resourceCulture);
            }
        }

        public static string PrefixRuleDigitsTooltip {
            get {
                return ResourceManager.GetString("PrefixRuleDigitsTooltip", resourceCulture);
            }
        }

        public static string PrefixRuleTooltip {
            get {
                return ResourceManager.GetString("PrefixRuleTooltip", resourceCulture);
            }
        }

        public static string RecordNotAdded {
            get {
                return ResourceManager.GetString("RecordNotAdded", resourceCulture);
            }
        }

        public static string RouteSettingDesc1 {
            get {
                return ResourceManager.GetString("RouteSettingDesc1", resourceCulture);
            }
        }

        public static string RouteSettingDesc2 {
            get {
                return ResourceManager.GetString("RouteSettingDesc2", resourceCulture);
            }
        }

        public static string RouteSettings {
            get {
                return ResourceManager.GetString("RouteSettings", resourceCulture);
            }
        }

        public static string SwalDeleteMessage {
            get {
                return ResourceManager.GetString("SwalDeleteMessage", resourceCulture);
            }
        }

        public static string SwalDeleteTitle {
            get {
                return ResourceManager.GetString("SwalDeleteTitle", resourceCulture);
            }
        }

        public static string SwalSaveMessage {
            get {
                return ResourceManager.GetString("SwalSaveMessage", resourceCulture);
            }
        }

        public static string SwalSaveTitle {
            get {
                return ResourceManager.GetString("SwalSaveTitle", resourceCulture);
            }
        }
    }
}
