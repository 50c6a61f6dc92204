/*
 * Sends a SendGrid test message from settings posted with the request. TestSendGridViewModel
 * extends the SendGrid settings model with sender, recipient, subject and message text, and is the
 * MediatR request itself. The API key is first passed through DecryptFromForm using
 * ApiKeyValueEncrypted, and it is the only setting the SendGrid builder receives. The message goes
 * as HTML to one recipient. A failed send throws, so a returned SmtpTestSendResponse always
 * carries success.
 */
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.SL.Context;
using global::MediatR;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using FENNOLIN.SMTP.SendGrid;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.SendGrid
{
    public class TestSendGridViewModel: SendGridViewModel, IRequest<SmtpTestSendResponse>
    {
        public string SenderEmail { get; set; }
        public string RecipientEmail { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
    }

    public class TestSendMailSendGridHandler : IRequestHandler<TestSendGridViewModel, SmtpTestSendResponse>
    {
        public async Task<SmtpTestSendResponse> Handle(TestSendGridViewModel request, CancellationToken cancellationToken)
        {
            request.ApiKey = SmtpSecretHelper.DecryptFromForm(request.ApiKey, request.ApiKeyValueEncrypted);
            SendGridAuthBuilder authBuilder = SendGridAuthBuilder.Create();
                       
            authBuilder.WithApiKey(request.ApiKey);
            var emailSendGrid = await authBuilder.Build();
            // The recipient address also serves as its display name, and the sender address is
            // passed as both sender name and address.
            emailSendGrid.WithBody(request.Message, true)
                .WithRecipient(request.RecipientEmail, request.RecipientEmail)
                .WithSubject(request.Subject)
                .WithSender(request.SenderEmail, request.SenderEmail);

            var email = await emailSendGrid.Build();
            var response = await email.SendMailAsync();

            if (!response.IsSuccess)
            {
                throw new System.Exception(response.Message);
            }

            return new SmtpTestSendResponse(response.Message, response.IsSuccess);
        }
    }
}
