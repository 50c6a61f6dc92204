/*
 * Sends one finished MimeMessage through Amazon SES as a raw email. SendMailAsync builds a client
 * from the stored key, secret and region. It writes the message into memory, submits it, and
 * reports the result in an EmailResponse.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Amazon.SimpleEmail;
using Amazon.SimpleEmail.Model;
using FENNOLIN.SMTP.OAuth.Base;
using MimeKit;

namespace FENNOLIN.SMTP.AmazonSes
{
    internal class DefaultAmazonSesApp : IEmailApp<EmailResponse>
    {
        private readonly AsesConfig _config;
        private readonly MimeMessage _request;

        internal DefaultAmazonSesApp(AsesConfig config, MimeMessage request)
        {
            _config = config;
            _request = request;
        }

        /// <summary>
        /// Method creates a task to process sending the assembled e-mail.
        /// </summary>
        /// <returns>Task<EmailResponse></returns>
        public async Task<EmailResponse> SendMailAsync()
        {
            var response = new EmailResponse();
            // FindRegion runs outside the try block, so an error it raises here reaches the caller
            // instead of the response.
            using (var client = new AmazonSimpleEmailServiceClient(_config.AccessKey, _config.Secret,
                _config.FindRegion()))
            using (var ms = new MemoryStream())
            {
                try
                {
                    // The message must be fully written into the stream before RawMessage wraps it
                    // for the request.
                    await _request.WriteToAsync(ms);
                    var ses = new SendRawEmailRequest(new RawMessage(ms));
                    var sesResponse = await client.SendRawEmailAsync(ses);
                    response.IsSuccess = true;
                    response.Message = sesResponse.MessageId;
                }
                catch (Exception e)
                {
                    // On failure IsSuccess keeps its default value, and Message holds the
                    // exception text instead of a message ID.
                    response.Message = e.Message;
                }
            }

            return response;
        }
    }
}
