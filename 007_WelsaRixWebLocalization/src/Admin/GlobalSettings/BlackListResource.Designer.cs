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
    public class BlackListResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal BlackListResource() {
        }
        
        /// <summary>
        ///   Pobiera buforowan¹ instancjê ResMgr u¿ywan¹ w tej klasie.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.GlobalSettings.BlackListResource", typeof(BlackListResource).Assembly);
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
        
        public static string Activate {
            get {
                return ResourceManager.GetString("Activate", resourceCulture);
            }
        }
        
        public static string ActivateTooltip {
            get {
                return ResourceManager.GetString("ActivateTooltip", resourceCulture);
            }
        }
        
        public static string AssignMethod {
            get {
                return ResourceManager.GetString("AssignMethod", resourceCulture);
            }
        }
        
        public static string AssignMethodTooltip {
            get {
                return ResourceManager.GetString("AssignMethodTooltip", resourceCulture);
            }
        }
        
        public static string BlacklistPublication {
            get {
                return ResourceManager.GetString("BlacklistPublication", resourceCulture);
            }
        }
        
        public static string Creator {
            get {
                return ResourceManager.GetString("Creator", resourceCulture);
            }
        }
        
        public static string CreatorTooltip {
            get {
                return ResourceManager.GetString("CreatorTooltip", resourceCulture);
            }
        }
        
        public static string DelBlackListQuest {
            get {
                return ResourceManager.GetString("DelBlackListQuest", resourceCulture);
            }
        }
        
        public static string DialString {
            get {
                return ResourceManager.GetString("DialString", resourceCulture);
            }
        }
        
        public static string DialStringActive {
            get {
                return ResourceManager.GetString("DialStringActive", resourceCulture);
            }
        }
        
        public static string DialStringActiveTooltip {
            get {
                return ResourceManager.GetString("DialStringActiveTooltip", resourceCulture);
            }
        }
        
        public static string DialStringTooltip {
            get {
                return ResourceManager.GetString("DialStringTooltip", resourceCulture);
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
        
        public static string NoBlacklistSelected {
            get {
                return ResourceManager.GetString("NoBlacklistSelected", resourceCulture);
            }
        }
        
        public static string NoDialString {
            get {
                return ResourceManager.GetString("NoDialString", resourceCulture);
            }
        }
    }
}
