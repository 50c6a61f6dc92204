/*
 * Loads the Office 365 OAuth settings of the caller's domain configuration for display. The config
 * id comes from the DomainConfigID entry of the auth user context, and the base class finds the
 * setting stored under code "O365". No setting gives null, and empty stored JSON gives a blank
 * model. Otherwise the unwrapped JSON is deserialized and the client secret is replaced by its
 * display form.
 */
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.Entity.Smtp;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using FENNOLIN.SL.Context;
using global::MediatR;
using Newtonsoft.Json;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.Office365
{
    public sealed class Office365RequestHandler : BaseSmtpRequestHandler, IRequestHandler<Office365Request, Office365ViewModel>
    {
        private readonly IAuthUserContext _authUserContext;
        public Office365RequestHandler(IAuthUserContext authUserContext) 
        {
            _authUserContext = authUserContext;
        }

        public async Task<Office365ViewModel> Handle(Office365Request request, CancellationToken cancellationToken)
        {
            Office365ViewModel response = null;

            // long.Parse throws unless the context holds a numeric string.
            long configId = long.Parse(_authUserContext["DomainConfigID"]);

            SmtpAuthSetting setting = await FindSettingAsync(configId, "O365");
            if (setting != null)
            {
                // Backslashes are stripped and outer quotes trimmed so a JSON object saved as an
                // escaped string deserializes as an object.
                response = string.IsNullOrEmpty(setting.OauthSettings)? new Office365ViewModel(): JsonConvert.DeserializeObject<Office365ViewModel>(setting.OauthSettings.Replace("\\", "").TrimStart('"').TrimEnd('"'));
                response.Id = setting.Id;
                // The flag is read from the real secret, so it must be set before the secret is
                // overwritten below.
                response.ClientSecretValueEncrypted = !string.IsNullOrEmpty(response.ClientSecret);
                response.ClientSecret = SmtpSecretHelper.EncryptForDisplay(response.ClientSecret);
            }
            return response;
        }
    }
}
