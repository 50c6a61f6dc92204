namespace WelsaRix.Web.Localization.Global {
    /// <summary>
    /// Error texts shown by the parsers, validators and handlers; read from ErrorMessage.resx,
    /// like the other resource classes of this part.
    /// </summary>
    public class ErrorMessage {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ErrorMessage() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("WelsaRix.Web.Localization.Global.ErrorMessage", typeof(ErrorMessage).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string AddressIsNullorEmpty { get { return ResourceManager.GetString("AddressIsNullorEmpty", resourceCulture); } }

        public static string ConfigUnsupported { get { return ResourceManager.GetString("ConfigUnsupported", resourceCulture); } }

        public static string CustomRuleNotFound { get { return ResourceManager.GetString("CustomRuleNotFound", resourceCulture); } }

        public static string DBUnavailable { get { return ResourceManager.GetString("DBUnavailable", resourceCulture); } }

        public static string DuplicatedEmailAddress { get { return ResourceManager.GetString("DuplicatedEmailAddress", resourceCulture); } }

        public static string DuplicatedEmailAddressType { get { return ResourceManager.GetString("DuplicatedEmailAddressType", resourceCulture); } }

        public static string DuplicatedFaxAddress { get { return ResourceManager.GetString("DuplicatedFaxAddress", resourceCulture); } }

        public static string DuplicatedFaxAddressType { get { return ResourceManager.GetString("DuplicatedFaxAddressType", resourceCulture); } }

        public static string DuplicatedFileAddress { get { return ResourceManager.GetString("DuplicatedFileAddress", resourceCulture); } }

        public static string DuplicatedFileAddressType { get { return ResourceManager.GetString("DuplicatedFileAddressType", resourceCulture); } }

        public static string DuplicatedFtpAddress { get { return ResourceManager.GetString("DuplicatedFtpAddress", resourceCulture); } }

        public static string DuplicatedFtpAddressType { get { return ResourceManager.GetString("DuplicatedFtpAddressType", resourceCulture); } }

        public static string DuplicatedHttpAddress { get { return ResourceManager.GetString("DuplicatedHttpAddress", resourceCulture); } }

        public static string DuplicatedHttpAddressType { get { return ResourceManager.GetString("DuplicatedHttpAddressType", resourceCulture); } }

        public static string DuplicatedMobileAddress { get { return ResourceManager.GetString("DuplicatedMobileAddress", resourceCulture); } }

        public static string DuplicatedMobileAddressType { get { return ResourceManager.GetString("DuplicatedMobileAddressType", resourceCulture); } }

        public static string DuplicatedPhoneAddress { get { return ResourceManager.GetString("DuplicatedPhoneAddress", resourceCulture); } }

        public static string DuplicatedPhoneAddressType { get { return ResourceManager.GetString("DuplicatedPhoneAddressType", resourceCulture); } }

        public static string DuplicatedRawFaxAddressType { get { return ResourceManager.GetString("DuplicatedRawFaxAddressType", resourceCulture); } }

        public static string EmailTaken { get { return ResourceManager.GetString("EmailTaken", resourceCulture); } }

        public static string EmptyUsername { get { return ResourceManager.GetString("EmptyUsername", resourceCulture); } }

        public static string ErrorImportFile { get { return ResourceManager.GetString("ErrorImportFile", resourceCulture); } }

        public static string FailCreateInstance { get { return ResourceManager.GetString("FailCreateInstance", resourceCulture); } }

        public static string FaxAgentNotFound { get { return ResourceManager.GetString("FaxAgentNotFound", resourceCulture); } }

        public static string InvalidAction { get { return ResourceManager.GetString("InvalidAction", resourceCulture); } }

        public static string InvalidAddrType { get { return ResourceManager.GetString("InvalidAddrType", resourceCulture); } }

        public static string InvalidAgentModuleChannel { get { return ResourceManager.GetString("InvalidAgentModuleChannel", resourceCulture); } }

        public static string InvalidBool { get { return ResourceManager.GetString("InvalidBool", resourceCulture); } }

        public static string InvalidContactAddress { get { return ResourceManager.GetString("InvalidContactAddress", resourceCulture); } }

        public static string InvalidDateTime { get { return ResourceManager.GetString("InvalidDateTime", resourceCulture); } }

        public static string InvalidEmailAddress { get { return ResourceManager.GetString("InvalidEmailAddress", resourceCulture); } }

        public static string InvalidEndTime { get { return ResourceManager.GetString("InvalidEndTime", resourceCulture); } }

        public static string InvalidFileAnnotation { get { return ResourceManager.GetString("InvalidFileAnnotation", resourceCulture); } }

        public static string InvalidInputFormat { get { return ResourceManager.GetString("InvalidInputFormat", resourceCulture); } }

        public static string InvalidInteger { get { return ResourceManager.GetString("InvalidInteger", resourceCulture); } }

        public static string InvalidIntegrerLong { get { return ResourceManager.GetString("InvalidIntegrerLong", resourceCulture); } }

        public static string InvalidNumber { get { return ResourceManager.GetString("InvalidNumber", resourceCulture); } }

        public static string InvalidPassword { get { return ResourceManager.GetString("InvalidPassword", resourceCulture); } }

        public static string InvalidPrimaryEmailAddress { get { return ResourceManager.GetString("InvalidPrimaryEmailAddress", resourceCulture); } }

        public static string InvalidTimeFormat { get { return ResourceManager.GetString("InvalidTimeFormat", resourceCulture); } }

        public static string InvalidUrl { get { return ResourceManager.GetString("InvalidUrl", resourceCulture); } }

        public static string InvalidUsernameChars { get { return ResourceManager.GetString("InvalidUsernameChars", resourceCulture); } }

        public static string InvalidWAVFilePath { get { return ResourceManager.GetString("InvalidWAVFilePath", resourceCulture); } }

        public static string LoginEmailPrimaryAddressList { get { return ResourceManager.GetString("LoginEmailPrimaryAddressList", resourceCulture); } }

        public static string LoginEmailRequiredAddressList { get { return ResourceManager.GetString("LoginEmailRequiredAddressList", resourceCulture); } }

        public static string MaximumLicensedPorts { get { return ResourceManager.GetString("MaximumLicensedPorts", resourceCulture); } }

        public static string NotImplemented { get { return ResourceManager.GetString("NotImplemented", resourceCulture); } }

        public static string PrinterIDNoProvided { get { return ResourceManager.GetString("PrinterIDNoProvided", resourceCulture); } }

        public static string PriorityFormat { get { return ResourceManager.GetString("PriorityFormat", resourceCulture); } }

        public static string PropertyNameInvalid { get { return ResourceManager.GetString("PropertyNameInvalid", resourceCulture); } }

        public static string PropertyNameNotEmpty { get { return ResourceManager.GetString("PropertyNameNotEmpty", resourceCulture); } }

        public static string PropertyNameNotSupported { get { return ResourceManager.GetString("PropertyNameNotSupported", resourceCulture); } }

        public static string RequiredContactAddress { get { return ResourceManager.GetString("RequiredContactAddress", resourceCulture); } }

        public static string RequiredCountryCode { get { return ResourceManager.GetString("RequiredCountryCode", resourceCulture); } }

        public static string RequiredEmailAddressType { get { return ResourceManager.GetString("RequiredEmailAddressType", resourceCulture); } }

        public static string RequiredExtDomain { get { return ResourceManager.GetString("RequiredExtDomain", resourceCulture); } }

        public static string RequiredFaxAddressType { get { return ResourceManager.GetString("RequiredFaxAddressType", resourceCulture); } }

        public static string RequiredField { get { return ResourceManager.GetString("RequiredField", resourceCulture); } }

        public static string RequiredFileAddressType { get { return ResourceManager.GetString("RequiredFileAddressType", resourceCulture); } }

        public static string RequiredFtpAddressType { get { return ResourceManager.GetString("RequiredFtpAddressType", resourceCulture); } }

        public static string RequiredGroupName { get { return ResourceManager.GetString("RequiredGroupName", resourceCulture); } }

        public static string RequiredHttpAddressType { get { return ResourceManager.GetString("RequiredHttpAddressType", resourceCulture); } }

        public static string RequiredId { get { return ResourceManager.GetString("RequiredId", resourceCulture); } }

        public static string RequiredLabel { get { return ResourceManager.GetString("RequiredLabel", resourceCulture); } }

        public static string RequiredMobileAddressType { get { return ResourceManager.GetString("RequiredMobileAddressType", resourceCulture); } }

        public static string RequiredName { get { return ResourceManager.GetString("RequiredName", resourceCulture); } }

        public static string RequiredOneValidDay { get { return ResourceManager.GetString("RequiredOneValidDay", resourceCulture); } }

        public static string RequiredPhoneAddressType { get { return ResourceManager.GetString("RequiredPhoneAddressType", resourceCulture); } }

        public static string RequiredRawFaxAddressType { get { return ResourceManager.GetString("RequiredRawFaxAddressType", resourceCulture); } }

        public static string RequiredValidDay { get { return ResourceManager.GetString("RequiredValidDay", resourceCulture); } }

        public static string UsernameOrEmailTaken { get { return ResourceManager.GetString("UsernameOrEmailTaken", resourceCulture); } }

        public static string UsernameTaken { get { return ResourceManager.GetString("UsernameTaken", resourceCulture); } }
    }
}
