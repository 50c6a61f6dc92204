/*
 * Carries one outgoing message to the provider handlers: System.Net.Mail addresses and
 * attachments, subject and body with an HTML flag, and the provider's settings JSON, which each
 * handler deserializes.
 */
using System.Net.Mail;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.Handlers
{
    public class SmtpOAuthModel
    {
        public MailAddressCollection MailTo { get; set; }        
        public MailAddressCollection MailCC { get; set; }

        public MailAddressCollection MailBcc { get; set; }
        public MailAddress MailFrom { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public Attachment[] AttachmentList { get; set; }
        public bool HtmlBody { get; set; }
        
        public string OAuthJson { get; set; }                       
    }    
}
