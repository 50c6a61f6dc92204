/*
 * Implements ASP.NET Identity's IIdentityMessageService by sending each message as an HTML email
 * to its Destination. The settings come from the "smtpSection" configuration section, read once in
 * the constructor. SendAsync uses basic SMTP when a server is configured. Otherwise it picks the
 * first provider handler that has credentials, passes those credentials as JSON in the
 * SmtpOAuthModel, and does nothing when no provider is configured.
 */
using System;
using System.Configuration;
using System.Net.Mail;
using System.Net;
using FENNOLIN.SL.Account;
using Microsoft.AspNet.Identity;
using System.Threading.Tasks;
using Newtonsoft.Json;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.Handlers;

namespace FENNOLIN.SL.Services.Email
{
    public class EmailService : IIdentityMessageService
    {
        private readonly SmtpSection _smtp;

        public EmailService()
        {
            // If the configuration does not declare "smtpSection", the cast yields null and
            // SendAsync throws on its first access to _smtp.
            _smtp = (SmtpSection)ConfigurationManager.GetSection("smtpSection");
        }

        public async Task SendAsync(IdentityMessage message)
        {
            // Basic SMTP takes precedence, so a non-empty Server is used even when provider keys
            // are also set.
            if (_smtp.Basic != null && !String.IsNullOrEmpty(_smtp.Basic.Server))
            {
                await HandleBasicSmtp(message);
            }
            else
            {
                ISmtpEmailHandler handler = null;

                SmtpOAuthModel _emailSmtpModel = new SmtpOAuthModel
                {
                    Subject = message.Subject,
                    HtmlBody = true,
                    Body = message.Body,
                    MailTo = new MailAddressCollection()
                };

                // A null, empty or malformed Destination makes the MailAddress constructor throw
                // before any handler is chosen.
                _emailSmtpModel.MailTo.Add(new MailAddress(message.Destination));

                // The order of these checks sets the precedence: Amazon, MailGun, Office365, then
                // SendGrid. For example, with both a MailGun ApiKey and a SendGrid ApiKey set,
                // MailGun is used.
                if (_smtp.Amazon != null && !String.IsNullOrEmpty(_smtp.Amazon.AccessKey))
                {
                    handler = new AmazonEmailHandler();

                    _emailSmtpModel.MailFrom = new MailAddress(_smtp.Amazon.From);
                    // Provider credentials go to the handler as a JSON string of the matching view
                    // model in OAuthJson, not as typed fields on the model.
                    _emailSmtpModel.OAuthJson = JsonConvert.SerializeObject(new AmazonViewModel
                    {
                        AccessKey = _smtp.Amazon.AccessKey,
                        RegionEndpoint = _smtp.Amazon.Region,
                        Secret = _smtp.Amazon.Secret
                    });
                }
                else if (_smtp.MailGun != null && !string.IsNullOrEmpty(_smtp.MailGun.ApiKey))
                {
                    handler = new MailGunEmailHandler();

                    _emailSmtpModel.MailFrom = new MailAddress(_smtp.MailGun.From);
                    _emailSmtpModel.OAuthJson = JsonConvert.SerializeObject(new MailGunViewModel
                    {
                        ApiKey = _smtp.MailGun.ApiKey,
                        Domain = _smtp.MailGun.Domain,
                        Url = _smtp.MailGun.Url
                    });
                }
                else if (_smtp.Office365 != null && !string.IsNullOrEmpty(_smtp.Office365.ClientId))
                {
                    handler = new Office365EmailHandler();

                    _emailSmtpModel.MailFrom = new MailAddress(_smtp.Office365.From);
                    // The Office365 From address serves as both the sender and the
                    // ServiceAccountEmail.
                    _emailSmtpModel.OAuthJson = JsonConvert.SerializeObject(new Office365ViewModel
                    {
                        ClientId = _smtp.Office365.ClientId,
                        ClientSecret = _smtp.Office365.ClientSecret,
                        TenantId = _smtp.Office365.TenantId,
                        ServiceAccountEmail = _smtp.Office365.From
                    });
                }
                else if (_smtp.SendGrid != null && !string.IsNullOrEmpty(_smtp.SendGrid.ApiKey))
                {
                    handler = new SendGridEmailHandler();

                    _emailSmtpModel.MailFrom = new MailAddress(_smtp.SendGrid.From);
                    _emailSmtpModel.OAuthJson = JsonConvert.SerializeObject(new SendGridViewModel
                    {
                        ApiKey = _smtp.SendGrid.ApiKey
                    });
                }

                // When no provider matched, handler stays null and SendAsync completes without
                // sending anything or raising an error.
                if (handler != null)
                {
                    try
                    {
                        // Any exception from the handler propagates to the caller of SendAsync.
                        await handler.HandleAsync(_emailSmtpModel);
                    }
                    catch
                    {
                        throw;
                    }
                }
            }
        }

        private async Task HandleBasicSmtp(IdentityMessage message)
        {
            var mm = new MailMessage()
            {
                Subject = message.Subject,
                From = new MailAddress(_smtp.Basic.From)
            };

            mm.To.Add(new MailAddress(message.Destination));
            // The body goes in only as a text/html alternate view, not as MailMessage.Body, and
            // the encoding argument is null.
            mm.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(message.Body, null, "text/html"));

            // The SmtpClient is disposed once the send completes or fails.
            using (var smtp = new SmtpClient(_smtp.Basic.Server, Convert.ToInt32(_smtp.Basic.Port)))
            {
                try
                {
                    smtp.UseDefaultCredentials = _smtp.Basic.DefaultCredentials;
                    // Explicit credentials are set only when DefaultCredentials is false.
                    // Otherwise the client sends with the process's default credentials.
                    if (!_smtp.Basic.DefaultCredentials)
                    {
                        smtp.Credentials = new NetworkCredential(_smtp.Basic.Username, _smtp.Basic.Password);
                    }
                    smtp.EnableSsl = _smtp.Basic.Ssl;

                    // Send failures propagate to the caller through the rethrow below.
                    await smtp.SendMailAsync(mm);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }
}
