/*
 * Sends one email through the Mailgun HTTP API by posting a form request built from a MailGunModel
 * and a MailGunConfig. SendMailAsync reads the model and config given to the constructor, adds
 * sender, recipients, subject, body and files as request parameters, awaits the call and turns the
 * outcome into an EmailResponse. Failures inside the request step, including a non-OK HTTP status,
 * are reported through the response's Message instead of being thrown.
 */
using FENNOLIN.SMTP.MailGun.Models;
using FENNOLIN.SMTP.OAuth.Base;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace FENNOLIN.SMTP.MailGun
{
    internal sealed class DefaultMailGunApp : IEmailApp<EmailResponse>
    {
        private readonly MailGunModel _model;
        private readonly MailGunConfig _config;

        internal DefaultMailGunApp(MailGunModel model, MailGunConfig config)
        {
            this._model = model;
            this._config = config;
        }

        public async Task<EmailResponse> SendMailAsync()
        {
            var _response = new EmailResponse();

            try
            {
                // Basic authentication uses the user name "api" with the API key as password. The
                // resource below is relative to Url, so Domain "d" posts to d/messages under it.
                var _client = new RestClient(_config.Url)
                {
                    Authenticator = new HttpBasicAuthenticator("api", _config.ApiKey),
                };
                var _request = new RestRequest($"{_config.Domain}/messages", Method.POST);
                // Reply-To goes out as an HTTP header, not as a form field.
                _request.AddHeader("Reply-To", _model?.ReplyToEmail);
                _request.AddParameter("from", _model?.FromEmail == null ? null : $"{_model.SenderName} <{_model?.FromEmail}>");
                // Each address becomes "Name <address>" and entries are joined with ", ". With
                // Name null, " <x>" trims to "<x>". A null or empty list passes null.
                _request.AddParameter("to", _model.ToEmails == null || _model.ToEmails.Count <= 0 ?
                    null : string.Join(", ", _model.ToEmails.Select(e => $"{e.Name} <{e.EmailAddress}>".Trim())));
                _request.AddParameter("cc", _model.CcEmails == null || _model.CcEmails.Count <= 0 ?
                    null : string.Join(", ", _model.CcEmails.Select(e => $"{e.Name} <{e.EmailAddress}>".Trim())));
                _request.AddParameter("bcc", _model.BccEmails == null || _model.BccEmails.Count <= 0 ?
                    null : string.Join(", ", _model.BccEmails.Select(e => $"{e.Name} <{e.EmailAddress}>".Trim())));
                _request.AddParameter("subject", _model?.EmailSubject);
                // Only one of html or text is sent, chosen by IsHTML.
                _request.AddParameter(_model.IsHTML ? "html" : "text", _model?.BodyContents);

                // A null list is swapped for an empty one, so the loop runs zero times. Every file
                // shares the field name attachment.
                foreach (var attachment in _model.Attachments ?? new System.Collections.Generic.List<MailGunFileAttachmentModel>())
                {
                    _request.AddFile("attachment", attachment.Attachment, attachment.FileName);
                }

                var resp = await _client.ExecuteTaskAsync(_request);
                // Any status other than 200 becomes an exception whose message is the response
                // body, so the catch below copies that body into Message.
                if (resp.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception(resp.Content);
                }

                _response.IsSuccess = true;
            }
            catch (Exception ex)
            {
                _response.Message = ex.Message;
            }

            return _response;
        }
    }
}
