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
    public class DocStoreResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal DocStoreResource() {
        }
        
        /// <summary>
        ///   Pobiera buforowan¹ instancjê ResMgr u¿ywan¹ w tej klasie.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.GlobalSettings.DocStoreResource", typeof(DocStoreResource).Assembly);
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
        
        public static string AddressMask {
            get {
                return ResourceManager.GetString("AddressMask", resourceCulture);
            }
        }
        
        public static string AddressMaskPath {
            get {
                return ResourceManager.GetString("AddressMaskPath", resourceCulture);
            }
        }
        
        public static string AddressMaskTooltip {
            get {
                return ResourceManager.GetString("AddressMaskTooltip", resourceCulture);
            }
        }
        
        public static string AddressRootPath {
            get {
                return ResourceManager.GetString("AddressRootPath", resourceCulture);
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
        
        public static string DocStoreDel {
            get {
                return ResourceManager.GetString("DocStoreDel", resourceCulture);
            }
        }
        
        public static string DocStoreDelQuest {
            get {
                return ResourceManager.GetString("DocStoreDelQuest", resourceCulture);
            }
        }
        
        public static string DocumentStore {
            get {
                return ResourceManager.GetString("DocumentStore", resourceCulture);
            }
        }
        
        public static string GridSearch {
            get {
                return ResourceManager.GetString("GridSearch", resourceCulture);
            }
        }
        
        public static string IsEncrypted {
            get {
                return ResourceManager.GetString("IsEncrypted", resourceCulture);
            }
        }
        
        public static string IsEncryptedTooltip {
            get {
                return ResourceManager.GetString("IsEncryptedTooltip", resourceCulture);
            }
        }
        
        public static string Label {
            get {
                return ResourceManager.GetString("Label", resourceCulture);
            }
        }
        
        public static string LabelTooltip {
            get {
                return ResourceManager.GetString("LabelTooltip", resourceCulture);
            }
        }
        
        public static string LoginAuthentication {
            get {
                return ResourceManager.GetString("LoginAuthentication", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NameTooltip {
            get {
                return ResourceManager.GetString("NameTooltip", resourceCulture);
            }
        }
        
        public static string NoDocStoreSelected {
            get {
                return ResourceManager.GetString("NoDocStoreSelected", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string PasswordTooltip {
            get {
                return ResourceManager.GetString("PasswordTooltip", resourceCulture);
            }
        }
        
        public static string RootPath {
            get {
                return ResourceManager.GetString("RootPath", resourceCulture);
            }
        }
        
        public static string RootPathTooltip {
            get {
                return ResourceManager.GetString("RootPathTooltip", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }
        
        public static string UsernameTooltip {
            get {
                return ResourceManager.GetString("UsernameTooltip", resourceCulture);
            }
        }
    }
}
