/*
 * Second fluent stage: collects one message into a MailGunModel, and Build wraps it with the
 * config in a DefaultMailGunApp that sends it. Every With* call changes the same model and returns
 * this, so calls chain in any order. Single-valued fields keep the last value set, while
 * recipient, cc, bcc and attachment calls append. Build passes the model itself, not a copy, so
 * calls made after Build still change what that app sends.
 */
using FENNOLIN.SMTP.MailGun.Models;
using FENNOLIN.SMTP.OAuth.Base;
using System;
using System.Threading.Tasks;

namespace FENNOLIN.SMTP.MailGun
{
    public sealed class MailGunEmailBuilder : EmailBuilder<MailGunEmailBuilder>, IBuilder<IEmailApp<EmailResponse>>
    {
        private readonly MailGunModel _model;
        private readonly MailGunConfig _config;

        /// <summary>
        /// Reachable only through MailGunAuthBuilder.Build within this assembly. The model starts
        /// empty, with all lists null.
        /// </summary>
        internal MailGunEmailBuilder(MailGunConfig config)
        {
            this._config = config;
            this._model = new MailGunModel();
        }

        public Task<IEmailApp<EmailResponse>> Build()
        {
            return Task.FromResult((IEmailApp<EmailResponse>)new DefaultMailGunApp(_model, _config));
        }

        public MailGunEmailBuilder WithSenderName(string name)
        {
            _model.SenderName = name;
            return this;
        }

        /// <summary>
        /// Sets both name and address. WithSenderName and WithFrom set them one at a time, and
        /// whichever call runs last wins.
        /// </summary>
        public override MailGunEmailBuilder WithSender(string name, string address)
        {
            _model.SenderName = name;
            _model.FromEmail = address;
            return this;
        }

        public MailGunEmailBuilder WithFrom(string address)
        {
            _model.FromEmail = address;
            return this;
        }

        public override MailGunEmailBuilder WithAttachment(string name, string contentType, Byte[] content)
        {
            // The list is created on first use, so it stays null when no attachment is added.
            // Sending treats null as empty.
            if (_model.Attachments == null)
            {
                _model.Attachments = new System.Collections.Generic.List<MailGunFileAttachmentModel>();
            }

            _model.Attachments.Add(new MailGunFileAttachmentModel()
            {
                Attachment = content,
                FileName = name
            });
            return this;
        }

        public override MailGunEmailBuilder WithBcc(string name, string address)
        {
            if (_model.BccEmails == null)
            {
                _model.BccEmails = new System.Collections.Generic.List<MailGunAddressModel>();
            }

            // Duplicates are kept and order is preserved. That order is how the entries appear in
            // the joined bcc parameter.
            _model.BccEmails.Add(new MailGunAddressModel() { EmailAddress = address, Name = name });
            return this;
        }

        public override MailGunEmailBuilder WithBody(string content, bool html)
        {
            // A later call replaces both the content and the format flag.
            _model.BodyContents = content;
            _model.IsHTML = html;
            return this;
        }

        public override MailGunEmailBuilder WithCc(string name, string address)
        {
            if (_model.CcEmails == null)
            {
                _model.CcEmails = new System.Collections.Generic.List<MailGunAddressModel>();
            }

            _model.CcEmails.Add(new MailGunAddressModel() { EmailAddress = address, Name = name });
            return this;
        }

        public override MailGunEmailBuilder WithRecipient(string name, string address)
        {
            if (_model.ToEmails == null)
            {
                _model.ToEmails = new System.Collections.Generic.List<MailGunAddressModel>();
            }

            _model.ToEmails.Add(new MailGunAddressModel() { EmailAddress = address, Name = name });
            return this;
        }

        public override MailGunEmailBuilder WithReplyTo(string name, string address)
        {
            _model.ReplyToEmail = address;
            return this;
        }

        public override MailGunEmailBuilder WithSubject(string subject)
        {
            _model.EmailSubject = subject;
            return this;
        }
    }
}
