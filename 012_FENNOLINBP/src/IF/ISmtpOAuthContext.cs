/*
 * Declares one asynchronous mail send that takes an auth type string and a domain id beside
 * System.Net.Mail recipients, sender and attachments.
 */
using System.Net.Mail;
using System.Threading.Tasks;

namespace FENNOLIN.BP.IF
{
    /// <summary>
    /// OAuth (Modern Authentication) SMTP Implementation
    /// </summary>
    public interface ISmtpOAuthContext
    {
        /// <summary>
        /// Returns a non-generic Task, so awaiting it yields no value, and any exception is seen by
        /// the awaiting caller.
        /// </summary>
        Task SendOAuthMailAsync(
           string authType,
           long domainId,
           MailAddressCollection mailTo,
           MailAddressCollection mailCC,
           MailAddressCollection mailBcc,
           MailAddress mailFrom,
           string subject,
           string body,
           Attachment[] attachmentList,
           bool htmlBody);
    }
}
