namespace WelsaRix.Web.Localization.Admin.DomainManagement.Manage {
    using System.ComponentModel;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Delegation {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Delegation() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.DomainManagement.Manage.Delegation", typeof(Delegation).Assembly);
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

        public static string AlertNoSelection {
            get {
                return ResourceManager.GetString("AlertNoSelection", resourceCulture);
            }
        }

        public static string AllowApproval {
            get {
                return ResourceManager.GetString("AllowApproval", resourceCulture);
            }
        }

        public static string AllowApprovalTooltip {
            get {
                return ResourceManager.GetString("AllowApprovalTooltip", resourceCulture);
            }
        }

        public static string AllowAssign {
            get {
                return ResourceManager.GetString("AllowAssign", resourceCulture);
            }
        }

        public static string AllowAssignTooltip {
            get {
                return ResourceManager.GetString("AllowAssignTooltip", resourceCulture);
            }
        }

        public static string AllowDelete {
            get {
                return ResourceManager.GetString("AllowDelete", resourceCulture);
            }
        }

        public static string AllowDeleteTooltip {
            get {
                return ResourceManager.GetString("AllowDeleteTooltip", resourceCulture);
            }
        }

        public static string AllowDownload {
            get {
                return ResourceManager.GetString("AllowDownload", resourceCulture);
            }
        }

        public static string AllowDownloadTooltip {
            get {
                return ResourceManager.GetString("AllowDownloadTooltip", resourceCulture);
            }
        }

        public static string AllowForwardToFax {
            get {
                return ResourceManager.GetString("AllowForwardToFax", resourceCulture);
            }
        }

        public static string AllowForwardToFaxTooltip {
            get {
                return ResourceManager.GetString("AllowForwardToFaxTooltip", resourceCulture);
            }
        }

        public static string AllowForwardToUser {
            get {
                return ResourceManager.GetString("AllowForwardToUser", resourceCulture);
            }
        }

        public static string AllowForwardToUserTooltip {
            get {
                return ResourceManager.GetString("AllowForwardToUserTooltip", resourceCulture);
            }
        }

        public static string AllowMoveToTrash {
            get {
                return ResourceManager.GetString("AllowMoveToTrash", resourceCulture);
            }
        }

        public static string AllowMoveToTrashTooltip {
            get {
                return ResourceManager.GetString("AllowMoveToTrashTooltip", resourceCulture);
            }
        }

        public static string AllowPersonalFolder {
            get {
                return ResourceManager.GetString("AllowPersonalFolder", resourceCulture);
            }
        }

        public static string AllowPersonalFolderTooltip {
            get {
                return ResourceManager.GetString("AllowPersonalFolderTooltip", resourceCulture);
            }
        }

        public static string AllowPrint {
            get {
                return ResourceManager.GetString("AllowPrint", resourceCulture);
            }
        }

        public static string AllowPrintTooltip {
            get {
                return ResourceManager.GetString("AllowPrintTooltip", resourceCulture);
            }
        }

        public static string AllowResendMsg {
            get {
                return ResourceManager.GetString("AllowResendMsg", resourceCulture);
            }
        }

        public static string AllowResendMsgTooltip {
            get {
                return ResourceManager.GetString("AllowResendMsgTooltip", resourceCulture);
            }
        }

        public static string AllowRetryFailed {
            get {
                return ResourceManager.GetString("AllowRetryFailed", resourceCulture);
            }
        }

        public static string AllowRetryFailedTooltip {
            get {
                return ResourceManager.GetString("AllowRetryFailedTooltip", resourceCulture);
            }
        }

        public static string AllowSend {
            get {
                return ResourceManager.GetString("AllowSend", resourceCulture);
            }
        }

        public static string AllowSendTooltip {
            get {
                return ResourceManager.GetString("AllowSendTooltip", resourceCulture);
            }
        }

        public static string AllowTracking {
            get {
                return ResourceManager.GetString("AllowTracking", resourceCulture);
            }
        }

        public static string AllowTrackingTooltip {
            get {
                return ResourceManager.GetString("AllowTrackingTooltip", resourceCulture);
            }
        }

        public static string AllowViewImage {
            get {
                return ResourceManager.GetString("AllowViewImage", resourceCulture);
            }
        }

        public static string AllowViewImageTooltip {
            get {
                return ResourceManager.GetString("AllowViewImageTooltip", resourceCulture);
            }
        }

        public static string BtnAssign {
            get {
                return ResourceManager.GetString("BtnAssign", resourceCulture);
            }
        }

        public static string BtnBackDelegationTooltip {
            get {
                return ResourceManager.GetString("BtnBackDelegationTooltip", resourceCulture);
            }
        }

        public static string BtnReset {
            get {
                return ResourceManager.GetString("BtnReset", resourceCulture);
            }
        }

        public static string BtnResetProfile {
            get {
                return ResourceManager.GetString("BtnResetProfile", resourceCulture);
            }
        }

        public static string BtnResetProfileTooltip {
            get {
                return ResourceManager.GetString("BtnResetProfileTooltip", resourceCulture);
            }
        }

        public static string BtnSaveCloseProfileTooltip {
            get {
                return ResourceManager.GetString("BtnSaveCloseProfileTooltip", resourceCulture);
            }
        }

        public static string BtnSaveProfile {
            get {
                return ResourceManager.GetString("BtnSaveProfile", resourceCulture);
            }
        }

        public static string BtnSaveProfileTooltip {
            get {
                return ResourceManager.GetString("BtnSaveProfileTooltip", resourceCulture);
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

        public static string GridApproval {
            get {
                return ResourceManager.GetString("GridApproval", resourceCulture);
            }
        }

        public static string GridAssign {
            get {
                return ResourceManager.GetString("GridAssign", resourceCulture);
            }
        }

        public static string GridCount {
            get {
                return ResourceManager.GetString("GridCount", resourceCulture);
            }
        }

        public static string GridDelete {
            get {
                return ResourceManager.GetString("GridDelete", resourceCulture);
            }
        }

        public static string GridDomainName {
            get {
                return ResourceManager.GetString("GridDomainName", resourceCulture);
            }
        }

        public static string GridFwdFax {
            get {
                return ResourceManager.GetString("GridFwdFax", resourceCulture);
            }
        }

        public static string GridFwdUser {
            get {
                return ResourceManager.GetString("GridFwdUser", resourceCulture);
            }
        }

        public static string GridMoveTrash {
            get {
                return ResourceManager.GetString("GridMoveTrash", resourceCulture);
            }
        }

        public static string GridName {
            get {
                return ResourceManager.GetString("GridName", resourceCulture);
            }
        }

        public static string GridPersonalFolder {
            get {
                return ResourceManager.GetString("GridPersonalFolder", resourceCulture);
            }
        }

        public static string GridPrint {
            get {
                return ResourceManager.GetString("GridPrint", resourceCulture);
            }
        }

        public static string GridResend {
            get {
                return ResourceManager.GetString("GridResend", resourceCulture);
            }
        }

        public static string GridRetryFailed {
            get {
                return ResourceManager.GetString("GridRetryFailed", resourceCulture);
            }
        }

        public static string GridTracking {
            get {
                return ResourceManager.GetString("GridTracking", resourceCulture);
            }
        }

        public static string LinkViewDelegates {
            get {
                return ResourceManager.GetString("LinkViewDelegates", resourceCulture);
            }
        }

        public static string LinkViewDelegatesTooltip {
            get {
                return ResourceManager.GetString("LinkViewDelegatesTooltip", resourceCulture);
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

        public static string NoRecords {
            get {
                return ResourceManager.GetString("NoRecords", resourceCulture);
            }
        }

        public static string PersonalFolderLabel {
            get {
                return ResourceManager.GetString("PersonalFolderLabel", resourceCulture);
            }
        }

        public static string PersonalFolderLabel1 {
            get {
                return ResourceManager.GetString("PersonalFolderLabel1", resourceCulture);
            }
        }

        public static string PersonalFolderLabel2 {
            get {
                return ResourceManager.GetString("PersonalFolderLabel2", resourceCulture);
            }
        }

        public static string RequiredName {
            get {
                return ResourceManager.GetString("RequiredName", resourceCulture);
            }
        }

        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }

        public static string SendLabel {
            get {
                return ResourceManager.GetString("SendLabel", resourceCulture);
            }
        }

        public static string SendLabel1 {
            get {
                return ResourceManager.GetString("SendLabel1", resourceCulture);
            }
        }

        public static string SendLabel2 {
            get {
                return ResourceManager.GetString("SendLabel2", resourceCulture);
            }
        }

        public static string SwalSuccessDelDelegatee {
            get {
                return ResourceManager.GetString("SwalSuccessDelDelegatee", resourceCulture);
            }
        }

        public static string TitleDelegate {
            get {
                return ResourceManager.GetString("TitleDelegate", resourceCulture);
            }
        }

        public static string TitleProfile {
            get {
                return ResourceManager.GetString("TitleProfile", resourceCulture);
            }
        }

        public static string TitleProfileTooltip {
            get {
                return ResourceManager.GetString("TitleProfileTooltip", resourceCulture);
            }
        }

        public static string UserSelection {
            get {
                return ResourceManager.GetString("UserSelection", resourceCulture);
            }
        }
    }
}
