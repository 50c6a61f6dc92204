/*
 * Collects the parts of one message for Amazon SES. Addresses, subject and sender go straight onto
 * a MimeKit MimeMessage, while body text and attachments gather in a BodyBuilder. Each With method
 * changes this builder and returns it, so calls can be chained. Build turns the BodyBuilder into
 * the message body and hands the message and AWS settings to a DefaultAmazonSesApp, so body and
 * attachment calls must come before Build.
 */
using System.Threading.Tasks;
using FENNOLIN.SMTP.OAuth.Base;
using MimeKit;

namespace FENNOLIN.SMTP.AmazonSes
{
    public sealed class AmazonSesEmailBuilder : EmailBuilder<AmazonSesEmailBuilder>,
        IBuilder<IEmailApp<EmailResponse>>
    {
        private readonly AsesConfig _config;
        private readonly BodyBuilder _body;
        private readonly MimeMessage _mailRequest;

        internal AmazonSesEmailBuilder(AsesConfig config)
        {
            _config = config;

            _mailRequest = new MimeMessage();
            _body = new BodyBuilder();
        }

        /// <summary>
        /// Method completes building of the email request object. 
        /// </summary>
        /// <returns>Task IEmailApp<EmailResponse/></returns>
        public Task<IEmailApp<EmailResponse>> Build()
        {
            // Each Build call rebuilds the body from the current BodyBuilder state, and any app it
            // returns shares the same MimeMessage.
            _mailRequest.Body = _body.ToMessageBody();
            IEmailApp<EmailResponse> app = new DefaultAmazonSesApp(_config, _mailRequest);
            return Task.FromResult(app);
        }

        public override AmazonSesEmailBuilder WithAttachment(string name, string contentType, byte[] content)
        {
            // Only the name and bytes reach the BodyBuilder; contentType is not passed on.
            _body.Attachments.Add(name, content);
            return this;
        }

        public override AmazonSesEmailBuilder WithBcc(string name, string address)
        {
            _mailRequest.Bcc.Add(new MailboxAddress(name, address));
            return this;
        }

        public override AmazonSesEmailBuilder WithBody(string content, bool html)
        {
            // Setting one kind keeps the other, so an HTML call followed by a text call gives both
            // bodies.
            if (html)
            {
                _body.HtmlBody = content;
            }
            else
            {
                _body.TextBody = content;
            }

            return this;
        }

        public override AmazonSesEmailBuilder WithCc(string name, string address)
        {
            _mailRequest.Cc.Add(new MailboxAddress(name, address));
            return this;
        }

        public override AmazonSesEmailBuilder WithRecipient(string name, string address)
        {
            _mailRequest.To.Add(new MailboxAddress(name, address));
            return this;
        }

        public override AmazonSesEmailBuilder WithReplyTo(string name, string address)
        {
            _mailRequest.ReplyTo.Add(new MailboxAddress(name, address));
            return this;
        }

        public override AmazonSesEmailBuilder WithSubject(string subject)
        {
            _mailRequest.Subject = subject;
            return this;
        }

        public override AmazonSesEmailBuilder WithSender(string name, string address)
        {
            // The same mailbox is set as Sender and also added to From, so repeated calls replace
            // Sender but add another From entry.
            _mailRequest.Sender = new MailboxAddress(name, address);
            _mailRequest.From.Add(new MailboxAddress(name, address));
            return this;
        }
    }
}
