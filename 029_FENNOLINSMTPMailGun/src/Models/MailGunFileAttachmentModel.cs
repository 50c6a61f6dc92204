/*
 * File name and raw bytes. JsonIgnore keeps the bytes out of Json.NET serialization.
 */
using Newtonsoft.Json;

namespace FENNOLIN.SMTP.MailGun.Models
{
    public class MailGunFileAttachmentModel
    {
        public string FileName { get; set; }
        [JsonIgnore]
        public byte[] Attachment { get; set; }
    }
}
