/*
 * Collects the parts of one SendGridMessage through chained With calls that each return the same
 * builder, then Build wraps that message and the config in a DefaultSendGridApp. The message is
 * created once in the constructor and passed by reference, so calls made on this builder after
 * Build still change what a built app sends.
 */
using FENNOLIN.SMTP.OAuth.Base;
using SendGrid.Helpers.Mail;
using System;
using System.Threading.Tasks;

namespace FENNOLIN.SMTP.SendGrid
{
    public sealed class SendGridEmailBuilder : EmailBuilder<SendGridEmailBuilder>, IBuilder<IEmailApp<EmailResponse>>
    {
        private readonly SendGridConfig _config;
        private readonly SendGridMessage _message;

        internal SendGridEmailBuilder(SendGridConfig config)
        {
            _config = config;
            _message = new SendGridMessage();
        }

        public Task<IEmailApp<EmailResponse>> Build()
        {
            return Task.FromResult(new DefaultSendGridApp(_message, _config) as IEmailApp<EmailResponse>);
        }

        public override SendGridEmailBuilder WithAttachment(string name, string contentType, byte[] content)
        {
            // Content goes out base64-encoded; for example the two bytes of "Hi" become "SGk=".
            _message.AddAttachment(new Attachment()
            {
                Content = Convert.ToBase64String(content),
                Filename = name,
                Type = contentType
            });

            return this;
        }

        public override SendGridEmailBuilder WithBcc(string name, string address)
        {
            // The library takes the address first and the display name second, the reverse of this
            // method's parameters; WithCc and WithRecipient swap them the same way.
            _message.AddBcc(address, name);

            return this;
        }

        public override SendGridEmailBuilder WithBody(string content, bool html)
        {
            // Each call sets just one body, so one call with html true and one with false give
            // both an HTML and a plain-text part, while a repeat of the same kind overwrites.
            if (html)
            {
                _message.HtmlContent = content;
            }
            else
            {
                _message.PlainTextContent = content;
            }

            return this;
        }

        public override SendGridEmailBuilder WithCc(string name, string address)
        {
            _message.AddCc(address, name);

            return this;
        }

        public override SendGridEmailBuilder WithRecipient(string name, string address)
        {
            _message.AddTo(address, name);

            return this;
        }

        public override SendGridEmailBuilder WithReplyTo(string name, string address)
        {
            _message.AddReplyTo(new EmailAddress(address, name));

            return this;
        }

        public override SendGridEmailBuilder WithSender(string name, string address)
        {
            // Only one sender is kept; a later call replaces the earlier one.
            _message.SetFrom(new EmailAddress(address, name));

            return this;
        }

        public override SendGridEmailBuilder WithSubject(string subject)
        {
            _message.Subject = subject;

            return this;
        }
    }
}
