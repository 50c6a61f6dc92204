/*
 * Holds string key constants for six output channels: email, fax, HTTP, FTP, file and print. Each
 * value is the constant's name with its first letter lower-cased, so FaxSubject is "faxSubject",
 * and the channel prefix keeps every value distinct across the groups. The class is internal, so
 * only code in this assembly can reference it. Because the members are const, their values are
 * copied into each referencing call site at build time, and changing a value changes the key every
 * caller uses after a rebuild.
 */
namespace FENNOLIN.BP.Helper
{
    internal static class RawComponentRef
    {
        #region Email processor
        /// <summary>
        /// Core message keys for email; unlike the other groups, email also has a separate body
        /// format key further down.
        /// </summary>
        public const string EmailFrom = "emailFrom";
        public const string EmailSubject = "emailSubject";
        public const string EmailBody = "emailBody";
        public const string EmailImageFileName = "emailImageFileName";

        /// <summary>
        /// Border texts are numbered 1 to 4, and each BorderTextN key has a BorderTextLocN key
        /// below with the same N; every group repeats this pattern.
        /// </summary>
        public const string EmailBorderText1 = "emailBorderText1";
        public const string EmailBorderText2 = "emailBorderText2";
        public const string EmailBorderText3 = "emailBorderText3";
        public const string EmailBorderText4 = "emailBorderText4";

        /// <summary>
        /// Location keys share their number with the border text keys, e.g. EmailBorderTextLoc3 and
        /// EmailBorderText3 both end in 3.
        /// </summary>
        public const string EmailBorderTextLoc1 = "emailBorderTextLoc1";
        public const string EmailBorderTextLoc2 = "emailBorderTextLoc2";
        public const string EmailBorderTextLoc3 = "emailBorderTextLoc3";
        public const string EmailBorderTextLoc4 = "emailBorderTextLoc4";

        public const string EmailBodyFormat = "emailBodyFormat";
        #endregion

        #region Fax processor
        /// <summary>
        /// Fax has the largest set of non-border keys in the class, twelve, covering header,
        /// footer, dial prefix and suffix, cover page, priority, recipient, raw flag and user
        /// profile among them.
        /// </summary>
        public const string FaxHeader = "faxHeader";
        public const string FaxFooter = "faxFooter";
        public const string FaxDialPrefix = "faxDialPrefix";
        public const string FaxDialSuffix = "faxDialSuffix";
        public const string FaxSubject = "faxSubject";
        public const string FaxNote = "faxNote";
        public const string FaxCoverPage = "faxCoverPage";
        public const string FaxImageFileName = "faxImageFileName";
        public const string FaxPriority = "faxPriority";
        public const string FaxRecipient = "faxRecipient";
        public const string FaxIsRaw = "faxIsRaw";
        public const string FaxUserProfile = "faxUserProfile";

        public const string FaxBorderText1 = "faxBorderText1";
        public const string FaxBorderText2 = "faxBorderText2";
        public const string FaxBorderText3 = "faxBorderText3";
        public const string FaxBorderText4 = "faxBorderText4";

        public const string FaxBorderTextLoc1 = "faxBorderTextLoc1";
        public const string FaxBorderTextLoc2 = "faxBorderTextLoc2";
        public const string FaxBorderTextLoc3 = "faxBorderTextLoc3";
        public const string FaxBorderTextLoc4 = "faxBorderTextLoc4";
        #endregion

        #region Http Processor
        /// <summary>
        /// HTTP keys include both a query string and a separate image query string, plus a method
        /// key; this group has no file name keys.
        /// </summary>
        public const string HttpQueryString = "httpQueryString";
        public const string HttpReportBody = "httpReportBody";
        public const string HttpImageQueryString = "httpImageQueryString";
        public const string HttpMethod = "httpMethod";

        public const string HttpBorderText1 = "httpBorderText1";
        public const string HttpBorderText2 = "httpBorderText2";
        public const string HttpBorderText3 = "httpBorderText3";
        public const string HttpBorderText4 = "httpBorderText4";

        public const string HttpBorderTextLoc1 = "httpBorderTextLoc1";
        public const string HttpBorderTextLoc2 = "httpBorderTextLoc2";
        public const string HttpBorderTextLoc3 = "httpBorderTextLoc3";
        public const string HttpBorderTextLoc4 = "httpBorderTextLoc4";
        #endregion

        #region Ftp Processor
        /// <summary>
        /// The FTP and file groups carry the same four non-border keys (trigger, document and
        /// report file names plus report body) and differ only in prefix and in declaration order.
        /// </summary>
        public const string FtpTriggerFileName = "ftpTriggerFileName";
        public const string FtpDocumentFileName = "ftpDocumentFileName";
        public const string FtpReportFileName = "ftpReportFileName";
        public const string FtpReportBody = "ftpReportBody";

        public const string FtpBorderText1 = "ftpBorderText1";
        public const string FtpBorderText2 = "ftpBorderText2";
        public const string FtpBorderText3 = "ftpBorderText3";
        public const string FtpBorderText4 = "ftpBorderText4";

        public const string FtpBorderTextLoc1 = "ftpBorderTextLoc1";
        public const string FtpBorderTextLoc2 = "ftpBorderTextLoc2";
        public const string FtpBorderTextLoc3 = "ftpBorderTextLoc3";
        public const string FtpBorderTextLoc4 = "ftpBorderTextLoc4";
        #endregion

        #region File Processor
        /// <summary>
        /// Same key set as the FTP group with a file prefix; the trigger key is declared last here
        /// rather than first.
        /// </summary>
        public const string FileDocumentFileName = "fileDocumentFileName";
        public const string FileReportFileName = "fileReportFileName";
        public const string FileReportBody = "fileReportBody";
        public const string FileTriggerFileName = "fileTriggerFileName";

        public const string FileBorderText1 = "fileBorderText1";
        public const string FileBorderText2 = "fileBorderText2";
        public const string FileBorderText3 = "fileBorderText3";
        public const string FileBorderText4 = "fileBorderText4";

        public const string FileBorderTextLoc1 = "fileBorderTextLoc1";
        public const string FileBorderTextLoc2 = "fileBorderTextLoc2";
        public const string FileBorderTextLoc3 = "fileBorderTextLoc3";
        public const string FileBorderTextLoc4 = "fileBorderTextLoc4";
        #endregion

        #region Print Processor
        /// <summary>
        /// Print declares its border text and location keys as one block, followed by just two
        /// other keys: a banner page body and a print-with key.
        /// </summary>
        public const string PrintBorderText1 = "printBorderText1";
        public const string PrintBorderText2 = "printBorderText2";
        public const string PrintBorderText3 = "printBorderText3";
        public const string PrintBorderText4 = "printBorderText4";
        public const string PrintBorderTextLoc1 = "printBorderTextLoc1";
        public const string PrintBorderTextLoc2 = "printBorderTextLoc2";
        public const string PrintBorderTextLoc3 = "printBorderTextLoc3";
        public const string PrintBorderTextLoc4 = "printBorderTextLoc4";

        public const string PrintBannerPageBody = "printBannerPageBody";
        public const string PrintWith = "printWith";
        #endregion

    }
}
