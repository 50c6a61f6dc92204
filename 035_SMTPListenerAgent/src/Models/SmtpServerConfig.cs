namespace SMTPListenerAgent.Models
{
    /// <summary>
    /// SMTP Server Routine configuration.
    /// </summary>
    public class SmtpServerConfig
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets an array of port number.
        /// </summary>
        public int[] Port { get; set; }
        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        public string User { get; set; }
        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Gets or sets the allowed incoming domains.
        /// </summary>
        public string[] AllowIncomingDomains { get; set; }

        /// <summary>
        /// Gets or sets the allowed outgoing domains.
        /// </summary>
        public string[] AllowOutgoingDomains { get; set; }
        /// <summary>
        /// Gets or sets whether the EnableIncomingDomainFiltering.
        /// </summary>
        public bool EnableIncomingDomainFiltering { get; set; }

        /// <summary>
        /// Gets or sets whether the EnableOutgoingDomainFiltering.
        /// </summary>
        public bool EnableOutgoingDomainFiltering { get; set; }
        /// <summary>
        /// Gets or sets the CommandTimeout.
        /// </summary>
        public int CommandTimeout { get; set; }
        /// <summary>
        /// Gets or sets the path to the certificate file.
        /// </summary>
        public string CertificatePath { get; set; }
        /// <summary>
        /// Gets or sets the password for the certificate file.
        /// </summary>
        public string CertificatePassword { get; set; }
        /// <summary>
        /// Gets or sets the Windows certificate store subject name (CN) used for listener TLS.
        /// </summary>
        public string CertificateSubjectName { get; set; }

        /// <summary>
        /// Gets or sets an array of secure port numbers.
        /// </summary>
        public int[] SecurePort { get; set; }
    }
}
