namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// A recipient of a message sent through the SDK.
    /// </summary>
    public class MsgRecipient
    {
        public string Name { get; set; } = string.Empty;
        public string CompName { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public bool IsRawFax { get; set; }
        public string NotifyAddr { get; set; } = string.Empty;
        /// <summary>The address type of Address (e.g. 11, an internal user's ID).</summary>
        public int AddressType { get; set; }
        public bool IsRRFOn { get; set; }
        public bool IsRRSOn { get; set; }
    }
}
