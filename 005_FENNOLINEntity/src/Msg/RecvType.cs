/*
 * Recipient roles, serialized by member name. To is 0, so an unset field reads as To.
 */
using System.Runtime.Serialization;

namespace FENNOLIN.Entity.Msg
{
    [DataContract]
    public enum RecvType
    {
        [EnumMember()]
        To = 0,

        [EnumMember()]
        CC = 1,

        [EnumMember()]
        BCC = 2
    }
}
