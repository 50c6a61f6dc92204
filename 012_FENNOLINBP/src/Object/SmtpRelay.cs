namespace FENNOLIN.BP
{
    /// <summary>
    /// The SMTP relay settings of a domain or user (the EMAIL.SEND.* settings).
    /// </summary>
    public class SmtpRelay
    {
        public string Server { get; set; } = string.Empty;
        public int Port { get; set; } = 25;
        public int IsSSLOn { get; set; }
        public int TimeOut { get; set; } = 100;
        public string UserName { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public bool UseDefaultCredential { get; set; }
        public string PickupLocation { get; set; } = string.Empty;
    }
}
