/*
 * Sends one message through MailGun, following the same steps as the other provider handlers. The
 * API key, base URL and domain are read from model.OAuthJson into an auth builder, and the awaited
 * Build of that builder gives the email builder. Recipients, Cc, Bcc, sender, attachments, body
 * and subject are copied across, with null lists skipped. The message is then built and sent. An
 * unsuccessful response is rethrown as an exception holding the provider message.
 */
using System;
using System.Threading.Tasks;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using FENNOLIN.SMTP.MailGun;
using FENNOLIN.SMTP.OAuth.Base;
using Newtonsoft.Json;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.Handlers
{
    internal sealed class MailGunEmailHandler : ISmtpEmailHandler
    {
        public async Task<EmailResponse> HandleAsync(SmtpOAuthModel model)
        {
            var settingJson = JsonConvert.DeserializeObject<MailGunViewModel>(model.OAuthJson);

            var authBuilder = MailGunAuthBuilder.Create();
            authBuilder.WithApiKey(settingJson.ApiKey).WithUrl(settingJson.Url).WithDomain(settingJson.Domain);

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
                // MailGun takes the sender as two separate calls, the address here and the display
                // name on the next line.
                email.WithFrom(model.MailFrom.Address);
                email.WithSenderName(model.MailFrom.DisplayName);
            }

            if( model.AttachmentList != null)
            {
                foreach (var item in model.AttachmentList)
                {
                    // Attachment streams must be MemoryStream instances; any other stream type
                    // makes this cast throw.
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
