/*
 * Sends one message through the Amazon SES client library. The access key, secret and region come
 * from the JSON in model.OAuthJson, and an awaited auth builder turns them into an email builder.
 * The handler copies To, Cc and Bcc lists, sender, attachments, body and subject onto that
 * builder, skipping any list or sender that is null. It then builds and sends the message. A
 * failed send becomes an exception carrying the provider's message, so a returned EmailResponse
 * always has IsSuccess true.
 */
using System;
using System.Threading.Tasks;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using FENNOLIN.SMTP.AmazonSes;
using FENNOLIN.SMTP.OAuth.Base;
using Newtonsoft.Json;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.Handlers
{
    internal class AmazonEmailHandler : ISmtpEmailHandler
    {
        public async Task<EmailResponse> HandleAsync(SmtpOAuthModel model)
        {
            // The result is used without a null check, so OAuthJson must hold an object with the
            // Amazon fields.
            var settingJson = JsonConvert.DeserializeObject<AmazonViewModel>(model.OAuthJson);

            var authBuilder = AmazonSesAuthBuilder.Create();
            authBuilder.WithAccessKey(settingJson.AccessKey)
                   .WithSecret(settingJson.Secret)
                   .WithRegion(settingJson.RegionEndpoint);

            var email = await authBuilder.Build();

            if (model.MailTo != null)
            {
                foreach (var item in model.MailTo)
                {
                    email.WithRecipient(item.DisplayName, item.Address);
                }
            }

            if (model.MailCC != null) {                 
                foreach ( var item in model.MailCC)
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
                email.WithSender(model.MailFrom.DisplayName, model.MailFrom.Address);
            }

            if (model.AttachmentList != null)
            {
                foreach (var item in model.AttachmentList)
                {
                    // Each attachment's ContentStream must be a MemoryStream or the cast throws.
                    // ToArray copies the whole buffer whatever the stream position.
                    email.WithAttachment(item.Name, item.ContentType.MediaType, ((System.IO.MemoryStream)item.ContentStream).ToArray());
                }
            }            

            email.WithBody(model.Body, model.HtmlBody).WithSubject(model.Subject);

            // Sending takes two awaits: Build yields the sendable message, then SendMailAsync
            // delivers it.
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
