using FENNOLIN.SMTP.OAuth.Base;

namespace FENNOLIN.SMTP.Office365
{
    /// <summary>
    /// Settings for sending through one Microsoft 365 mailbox with app credentials.
    /// </summary>
    public class Office365Config : Config
    {
        /// <summary>
        /// Identifier of the service account email.
        /// </summary>
        public string ServiceEmail { get; set; }
    }
}
