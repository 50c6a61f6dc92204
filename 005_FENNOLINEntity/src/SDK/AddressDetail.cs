namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// An address of a user or contact as the SDK passes it.
    /// </summary>
    public class AddressDetail
    {
        public long AddressID { get; set; }
        public string Address { get; set; } = string.Empty;
        public AddressType AddrType { get; set; }
        public bool IsPrimary { get; set; }
        public bool NotifyOnReceive { get; set; }
        public bool NotifyOnSend { get; set; }
    }
}
