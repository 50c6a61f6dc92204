namespace WelsaRix.Web.Localization.Admin.HelpSupport {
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
    public class ProductInfoResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ProductInfoResource() {
        }
        
        /// <summary>
        ///   Pobiera buforowan¹ instancjê ResMgr u¿ywan¹ w tej klasie.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.HelpSupport.ProductInfoResource", typeof(ProductInfoResource).Assembly);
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
        
        public static string DBAccessVer {
            get {
                return ResourceManager.GetString("DBAccessVer", resourceCulture);
            }
        }
        
        public static string DBVer {
            get {
                return ResourceManager.GetString("DBVer", resourceCulture);
            }
        }
        
        public static string DocFactoryVer {
            get {
                return ResourceManager.GetString("DocFactoryVer", resourceCulture);
            }
        }
        
        public static string FXCBLVer {
            get {
                return ResourceManager.GetString("FXCBLVer", resourceCulture);
            }
        }
        
        public static string FXCBPVer {
            get {
                return ResourceManager.GetString("FXCBPVer", resourceCulture);
            }
        }
        
        public static string HelpSupport {
            get {
                return ResourceManager.GetString("HelpSupport", resourceCulture);
            }
        }
        
        public static string IMGVer {
            get {
                return ResourceManager.GetString("IMGVer", resourceCulture);
            }
        }
        
        public static string ProductInfo {
            get {
                return ResourceManager.GetString("ProductInfo", resourceCulture);
            }
        }
        
        public static string ProductInformation {
            get {
                return ResourceManager.GetString("ProductInformation", resourceCulture);
            }
        }
        
        public static string UiGuideCopyInfo {
            get {
                return ResourceManager.GetString("UiGuideCopyInfo", resourceCulture);
            }
        }
        
        public static string UiGuideWebClientVer {
            get {
                return ResourceManager.GetString("UiGuideWebClientVer", resourceCulture);
            }
        }
        
        public static string UiGuideWebClientVerMsg {
            get {
                return ResourceManager.GetString("UiGuideWebClientVerMsg", resourceCulture);
            }
        }
        
        public static string WebClientVer {
            get {
                return ResourceManager.GetString("WebClientVer", resourceCulture);
            }
        }
        
        public static string ThirdPartyNotice {
            get {
                return ResourceManager.GetString("ThirdPartyNotice", resourceCulture);
            }
        }
        
        public static string ThirdPartyNoticeTooltip {
            get {
                return ResourceManager.GetString("ThirdPartyNoticeTooltip", resourceCulture);
            }
        }
    }
}
