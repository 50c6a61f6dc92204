/*
 * Holds the gateway's settings: working directories, retry counts, raw and attachment handling,
 * authentication, double-byte recipients, fax and end-user notification. It has only
 * auto-properties and no initial values, so strings start null, numbers 0 and flags false until a
 * caller assigns them.
 */
#pragma warning disable
namespace SMTPGateway
{
    public class fConfig
    {
        public string ExeBaseDirectory {get;set;}
        public string BaseDirectory { get; set; }
        public string TemporaryDirectory { get; set; }
        public string CompleteDirectory { get; set; }
        public string ExceptionDirectory { get; set; }
        public string UnauthorisedDirectory { get; set; }
        public bool BodyAsAttachment { get; set; }
        public bool IsRaw { get; set; }
        public int RetryAttempt { get; set; }
        public int RetryIntervalSec { get; set; }
        public string RemovePrefix { get; set; }
        public int BufferSize { get; set; }
        public bool InBodyAuthentication { get; set; }
        //ime sequence
        public string IMESEQ { get; set; }
        public bool DoubleByteRecipient { get; set; }
        public string FaxExtension { get; set; }
        public string FaxExtensionValue { get; set; }
        public string FaxServerURI { get; set; }
        //notify
        public bool NotifyEndUser { get; set; }
        public bool OnHold { get; set; }
        public bool UseDefaultCP { get; set; }
        /// <summary>
        /// A plain string; nothing here checks that it is a valid address.
        /// </summary>
        public string NotifyEndUserSenderAddr { get; set; }
    }
}
