/*
 * Declares the chainable contract for composing an email. Each With method returns T, the concrete
 * subclass itself, so calls can be chained without casts.
 */
namespace FENNOLIN.SMTP.OAuth.Base
{
	public abstract class EmailBuilder<T> : IEmailBuilder where T : EmailBuilder<T>
	{
        public abstract T WithSender(string name, string address);
        public abstract T WithBody(string content, bool html);
        public abstract T WithSubject(string subject);
        public abstract T WithRecipient(string name, string address);
        public abstract T WithCc(string name, string address);
        public abstract T WithBcc(string name, string address);
        public abstract T WithReplyTo(string name, string address);
        /// <summary>
        /// The attachment arrives as raw bytes, together with its name and content type.
        /// </summary>
        public abstract T WithAttachment(string name, string contentType, byte[] content);
    }
}
