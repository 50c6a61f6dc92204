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
    public class DomainPermResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal DomainPermResource() {
        }
        
        /// <summary>
        ///   Pobiera buforowan¹ instancjê ResMgr u¿ywan¹ w tej klasie.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.GlobalSettings.DomainPermResource", typeof(DomainPermResource).Assembly);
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
        
        public static string AllowDoc {
            get {
                return ResourceManager.GetString("AllowDoc", resourceCulture);
            }
        }
        
        public static string AllowDocTooltip {
            get {
                return ResourceManager.GetString("AllowDocTooltip", resourceCulture);
            }
        }
        
        public static string AllowMsgDelegate {
            get {
                return ResourceManager.GetString("AllowMsgDelegate", resourceCulture);
            }
        }
        
        public static string AllowMsgDelegateTooltip {
            get {
                return ResourceManager.GetString("AllowMsgDelegateTooltip", resourceCulture);
            }
        }
        
        public static string DocumentPermissions {
            get {
                return ResourceManager.GetString("DocumentPermissions", resourceCulture);
            }
        }
        
        public static string DocumentQuotaSize {
            get {
                return ResourceManager.GetString("DocumentQuotaSize", resourceCulture);
            }
        }
        
        public static string DocumentQuotaSizeTooltip {
            get {
                return ResourceManager.GetString("DocumentQuotaSizeTooltip", resourceCulture);
            }
        }
        
        public static string ExchAddrBookInt {
            get {
                return ResourceManager.GetString("ExchAddrBookInt", resourceCulture);
            }
        }
        
        public static string ExchAddrBookIntTooltip {
            get {
                return ResourceManager.GetString("ExchAddrBookIntTooltip", resourceCulture);
            }
        }
        
        public static string ForwardEmail {
            get {
                return ResourceManager.GetString("ForwardEmail", resourceCulture);
            }
        }
        
        public static string ForwardEmailAttach {
            get {
                return ResourceManager.GetString("ForwardEmailAttach", resourceCulture);
            }
        }
        
        public static string ForwardEmailAttachTooltip {
            get {
                return ResourceManager.GetString("ForwardEmailAttachTooltip", resourceCulture);
            }
        }
        
        public static string ForwardEmailTooltip {
            get {
                return ResourceManager.GetString("ForwardEmailTooltip", resourceCulture);
            }
        }
        
        public static string ForwardFax {
            get {
                return ResourceManager.GetString("ForwardFax", resourceCulture);
            }
        }
        
        public static string ForwardFaxTooltip {
            get {
                return ResourceManager.GetString("ForwardFaxTooltip", resourceCulture);
            }
        }
        
        public static string ForwardFile {
            get {
                return ResourceManager.GetString("ForwardFile", resourceCulture);
            }
        }
        
        public static string ForwardFileTooltip {
            get {
                return ResourceManager.GetString("ForwardFileTooltip", resourceCulture);
            }
        }
        
        public static string ForwardFtp {
            get {
                return ResourceManager.GetString("ForwardFtp", resourceCulture);
            }
        }
        
        public static string ForwardFtpTooltip {
            get {
                return ResourceManager.GetString("ForwardFtpTooltip", resourceCulture);
            }
        }
        
        public static string ForwardHttp {
            get {
                return ResourceManager.GetString("ForwardHttp", resourceCulture);
            }
        }
        
        public static string ForwardHttpTooltip {
            get {
                return ResourceManager.GetString("ForwardHttpTooltip", resourceCulture);
            }
        }
        
        public static string ForwardOn {
            get {
                return ResourceManager.GetString("ForwardOn", resourceCulture);
            }
        }
        
        public static string ForwardOnTooltip {
            get {
                return ResourceManager.GetString("ForwardOnTooltip", resourceCulture);
            }
        }
        
        public static string ForwardPrint {
            get {
                return ResourceManager.GetString("ForwardPrint", resourceCulture);
            }
        }
        
        public static string ForwardPrintTooltip {
            get {
                return ResourceManager.GetString("ForwardPrintTooltip", resourceCulture);
            }
        }
        
        public static string ForwardRawFax {
            get {
                return ResourceManager.GetString("ForwardRawFax", resourceCulture);
            }
        }
        
        public static string ForwardRawFaxTooltip {
            get {
                return ResourceManager.GetString("ForwardRawFaxTooltip", resourceCulture);
            }
        }
        
        public static string ForwardUserOn {
            get {
                return ResourceManager.GetString("ForwardUserOn", resourceCulture);
            }
        }
        
        public static string ForwardUserOnTooltip {
            get {
                return ResourceManager.GetString("ForwardUserOnTooltip", resourceCulture);
            }
        }
        
        public static string ForwardUsersPermissions {
            get {
                return ResourceManager.GetString("ForwardUsersPermissions", resourceCulture);
            }
        }
        
        public static string FwdEmailAttachMaxSize {
            get {
                return ResourceManager.GetString("FwdEmailAttachMaxSize", resourceCulture);
            }
        }
        
        public static string FwdEmailAttachMaxSizeTooltip {
            get {
                return ResourceManager.GetString("FwdEmailAttachMaxSizeTooltip", resourceCulture);
            }
        }
        
        public static string GeneralPermissions {
            get {
                return ResourceManager.GetString("GeneralPermissions", resourceCulture);
            }
        }
        
        public static string MsgDownload {
            get {
                return ResourceManager.GetString("MsgDownload", resourceCulture);
            }
        }
        
        public static string MsgDownloadTooltip {
            get {
                return ResourceManager.GetString("MsgDownloadTooltip", resourceCulture);
            }
        }
        
        public static string MsgPrint {
            get {
                return ResourceManager.GetString("MsgPrint", resourceCulture);
            }
        }
        
        public static string MsgPrintTooltip {
            get {
                return ResourceManager.GetString("MsgPrintTooltip", resourceCulture);
            }
        }
        
        public static string ReceivePermissions {
            get {
                return ResourceManager.GetString("ReceivePermissions", resourceCulture);
            }
        }
        
        public static string SendEmail {
            get {
                return ResourceManager.GetString("SendEmail", resourceCulture);
            }
        }
        
        public static string SendEmailAttach {
            get {
                return ResourceManager.GetString("SendEmailAttach", resourceCulture);
            }
        }
        
        public static string SendEmailAttachSize {
            get {
                return ResourceManager.GetString("SendEmailAttachSize", resourceCulture);
            }
        }
        
        public static string SendEmailAttachSizeTooltip {
            get {
                return ResourceManager.GetString("SendEmailAttachSizeTooltip", resourceCulture);
            }
        }
        
        public static string SendEmailAttachTooltip {
            get {
                return ResourceManager.GetString("SendEmailAttachTooltip", resourceCulture);
            }
        }
        
        public static string SendEmailTooltip {
            get {
                return ResourceManager.GetString("SendEmailTooltip", resourceCulture);
            }
        }
        
        public static string SendFax {
            get {
                return ResourceManager.GetString("SendFax", resourceCulture);
            }
        }
        
        public static string SendFaxColor {
            get {
                return ResourceManager.GetString("SendFaxColor", resourceCulture);
            }
        }
        
        public static string SendFaxColorTooltip {
            get {
                return ResourceManager.GetString("SendFaxColorTooltip", resourceCulture);
            }
        }
        
        public static string SendFaxIntl {
            get {
                return ResourceManager.GetString("SendFaxIntl", resourceCulture);
            }
        }
        
        public static string SendFaxIntlTooltip {
            get {
                return ResourceManager.GetString("SendFaxIntlTooltip", resourceCulture);
            }
        }
        
        public static string SendFaxTooltip {
            get {
                return ResourceManager.GetString("SendFaxTooltip", resourceCulture);
            }
        }
        
        public static string SendFile {
            get {
                return ResourceManager.GetString("SendFile", resourceCulture);
            }
        }
        
        public static string SendFileTooltip {
            get {
                return ResourceManager.GetString("SendFileTooltip", resourceCulture);
            }
        }
        
        public static string SendFtp {
            get {
                return ResourceManager.GetString("SendFtp", resourceCulture);
            }
        }
        
        public static string SendFtpTooltip {
            get {
                return ResourceManager.GetString("SendFtpTooltip", resourceCulture);
            }
        }
        
        public static string SendHttp {
            get {
                return ResourceManager.GetString("SendHttp", resourceCulture);
            }
        }
        
        public static string SendHttpTooltip {
            get {
                return ResourceManager.GetString("SendHttpTooltip", resourceCulture);
            }
        }
        
        public static string SendOn {
            get {
                return ResourceManager.GetString("SendOn", resourceCulture);
            }
        }
        
        public static string SendOnTooltip {
            get {
                return ResourceManager.GetString("SendOnTooltip", resourceCulture);
            }
        }
        
        public static string SendPermissions {
            get {
                return ResourceManager.GetString("SendPermissions", resourceCulture);
            }
        }
        
        public static string SendPrint {
            get {
                return ResourceManager.GetString("SendPrint", resourceCulture);
            }
        }
        
        public static string SendPrintTooltip {
            get {
                return ResourceManager.GetString("SendPrintTooltip", resourceCulture);
            }
        }
        
        public static string SendRawFax {
            get {
                return ResourceManager.GetString("SendRawFax", resourceCulture);
            }
        }
        
        public static string SendRawFaxTooltip {
            get {
                return ResourceManager.GetString("SendRawFaxTooltip", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
    }
}
