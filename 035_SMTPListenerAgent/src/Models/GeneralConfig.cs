namespace SMTPListenerAgent.Models
{
    /// <summary>
    /// General names of routines.
    /// </summary>
    public class GeneralConfig
    {
        /// <summary>
        /// Gets set the exe base directory
        /// </summary>
        public string ExeBaseDirectory { get; set; }
        /// <summary>
        /// Gets set the base directory
        /// </summary>
        public string BaseDirectory { get; set; }
        /// <summary>
        /// Gets set the inbox directory
        /// </summary>
        public string InboxDirectory { get; set; }

        /// <summary>
        /// Gets set the spam directory
        /// </summary>
        public string SpamDirectory { get; set; }
        /// <summary>
        /// Gets set the complete directory
        /// </summary>
        public string CompleteDirectory { get; set; }
        /// <summary>
        /// Gets set the exception directory
        /// </summary>
        public string ExceptionDirectory { get; set; }
        /// <summary>
        /// Gets set the unauthorised directory
        /// </summary>
        public string UnauthorisedDirectory { get; set; }
          /// <summary>
        /// Gets or sets the SMTP gateway directory.
        /// </summary>
        public string SMTPGatewayDirectory { get; set; }
        /// <summary>
        /// Validation switches and buffer size for received messages; the values are read as
        /// configured, with no range checks here.
        /// </summary>
        public int BufferSize { get; set; }
        public bool IsValidationEnabled { get; set; }
        /// <summary>
        /// SPF and DKIM checks are toggled separately from the general validation flag.
        /// </summary>
        public bool EnableSpfValidation { get; set; }
        public bool EnableDkimValidation { get; set; }
        /// <summary>
        /// Path to a public key file; empty or null is passed through unchanged.
        /// </summary>
        public string PublicKeyFilePath { get; set; }
    }
}
