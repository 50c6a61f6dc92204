using Azure.Identity;
using FENNOLIN.SMTP.OAuth.Base;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Graph.Users.Item.SendMail;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Threading.Tasks;

namespace FENNOLIN.SMTP.Office365
{
    /// <summary>
    /// The fluent builder to create the email to send in MS Graph.
    /// </summary>
    public sealed class Office365EmailBuilder : EmailBuilder<Office365EmailBuilder>, IBuilder<IEmailApp<EmailResponse>>
    {
        /// <summary>
        /// The request body is filled in place by every With call and handed as is to the app at
        /// Build.
        /// </summary>
        private readonly SendMailPostRequestBody _mail;
        private readonly Office365Config _config;

        internal Office365EmailBuilder(Office365Config config)
        {
            // SaveToSentItems is false, so sent messages are not kept in the mailbox's Sent Items
            // folder.
            _mail = new SendMailPostRequestBody { Message = new Message(), SaveToSentItems = false };
            _config = config;
        }

        /// <summary>
        /// Sets up an attachment for the email.
        /// </summary>
        /// <param name="name">The name of the attachment.</param>
        /// <param name="contentType">The type of attachment content.</param>
        /// <param name="content">The attachment content.</param>
        /// <returns>A fluent builder instance.</returns>
        public override Office365EmailBuilder WithAttachment(string name, string contentType, byte[] content)
        {
            // Collections start null and are created on first use, so a message without
            // attachments sends none.
            if (_mail.Message.Attachments == null)
            {
                _mail.Message.Attachments = new List<Attachment>();
            }

            // The name doubles as the Id, so two attachments with the same name share an Id. File
            // content travels as base64 in contentBytes; a null content array throws here rather
            // than at send time.
            _mail.Message.Attachments.Add(new Attachment
            {
                OdataType = "#microsoft.graph.fileAttachment",
                Name = name,
                Id = name,
                ContentType = contentType,
                AdditionalData = new Dictionary<string, object>() { { "contentBytes", Convert.ToBase64String(content) } }
            });

            return this;
        }

        /// <summary>
        /// The email address to send a blind carbon copy.
        /// </summary>
        /// <param name="name">The name of the email address to send a blind carbon copy.</param>
        /// <param name="address">The email address to send a blind carbon copy.</param>
        /// <returns>A fluent builder instance.</returns>
        public override Office365EmailBuilder WithBcc(string name, string address)
        {
            // Recipients accumulate in call order and duplicates are kept.
            if (_mail.Message.BccRecipients == null)
            {
                _mail.Message.BccRecipients = new List<Recipient>();
            }

            _mail.Message.BccRecipients.Add(new Recipient
            {
                EmailAddress = new EmailAddress
                {
                    Name = name,
                    Address = address
                }
            });

            return this;
        }

        /// <summary>
        /// Sets up the email body (HTML or text).
        /// </summary>
        /// <param name="content">The email body content.</param>
        /// <param name="html">The email body type.</param>
        /// <returns>A fluent builder instance.</returns>
        public override Office365EmailBuilder WithBody(string content, bool html)
        {
            // Replaces any earlier body; only the last call counts.
            _mail.Message.Body = new ItemBody
            {
                Content = content,
                ContentType = html ? BodyType.Html : BodyType.Text
            };

            return this;
        }

        /// <summary>
        /// The email address to send a carbon copy.
        /// </summary>
        /// <param name="name">The name of the email address to send a carbon copy.</param>
        /// <param name="address">The email address to send a carbon copy.</param>
        /// <returns>A fluent builder instance.</returns>
        public override Office365EmailBuilder WithCc(string name, string address)
        {
            if (_mail.Message.CcRecipients == null)
            {
                _mail.Message.CcRecipients = new List<Recipient>();
            }

            _mail.Message.CcRecipients.Add(new Recipient
            {
                EmailAddress = new EmailAddress
                {
                    Name = name,
                    Address = address
                }
            });

            return this;
        }

