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
        Attachment = 3,

        // 4 is the image type of the stored documents (signatures); the others are kinds of file
        // a message path is worked out for and are not stored as document types.
        [EnumMember(Value = "4")]
        Image = 4,
        [EnumMember(Value = "5")]
        MessageDoc = 5,
        [EnumMember(Value = "6")]
        ExtDoc = 6,
        [EnumMember(Value = "7")]
        OUTBOUND_FAX = 7,
        [EnumMember(Value = "8")]
        OUTBOUND_MSG = 8,
        [EnumMember(Value = "9")]
        OUTBOUND_NOTI = 9,
        // An attachment the web composer (027) took from an e-mail template; not stored as such.
        TemplateEmailAttachment = 10
    }
}
