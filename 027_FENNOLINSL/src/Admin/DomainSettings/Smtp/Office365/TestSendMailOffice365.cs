/*
 * Sends an Office 365 test message from settings posted with the request. TestOffice365ViewModel
 * extends the settings model with recipient, subject and message text, and is the MediatR request
 * itself. The handler first passes the client secret through DecryptFromForm using
 * ClientSecretValueEncrypted. It then builds the OAuth client from tenant, client id, secret,
 * ServiceAccountEmail and scopes, and sends one HTML message. No sender is set; the service
 * account email is the only mailbox given. Failure throws, so a returned response always reports
 * success.
 */
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using global::MediatR;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.SMTP.Office365;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.Office365
{
    public class TestOffice365ViewModel : Office365ViewModel, IRequest<SmtpTestSendResponse>
    {
        public string RecipientEmail { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
    }

    public class TestSendMailOffice365Handler : IRequestHandler<TestOffice365ViewModel, SmtpTestSendResponse>
    {
        public async Task<SmtpTestSendResponse> Handle(TestOffice365ViewModel viewModel, CancellationToken cancellationToken)
        {
            viewModel.ClientSecret = SmtpSecretHelper.DecryptFromForm(viewModel.ClientSecret, viewModel.ClientSecretValueEncrypted);
            var authBuilder = Office365OAuthBuilder.Create();
            authBuilder.WithTenantId(viewModel.TenantId)
                       .WithClientId(viewModel.ClientId)
                       .WithClientSecret(viewModel.ClientSecret)
                       .WithServiceEmail(viewModel.ServiceAccountEmail)
                       .WithScopes(viewModel.Scopes);

            var email = await authBuilder.Build();
            // The body is always HTML, and the recipient address is also used as its display name.
            email.WithBody(viewModel.Message, true)

                .WithRecipient(viewModel.RecipientEmail, viewModel.RecipientEmail)

                .WithSubject(viewModel.Subject);

            var email2 = await email.Build();
            var response = await email2.SendMailAsync();

            if (!response.IsSuccess)
            {
                throw new System.Exception(response.Message);
            }

            return new SmtpTestSendResponse(response.Message, response.IsSuccess);
        }
    }
}
