namespace WelsaRix.Web.Localization.Admin.GlobalSettings {
    /// <summary>
    ///   Klasa zasobu definiuj¹ca typy zasobów itp., przeznaczona do wyszukiwania zasobów o tekstach i tak dalej, itd.
    /// </summary>
    // Ta klasa zosta³a automatycznie wygenerowana przez klasê StronglyTypedResourceBuilder
    // wykonan¹ przez narzêdzie takie jak ResGen lub Visual Studio.
    // Aby dodaæ lub usun¹æ element ze statusem, nale¿y edytowaæ plik zasobów programu ResX, a nastêpnie ponownie
    // uruchomiæ program ResGen z opcj¹ innych opcji lub ponownie utworzyæ program Visual Studio.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class EmailIntResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal EmailIntResource() {
        }
        
        /// <summary>
        ///   Pobiera buforowan¹ instancjê ResMgr u¿ywan¹ w tej klasie.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.GlobalSettings.EmailIntResource", typeof(EmailIntResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Zastêpuje bie¿¹cy w¹tek CurrentUICulture wszystkich przypadków przeszukiwania zasobów przy u¿yciu tej
        ///   klasy zasobu o silnym typie.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string DomainName {
            get {
                return ResourceManager.GetString("DomainName", resourceCulture);
            }
        }
        
        public static string EmailIntegration {
            get {
                return ResourceManager.GetString("EmailIntegration", resourceCulture);
            }
        }
        
        public static string ExtDomain {
            get {
                return ResourceManager.GetString("ExtDomain", resourceCulture);
            }
        }
        
        public static string ExtDomainTooltip {
            get {
                return ResourceManager.GetString("ExtDomainTooltip", resourceCulture);
            }
        }
        
        public static string GlobalSettings {
            get {
                return ResourceManager.GetString("GlobalSettings", resourceCulture);
            }
        }
        
        public static string GridIsActive {
            get {
                return ResourceManager.GetString("GridIsActive", resourceCulture);
            }
        }
        
        public static string GridIsAllowAnonymousUser {
            get {
                return ResourceManager.GetString("GridIsAllowAnonymousUser", resourceCulture);
            }
        }
        
        public static string GridIsAllowSubDomainSrch {
            get {
                return ResourceManager.GetString("GridIsAllowSubDomainSrch", resourceCulture);
            }
        }
        
        public static string GridSearch {
            get {
                return ResourceManager.GetString("GridSearch", resourceCulture);
            }
        }
        
        public static string IsActive {
            get {
                return ResourceManager.GetString("IsActive", resourceCulture);
            }
        }
        
        public static string IsActiveTooltip {
            get {
                return ResourceManager.GetString("IsActiveTooltip", resourceCulture);
            }
        }
        
        public static string IsAllowAnonymousUser {
            get {
                return ResourceManager.GetString("IsAllowAnonymousUser", resourceCulture);
            }
        }
        
        public static string IsAllowAnonymousUserTooltip {
            get {
                return ResourceManager.GetString("IsAllowAnonymousUserTooltip", resourceCulture);
            }
        }
        
        public static string IsAllowSubDomainSrch {
            get {
                return ResourceManager.GetString("IsAllowSubDomainSrch", resourceCulture);
            }
        }
        
        public static string IsAllowSubDomainSrchTooltip {
            get {
                return ResourceManager.GetString("IsAllowSubDomainSrchTooltip", resourceCulture);
            }
        }
        
        public static string MapDomain {
            get {
                return ResourceManager.GetString("MapDomain", resourceCulture);
            }
        }
        
        public static string MapDomainTooltip {
            get {
                return ResourceManager.GetString("MapDomainTooltip", resourceCulture);
            }
        }
        
        public static string ProfileAssigntoAnonymousUser {
            get {
                return ResourceManager.GetString("ProfileAssigntoAnonymousUser", resourceCulture);
            }
        }
        
        public static string ProfileAssigntoAnonymousUserTooltip {
            get {
                return ResourceManager.GetString("ProfileAssigntoAnonymousUserTooltip", resourceCulture);
            }
        }
        
        public static string UserProfile {
            get {
                return ResourceManager.GetString("UserProfile", resourceCulture);
            }
        }
        
        public static string UserSelection {
            get {
                return ResourceManager.GetString("UserSelection", resourceCulture);
            }
        }
    }
}
