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
    public class LicensingResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal LicensingResource() {
        }
        
        /// <summary>
        ///   Pobiera buforowan¹ instancjê ResMgr u¿ywan¹ w tej klasie.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.HelpSupport.LicensingResource", typeof(LicensingResource).Assembly);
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
        
        public static string ActivationCode {
            get {
                return ResourceManager.GetString("ActivationCode", resourceCulture);
            }
        }
        
        public static string AgentId {
            get {
                return ResourceManager.GetString("AgentId", resourceCulture);
            }
        }
        
        public static string ButtonApplyNew {
            get {
                return ResourceManager.GetString("ButtonApplyNew", resourceCulture);
            }
        }
        
        public static string Channels {
            get {
                return ResourceManager.GetString("Channels", resourceCulture);
            }
        }
        
        public static string EvaluationPeriod {
            get {
                return ResourceManager.GetString("EvaluationPeriod", resourceCulture);
            }
        }
        
        public static string FaxAgentDetails {
            get {
                return ResourceManager.GetString("FaxAgentDetails", resourceCulture);
            }
        }
        
        public static string WelsaRixBarcode {
            get {
                return ResourceManager.GetString("WelsaRixBarcode", resourceCulture);
            }
        }
        
        public static string WelsaRixGateway {
            get {
                return ResourceManager.GetString("WelsaRixGateway", resourceCulture);
            }
        }
        
        public static string HeaderContent {
            get {
                return ResourceManager.GetString("HeaderContent", resourceCulture);
            }
        }
        
        public static string HeaderFile {
            get {
                return ResourceManager.GetString("HeaderFile", resourceCulture);
            }
        }
        
        public static string HeaderModal {
            get {
                return ResourceManager.GetString("HeaderModal", resourceCulture);
            }
        }
        
        public static string InstallationInfo {
            get {
                return ResourceManager.GetString("InstallationInfo", resourceCulture);
            }
        }
        
        public static string InstallDate {
            get {
                return ResourceManager.GetString("InstallDate", resourceCulture);
            }
        }
        
        public static string LicenseStatus {
            get {
                return ResourceManager.GetString("LicenseStatus", resourceCulture);
            }
        }
        
        public static string Licensing {
            get {
                return ResourceManager.GetString("Licensing", resourceCulture);
            }
        }
        
        public static string MFP {
            get {
                return ResourceManager.GetString("MFP", resourceCulture);
            }
        }
        
        public static string ModuleInfo {
            get {
                return ResourceManager.GetString("ModuleInfo", resourceCulture);
            }
        }
        
        public static string ProductCode {
            get {
                return ResourceManager.GetString("ProductCode", resourceCulture);
            }
        }
        
        public static string ProductName {
            get {
                return ResourceManager.GetString("ProductName", resourceCulture);
            }
        }
        
        public static string SaveSuccess {
            get {
                return ResourceManager.GetString("SaveSuccess", resourceCulture);
            }
        }
        
        public static string SerialCode {
            get {
                return ResourceManager.GetString("SerialCode", resourceCulture);
            }
        }
        
        public static string SerialName {
            get {
                return ResourceManager.GetString("SerialName", resourceCulture);
            }
        }
        
        public static string SerialType {
            get {
                return ResourceManager.GetString("SerialType", resourceCulture);
            }
        }
        
        public static string ServerName {
            get {
                return ResourceManager.GetString("ServerName", resourceCulture);
            }
        }
        
        public static string UiGuideDateInstalled {
            get {
                return ResourceManager.GetString("UiGuideDateInstalled", resourceCulture);
            }
        }
        
        public static string UiGuideSerialCode {
            get {
                return ResourceManager.GetString("UiGuideSerialCode", resourceCulture);
            }
        }
        
        public static string UiGuideSerialName {
            get {
                return ResourceManager.GetString("UiGuideSerialName", resourceCulture);
            }
        }
        
        public static string UiGuideSerialType {
            get {
                return ResourceManager.GetString("UiGuideSerialType", resourceCulture);
            }
        }
    }
}
