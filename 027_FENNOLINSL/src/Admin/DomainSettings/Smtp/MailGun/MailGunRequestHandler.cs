/*
 * Loads the MailGun settings of the caller's domain configuration for display. The config id is
 * parsed from the DomainConfigID entry of the auth user context, and the base class looks up the
 * setting stored under code "MG". The result is null when no setting exists and an empty model
 * when the stored JSON is empty. Otherwise it is the deserialized model with the API key in
 * display form.
 */
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.Entity.Smtp;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using FENNOLIN.SL.Context;
using global::MediatR;
using Newtonsoft.Json;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.MailGun
{
    public sealed class MailGunRequestHandler: BaseSmtpRequestHandler, IRequestHandler<MailGunRequest, MailGunViewModel>
    {
        private readonly IAuthUserContext _authUserContext;
        public MailGunRequestHandler(IAuthUserContext authUserContext)
        {
            _authUserContext = authUserContext;
        }

        public async Task<MailGunViewModel> Handle(MailGunRequest request, CancellationToken cancellationToken)
        {
            MailGunViewModel response = null;
            // The context value must be a numeric string; otherwise long.Parse throws.
            long configId = long.Parse(_authUserContext["DomainConfigID"]);

            SmtpAuthSetting setting = await FindSettingAsync(configId, "MG");
            if (setting != null)
            {
                // Stored JSON may be a quoted, escaped string. For "{\"ApiKey\":\"k\"}", removing
                // backslashes gives "{"ApiKey":"k"}", and trimming the outer quotes leaves
                // {"ApiKey":"k"}.
                response = string.IsNullOrEmpty(setting.OauthSettings) ? new MailGunViewModel() : JsonConvert.DeserializeObject<MailGunViewModel>(setting.OauthSettings.Replace("\\", "").TrimStart('"').TrimEnd('"'));
                response.Id = setting.Id;
                // This flag must be computed before the next line replaces ApiKey.
                response.ApiKeyValueEncrypted = !string.IsNullOrEmpty(response.ApiKey);
                response.ApiKey = SmtpSecretHelper.EncryptForDisplay(response.ApiKey);
            }
            return response;
        }
    }
}
