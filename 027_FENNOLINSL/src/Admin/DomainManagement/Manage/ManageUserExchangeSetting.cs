using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Secure;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainManagement.Manage
{
    /// <summary>
    /// Admin query that reads one user's Exchange integration settings. The stored password is
    /// handed out encrypted (ExchangePasswordIsEncrypted), and the save turns it back.
    /// </summary>
    public sealed class ManageUserExchangeSetting
    {
        public class Model : IRequest
        {
            public ConfigType<string, string> ExchangeIntegrationEnable { get; set; }
            public ConfigType<string, string> ExchangeDomain { get; set; }
            public ConfigType<string, string> ExchangeUsername { get; set; }
            public ConfigType<string, string> ExchangePassword { get; set; }
            public bool ExchangePasswordIsEncrypted { get; set; }
            /// <summary>
            /// False when the user lacks the integration permission; the settings are then left
            /// unread.
            /// </summary>
            public bool Visible { get; set; }
        }

        public class Query : IRequest<Model>
        {
            public string UserId { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                var userId = request.UserId.ConvertToLong();
                if (!_objRetrieval.GetUserPermission(userId, "USER.EXCHANGE.INTEGRATION.ENABLE"))
                    return new Model { Visible = false };

                var data = ManageUserExchangeSettingHelper.GenerateConfigMap().MapConfigType<Model>(_objRetrieval.GetUserConfigList(userId));
                data.Visible = true;
                if (data.ExchangePassword != null && !string.IsNullOrEmpty(data.ExchangePassword.Value))
                {
                    // Same key the save (ManageUserSave) decrypts with.
                    data.ExchangePassword.Value = InfoSecure.GARTEVIOEncrypt(data.ExchangePassword.Value, "EXCHANGE_PASSWORD_KEY_PLACEHOLDER");
                    data.ExchangePasswordIsEncrypted = true;
                }
                return await Task.FromResult(data);
            }
        }
    }

    /// <summary>
    /// Keys are the Model property names, values the user config IDs they are stored under.
    /// </summary>
    public static class ManageUserExchangeSettingHelper
    {
        public static Dictionary<string, ConfigAttributeModel> GenerateConfigMap()
        {
            return new Dictionary<string, ConfigAttributeModel>
            {
                { "ExchangeIntegrationEnable", new ConfigAttributeModel { ConfigId = "USER.EXCHANGE.INTEGRATION.ENABLE" } },
                { "ExchangeDomain", new ConfigAttributeModel { ConfigId = "USER.EXCHANGE.DOMAIN" } },
                { "ExchangeUsername", new ConfigAttributeModel { ConfigId = "USER.EXCHANGE.USERNAME" } },
                { "ExchangePassword", new ConfigAttributeModel { ConfigId = "USER.EXCHANGE.PASSWORD" } },
            };
        }
    }
}
