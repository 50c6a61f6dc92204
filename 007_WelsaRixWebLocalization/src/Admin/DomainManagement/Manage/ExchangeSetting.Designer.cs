namespace WelsaRix.Web.Localization.Admin.DomainManagement.Manage {
    using System.ComponentModel;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ExchangeSetting {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ExchangeSetting() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.DomainManagement.Manage.ExchangeSetting", typeof(ExchangeSetting).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ExchangeDomain {
            get {
                return ResourceManager.GetString("ExchangeDomain", resourceCulture);
            }
        }

        public static string ExchangeDomainTooltip {
            get {
                return ResourceManager.GetString("ExchangeDomainTooltip", resourceCulture);
            }
        }

        public static string ExchangeIntegrationEnable {
            get {
                return ResourceManager.GetString("ExchangeIntegrationEnable", resourceCulture);
            }
        }

        public static string ExchangeIntegrationEnableTooltip {
            get {
                return ResourceManager.GetString("ExchangeIntegrationEnableTooltip", resourceCulture);
            }
        }

        public static string ExchangePassword {
            get {
                return ResourceManager.GetString("ExchangePassword", resourceCulture);
            }
        }

        public static string ExchangePasswordTooltip {
            get {
                return ResourceManager.GetString("ExchangePasswordTooltip", resourceCulture);
            }
        }

        public static string ExchangeUsername {
            get {
                return ResourceManager.GetString("ExchangeUsername", resourceCulture);
            }
        }

        public static string ExchangeUsernameTooltip {
            get {
                return ResourceManager.GetString("ExchangeUsernameTooltip", resourceCulture);
            }
        }

        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
    }
}
