namespace WelsaRix.Web.Localization.Admin.DomainSettings {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class BlackListSubsResource {

        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BlackListSubsResource() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.DomainSettings.BlackListSubsResource", typeof(BlackListSubsResource).Assembly);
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

        public static string AssignBLS {
            get {
                return ResourceManager.GetString("AssignBLS", resourceCulture);
            }
        }

        public static string Creator {
            get {
                return ResourceManager.GetString("Creator", resourceCulture);
            }
        }

        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }

        public static string DomainSettings {
            get {
                return ResourceManager.GetString("DomainSettings", resourceCulture);
            }
        }

        public static string GridSearch {
            get {
                return ResourceManager.GetString("GridSearch", resourceCulture);
            }
        }

        public static string ManageUsers {
            get {
                return ResourceManager.GetString("ManageUsers", resourceCulture);
            }
        }

        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        public static string SearchSubUsers {
            get {
                return ResourceManager.GetString("SearchSubUsers", resourceCulture);
            }
        }

        public static string SearchUnsubUsers {
            get {
                return ResourceManager.GetString("SearchUnsubUsers", resourceCulture);
            }
        }

        public static string SubscribeChkboxSubTitle {
            get {
                return ResourceManager.GetString("SubscribeChkboxSubTitle", resourceCulture);
            }
        }

        public static string SubscribeChkboxTitle {
            get {
                return ResourceManager.GetString("SubscribeChkboxTitle", resourceCulture);
            }
        }

        public static string Subscribed {
            get {
                return ResourceManager.GetString("Subscribed", resourceCulture);
            }
        }

        public static string SubscribeDomain {
            get {
                return ResourceManager.GetString("SubscribeDomain", resourceCulture);
            }
        }

        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }

        public static string Unsubscribed {
            get {
                return ResourceManager.GetString("Unsubscribed", resourceCulture);
            }
        }

        public static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }
    }
}