        /// <summary>
        /// The recipient email address.
        /// </summary>
        /// <param name="name">The recipient name.</param>
        /// <param name="address">The recipient email address.</param>
        /// <returns>A fluent builder instance.</returns>
        public override Office365EmailBuilder WithRecipient(string name, string address)
        {
            if (_mail.Message.ToRecipients == null)
            {
                _mail.Message.ToRecipients = new List<Recipient>();
            }

            _mail.Message.ToRecipients.Add(new Recipient
            {
                EmailAddress = new EmailAddress
                {
                    Name = name,
                    Address = address
                }
            });

            return this;
        }

        /// <summary>
        /// The email address replies will go to.
        /// </summary>
        /// <param name="name">The name of the email address replies will go to.</param>
        /// <param name="address">The email address replies will go to.</param>
        public override Office365EmailBuilder WithReplyTo(string name, string address)
        {
            // Several reply-to addresses may be added; each call appends one.
            if (_mail.Message.ReplyTo == null)
            {
                _mail.Message.ReplyTo = new List<Recipient>();
            }

            _mail.Message.ReplyTo.Add(new Recipient
            {
                EmailAddress = new EmailAddress
                {
                    Name = name,
                    Address = address
                }
            });

            return this;
        }

        /// <summary>
        /// The email address that actually sent the mail.
        /// </summary>
        /// <param name="name">The name of the email address that actually sent the mail.</param>
        /// <param name="address">The email address that actually sent the mail.</param>
        /// <returns>A fluent builder instance.</returns>
        public override Office365EmailBuilder WithSender(string name, string address)
        {
            // Replaces any earlier sender. The message is posted through the ServiceEmail mailbox,
            // so this only sets the Sender field of that message.
            _mail.Message.Sender = new Recipient
            {
                EmailAddress = new EmailAddress
                {
                    Name = name,
                    Address = address
                }
            };

            return this;
        }

        /// <summary>
        /// The subject of email.
        /// </summary>
        /// <param name="subject">The subject of email.</param>
        /// <returns>A fluent builder instance.</returns>
        public override Office365EmailBuilder WithSubject(string subject)
        {
            _mail.Message.Subject = subject;
            return this;
        }

        /// <summary>
        /// Build the fluent object.
        /// </summary>
        /// <returns>The fluent object to consume to send the mail.</returns>
        public Task<IEmailApp<EmailResponse>> Build() => Task.FromResult<IEmailApp<EmailResponse>>(new DefaultOffice365App(_config, _mail));
    }

    /// <summary>
    /// The default implementation to create an email to send in MS Graph.
    /// </summary>
    internal sealed class DefaultOffice365App : IEmailApp<EmailResponse>
    {
        private readonly Office365Config _config;
        private readonly SendMailPostRequestBody _mail;

        /// <summary>
        /// Keeps references rather than copies, so changes to the config or body after Build show
        /// up in the next send.
        /// </summary>
        internal DefaultOffice365App(Office365Config config, SendMailPostRequestBody mail)
        {
            _config = config;
            _mail = mail;
        }

        /// <summary>
        /// Sends the email.
        /// </summary>
        /// <returns>The response object.</returns>
        public async Task<EmailResponse> SendMailAsync()
        {
            // IsSuccess stays false and Message stays unset until one branch below sets them.
            EmailResponse response = new EmailResponse();

            try
            {
                // A new credential and client are made on every send, so each call asks for its
                // own token.
                ClientSecretCredential clientSecretCredential = new ClientSecretCredential(_config.TenantId, _config.ClientId, _config.ClientSecret);
                // The Graph address comes from appSettings Office365GraphUrl; without it the library's own.
                // The managed HTTP handler is given, as the Windows one the library picks on .NET
                // Framework does not load under Mono.
                GraphServiceClient graphClient = new GraphServiceClient(GraphClientFactory.Create(finalHandler: new HttpClientHandler()),
                    clientSecretCredential, _config.Scopes, ConfigurationManager.AppSettings["Office365GraphUrl"]);

                // Sends as the user keyed by ServiceEmail; a null or unknown mailbox ends in the
                // catch block.
                await graphClient
                    .Users[_config.ServiceEmail]
                    .SendMail
                    .PostAsync(_mail);

                response.IsSuccess = true;
            }
            catch (Exception e)
            {
                // Any failure, including credential or token errors, becomes a response instead of
                // an exception. For a Graph error the service's own message is reported rather
                // than the exception text.
                response.Message = e is ODataError odataError ? odataError.Error.Message : e.Message;
            }

            return response;
        }
    }
}
