/*
 * Sends one prepared SendGrid message with the configured API key and reports the outcome as an
 * EmailResponse instead of throwing. A non-success status is turned into an exception carrying the
 * first listed error text, so every failure reaches Message through the catch while IsSuccess
 * keeps its default.
 */
using FENNOLIN.SMTP.OAuth.Base;
using Newtonsoft.Json;
using SendGrid;
using SendGrid.Helpers.Mail;
using System;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;

namespace FENNOLIN.SMTP.SendGrid
{
    internal sealed class DefaultSendGridApp : IEmailApp<EmailResponse>
    {
        private readonly SendGridMessage _message;
        private readonly SendGridConfig _config;

        internal DefaultSendGridApp(
            SendGridMessage message,
            SendGridConfig config)
        {
            _message = message;
            _config = config;
        }

        public async Task<EmailResponse> SendMailAsync()
        {
            var response = new EmailResponse();

            try
            {
                // The service address comes from appSettings SendGridHost; without it the library's own.
                var client = new SendGridClient(_config.ApiKey, ConfigurationManager.AppSettings["SendGridHost"]);

                Response result = await client.SendEmailAsync(_message).ConfigureAwait(false);

                // The body is parsed before the status check so that the error list is already at
                // hand when the send failed.
                var model = JsonConvert.DeserializeObject<SendGridResponseModel>(await result.Body.ReadAsStringAsync());

                if (!result.IsSuccessStatusCode)
                {
                    throw new Exception(model.Error.FirstOrDefault().Message);
                }

                response.IsSuccess = true;
            }
            catch (Exception ex)
            {
                // Only the exception text is kept; the exception itself is not rethrown.
                response.Message = ex.Message;
            }

            return response;
        }
    }
}
