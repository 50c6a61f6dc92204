/*
 * Loads the SendGrid settings of the caller's domain configuration for display. DomainConfigID
 * from the auth user context is parsed to a long, and the base class fetches the setting stored
 * under the lowercase code "sg". A missing setting returns null, and empty JSON returns a blank
 * model. Otherwise the escaped JSON is unwrapped and deserialized, and the API key is swapped for
 * its display form.
 */
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.Entity.Smtp;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using FENNOLIN.SL.Context;
using global::MediatR;
using Newtonsoft.Json;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.SendGrid
{
    public sealed class SendGridRequestHandler : BaseSmtpRequestHandler, IRequestHandler<SendGridRequest, SendGridViewModel>
    {
        private readonly IAuthUserContext _authUserContext;
        public SendGridRequestHandler(IAuthUserContext authUserContext)
        {
            _authUserContext = authUserContext;
        }

        public async Task<SendGridViewModel> Handle(SendGridRequest request, CancellationToken cancellationToken)
        {
            SendGridViewModel response = null;

            // Throws from long.Parse when the context value is not numeric.
            long configId = long.Parse(_authUserContext["DomainConfigID"]);

            SmtpAuthSetting setting = await FindSettingAsync(configId, "sg");
            if (setting != null)
            {
                // Removing backslashes and the outer quotes turns a string-wrapped JSON object
                // back into plain JSON before deserializing.
                response = string.IsNullOrEmpty(setting.OauthSettings) ? new SendGridViewModel() : JsonConvert.DeserializeObject<SendGridViewModel>(setting.OauthSettings.Replace("\\", "").TrimStart('"').TrimEnd('"'));
                response.Id = setting.Id;
                // Computed from the stored key before the next line replaces it.
                response.ApiKeyValueEncrypted = !string.IsNullOrEmpty(response.ApiKey);
                response.ApiKey = SmtpSecretHelper.EncryptForDisplay(response.ApiKey);

            }
            return response;
        }
    }
}
