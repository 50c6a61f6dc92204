using System.Runtime.Serialization;

namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// Each member is sent as its number in text form, so the strings must track the numbers.
    /// </summary>
    [DataContract]
    public enum DocTypes
    {
        [EnumMember(Value =  "1")]
        StandardDoc = 1,
        [EnumMember(Value = "2")]
        CoverPage = 2,

        [EnumMember(Value = "3")]
        Attachment = 3
    }
}
