/*
 * Sends one message through Office 365 using OAuth client credentials. The tenant, client id,
 * secret and scopes come from model.OAuthJson, and MailFrom's address is passed in as the service
 * email. The rest matches the other handlers: optional recipient lists and attachments are copied
 * onto the email builder, then the message is built and sent. A failed send throws with the
 * provider message. MailFrom's display name and address are also applied as the reply-to.
 */
using System;
using System.Threading.Tasks;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using FENNOLIN.SMTP.Office365;
using FENNOLIN.SMTP.OAuth.Base;
using Newtonsoft.Json;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.Handlers
{
    internal sealed class Office365EmailHandler : ISmtpEmailHandler
    {
        public async Task<EmailResponse> HandleAsync(SmtpOAuthModel model)
        {
            var settingJson = JsonConvert.DeserializeObject<Office365ViewModel>(model.OAuthJson);
            
            var authBuilder = Office365OAuthBuilder.Create();
            authBuilder.WithTenantId(settingJson.TenantId)
                .WithClientId(settingJson.ClientId)
                .WithClientSecret(settingJson.ClientSecret)
                .WithServiceEmail(model.MailFrom.Address)
                .WithScopes(settingJson.Scopes);

            var email = await authBuilder.Build();

            if (model.MailTo != null)
            {
                foreach (var item in model.MailTo)
                {
                    email.WithRecipient(item.DisplayName, item.Address);
                }
            }

            if (model.MailCC != null)
            {
                foreach (var item in model.MailCC)
                {
                    email.WithCc(item.DisplayName, item.Address);
                }
            }

            if (model.MailBcc != null)
            {
                foreach (var item in model.MailBcc)
                {
                    email.WithBcc(item.DisplayName, item.Address);
                }
            }

            if (model.MailFrom != null)
            {
                // Here MailFrom is applied only as reply-to; its address already went to the auth
                // builder as the service email.
                email.WithReplyTo(model.MailFrom.DisplayName, model.MailFrom.Address);
            }

            if (model.AttachmentList != null)
            {
                foreach (var item in model.AttachmentList)
                {
                    // Each attachment needs a MemoryStream as its ContentStream for this cast to
                    // succeed.
                    email.WithAttachment(item.Name, item.ContentType.MediaType, ((System.IO.MemoryStream)item.ContentStream).ToArray());
                }
            }

            email.WithBody(model.Body, model.HtmlBody).WithSubject(model.Subject);

            var task = await email.Build();

            var response = await task.SendMailAsync();

            if (!response.IsSuccess)
            {
                throw new Exception(response.Message);
            }
            return response;
        }
    }
}
