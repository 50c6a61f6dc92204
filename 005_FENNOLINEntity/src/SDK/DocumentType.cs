/*
 * SDK document kinds, serialized as their number strings. The numbers 3, 5 and 6 are unused, so
 * OverlayTemplate is 7.
 */
using System.Runtime.Serialization;

namespace FENNOLIN.Entity.SDK
{
    [DataContract]
    public enum DocumentType
    {
        [EnumMember(Value = "1")]
        StandardDocument = 1,

        [EnumMember(Value = "2")]
        CoverPage = 2,

        [EnumMember(Value = "4")]
        Image = 4,

        [EnumMember(Value = "7")]
        OverlayTemplate = 7
    }
}
