namespace WelsaRix.Web.Localization.Global
{
    /// <summary>
    /// Stands in for the texts of the Global.ErrorMessage resource that this part shows (the
    /// resource is not in the localization part). Internal, so it never clashes with another
    /// part's copy.
    /// </summary>
    internal static class ErrorMessage
    {
        public static string FailCreateInstance { get { return "Failed to create the service instance."; } }
        public static string NotImplemented { get { return "The service does not implement the requested interface."; } }
        public static string ConfigUnsupported { get { return "Unsupported configuration type."; } }
        public static string DBUnavailable { get { return "Database unavailable."; } }
    }
}
