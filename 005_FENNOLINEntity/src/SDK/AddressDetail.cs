using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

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
        /// <summary>
        /// AddrType by name, as the API answers it: the member with the type's EnumMember value
        /// (ToString could give any of the service layer's other names for it).
        /// </summary>
        public string AddressType
        {
            get
            {
                return typeof(AddressType).GetFields(BindingFlags.Public | BindingFlags.Static)
                    .FirstOrDefault(f => f.IsDefined(typeof(EnumMemberAttribute), false) && f.GetValue(null).Equals(AddrType))?.Name ?? AddrType.ToString();
            }
        }
        public bool IsPrimary { get; set; }
        public bool NotifyOnReceive { get; set; }
        public bool NotifyOnSend { get; set; }
    }
}
