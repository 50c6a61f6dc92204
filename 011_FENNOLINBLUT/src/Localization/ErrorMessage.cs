namespace WelsaRix.Web.Localization.Global
{
    /// <summary>
    /// Error texts of the Global.ErrorMessage resource that the address parsers and value checks
    /// show (the resource itself is not in the localization part). Belongs beside the other
    /// Global resources of WelsaRix.Web.Localization.
    /// </summary>
    public static class ErrorMessage
    {
        public static string InvalidEmailAddress { get { return "Invalid e-mail address."; } }
        public static string PrinterIDNoProvided { get { return "Printer ID is not provided."; } }
        public static string RequiredCountryCode { get { return "Country code and number are required."; } }
        public static string AddressIsNullorEmpty { get { return "Address is null or empty."; } }
        public static string InvalidInputFormat { get { return "Invalid input format."; } }
        public static string InvalidUrl { get { return "Invalid URL."; } }
        public static string InvalidInteger { get { return "Invalid integer value."; } }
        public static string InvalidIntegrerLong { get { return "Invalid long integer value."; } }
        public static string InvalidBool { get { return "Invalid boolean value."; } }
        public static string InvalidDateTime { get { return "Invalid date/time value."; } }
    }
}
