/*
 * Sends a MailGun test message from settings posted with the request. TestMailGunViewModel extends
 * the settings view model with sender, recipient, subject and message text, and is itself the
 * MediatR request. The handler runs the API key through SmtpSecretHelper.DecryptFromForm using
 * ApiKeyValueEncrypted, the pair that the settings handler returns. It then builds the MailGun
 * client from key, URL and domain and sends a single HTML message. A failed send throws, so the
 * returned SmtpTestSendResponse always reports success.
 */
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using FENNOLIN.SMTP.MailGun;
using global::MediatR;
using FENNOLIN.SL.Context;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.MailGun
{
    public class TestMailGunViewModel : MailGunViewModel, IRequest<SmtpTestSendResponse>
    {
        public string SenderEmail { get; set; }
        public string RecipientEmail { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
    }
    public class TestMailGunRequestHandler : IRequestHandler<TestMailGunViewModel, SmtpTestSendResponse>
    {
        public async Task<SmtpTestSendResponse> Handle(TestMailGunViewModel request, CancellationToken cancellationToken)
        {
            // Must run before the builder reads ApiKey, since the form may still carry the display
            // form set by the settings handler.
            request.ApiKey = SmtpSecretHelper.DecryptFromForm(request.ApiKey, request.ApiKeyValueEncrypted);
            var authBuilder = MailGunAuthBuilder.Create();
            authBuilder.WithApiKey(request.ApiKey)
                .WithUrl(request.Url)
                .WithDomain(request.Domain);
            
            var mailGun = await authBuilder.Build();
            // The body is always sent as HTML. The recipient address doubles as its display name,
            // and the sender address serves as both From and sender name.
            mailGun.WithBody(request.Message, true).WithRecipient(request.RecipientEmail, request.RecipientEmail)
                .WithSenderName(request.SenderEmail).WithFrom(request.SenderEmail).WithSubject(request.Subject);
            var email = await mailGun.Build();
            var response = await email.SendMailAsync();

            if (!response.IsSuccess)
            {
                throw new System.Exception(response.Message);
            }

            return new SmtpTestSendResponse(response.Message, response.IsSuccess);
        }
    }
}
