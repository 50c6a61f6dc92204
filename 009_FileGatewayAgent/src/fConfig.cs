/*
 * Mutable settings bag shared between a gateway watcher and its processor. The watchers fill most
 * fields from the app's key/value settings, and the defaults below apply to anything left unset.
 */
namespace FileGatewayAgent
{
    public class fConfig
    {
        private string _exeBaseDirectory = string.Empty;

        public string BaseDirectory { get; set; } = string.Empty;

        public string ExeBaseDirectory
        {
            get { return _exeBaseDirectory; }
            set
            {
                _exeBaseDirectory = value;
            }
        }

        public bool InclSenderNotification { get; set; } = false;
        public bool InclSenderCoverPage { get; set; } = false;
        public bool IsRaw { get; set; } = false;
        /// <summary>
        /// With the default of 0, the file-ready deadline computed from RetryAttempt times
        /// RetryIntervalSec is the current time.
        /// </summary>
        public int RetryAttempt { get; set; } = 0;
        /// <summary>
        /// In seconds. The embedded-codes watcher uses it as the wait between readiness checks, and
        /// both watchers use it as a factor of the overall deadline.
        /// </summary>
        public int RetryIntervalSec { get; set; } = 30;
        public bool AllowAnonymousUser { get; set; } = false;
        public bool IsInputFileBinary { get; set; } = false;
        public bool IsPreserveCodesInOutput { get; set; } = false;

        /// <summary>
        /// An empty mask is replaced with "*.*" by the pollers before they scan.
        /// </summary>
        public string ProcessFileMask { get; set; } = string.Empty;
        public string InputFileType { get; set; } = string.Empty;
        public string UsernamePrefix { get; set; } = string.Empty;
        public string DefaultUsername { get; set; } = string.Empty;
        public string DateFormat { get; set; } = string.Empty;
        public string BinaryDataStartIndex { get; set; } = string.Empty;
        public string ProcessingDirectory { get; set; } = string.Empty;
        public string ImageDirectory { get; set; } = string.Empty;
        public string ProcessedDirectory { get; set; } = string.Empty;
        public string RelayDirectory { get; set; } = string.Empty;
        public string Replacements { get; set; } = string.Empty;
        /// <summary>
        /// Kept as text and converted to an int when the control-file watcher sets its internal
        /// buffer size.
        /// </summary>
        public string BufferSize { get; set; } = "8192";
        public string InboxDirectory { get; set; } = string.Empty;
        public string TemplateDirectory { get; set; } = string.Empty;
        public string HorizontalMargin { get; set; } = "0";
        public string VerticalMargin { get; set; } = "0";
        public string FontSize { get; set; } = "0";
        public string FontFamily { get; set; } = "Courier New";

        public string BinaryEndIndex { get; set; } = string.Empty;
        public string PageBreakIndex { get; set; } = string.Empty;
        public string TemporaryDirectory { get; set; } = string.Empty;
        public string CompleteDirectory { get; set; } = string.Empty;
        public string ExceptionDirectory { get; set; } = string.Empty;
        public string UnauthorisedDirectory { get; set; } = string.Empty;
        /// <summary>
        /// Minutes a file may go without a write before the control-file poller flips its read-only
        /// flag. With 30, a file written 31 minutes ago qualifies.
        /// </summary>
        public int BackUpProcessorIntervalMin { get; set; } = 30;
        public string IgnoreFileType { get; set; } = string.Empty;
    }
}
