namespace FENNOLIN.BL
{
    /// <summary>
    /// Names of the audited functions that the configuration services write into the action
    /// trail beside the result code.
    /// </summary>
    public static class Functionality
    {
        public const string FAX_NUMBER_CREATE = "FAX_NUMBER_CREATE";
        public const string FAX_NUMBER_UPDATE = "FAX_NUMBER_UPDATE";
        public const string FAX_NUMBER_DELETE = "FAX_NUMBER_DELETE";
        public const string FAX_NUMBER_ASSIGN = "FAX_NUMBER_ASSIGN";
        public const string FAX_NUMBER_UNASSIGN = "FAX_NUMBER_UNASSIGN";
        public const string PRINTER_CREATE = "PRINTER_CREATE";
        public const string PRINTER_UPDATE = "PRINTER_UPDATE";
        public const string PRINTER_DELETE = "PRINTER_DELETE";
    }
}
