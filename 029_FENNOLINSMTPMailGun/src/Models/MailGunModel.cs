/*
 * Message contents collected by the email builder and read when sending. List properties stay null
 * until the first matching builder call. IsHTML decides whether BodyContents goes out as html or
 * text.
 */
using System.Collections.Generic;

namespace FENNOLIN.SMTP.MailGun.Models
{
    public class MailGunModel
    {
        public string SenderName { get; set; }

        public string FromEmail { get; set; }

        public string ReplyToEmail { get; set; }

        public List<MailGunAddressModel> ToEmails { get; set; }
        public List<MailGunAddressModel> CcEmails { get; set; }
        public List<MailGunAddressModel> BccEmails { get; set; }

        public string EmailSubject { get; set; }

        public bool IsHTML { get; set; }

        public string BodyContents { get; set; }

        public List<MailGunFileAttachmentModel> Attachments { get; set; }

        public string Domain { get; set; }
    }
}
