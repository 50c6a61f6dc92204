/*
 * Loads a user's SMTP relay settings for an admin view and flags when the user's domain sends mail
 * through another delivery method instead of plain SMTP. The handler parses the user ID and reads
 * the user and their config entries. It fills the model through a map from model property names to
 * config IDs. It then reads the domain's delivery method to set IsOAuthManaged and a message
 * naming the provider.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using WelsaRix.Web.Localization.Admin.DomainSettings;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace FENNOLIN.SL.Admin.DomainManagement.Manage
{
    public sealed class ManageUserSmtpRelay
    {
        public class Model : IRequest
        {
            public ConfigType<string, string> EmailSendServer { get; set; }
            public ConfigType<string, string> EmailSendPort { get; set; }
            public ConfigType<string, string> EmailSendDefaultCredential { get; set; }
            public ConfigType<string, string> EmailSendAuthUsn { get; set; }
            public ConfigType<string, string> EmailSendAuthPwd { get; set; }
            /// <summary>
            /// The SSL setting carries a list of drop-down options as well as its value.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> EmailSendSSL { get; set; }
            public ConfigType<string, string> EmailSendTimeout { get; set; }
            public bool IsOAuthManaged { get; set; }
            public string ManagedMessage { get; set; }
        }

        public class Query : IRequest<Model>
        {
            public string UserId { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            /// <summary>
            /// Holds the parsed ID for the current call only. It is overwritten at the start of
            /// each Handle call.
            /// </summary>
            private long _userId;

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                this._userId = request.UserId.ConvertToLong();
                // The user must exist, because its DomainID is read below without a null check.
                var user = _objRetrieval.GetUser(this._userId);
                var userConfigs = _objRetrieval.GetUserConfigList(this._userId);
                // The map's keys are Model property names, and its values are the config IDs whose
                // entries in userConfigs fill those properties.
                var data = this.GenerateConfigMap(request).MapConfigType<Model>(userConfigs);

                
                // The ConfigID match ignores case. If no entry matches, the null-conditional
                // leaves the method null.
                var currentEmailSendDeliveryMethod = this._objRetrieval.GetDomainConfigList(DomainConfigType.SMTPRelay, user.DomainID).Find(
                    c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.DELIVERY.METHOD"))?.ConfigValue;

                // An empty or missing method, or "smtpc" in any case, counts as plain SMTP. Any
                // other value counts as managed.
                data.IsOAuthManaged = !string.IsNullOrEmpty(currentEmailSendDeliveryMethod) && !currentEmailSendDeliveryMethod.Equals("smtpc", StringComparison.InvariantCultureIgnoreCase);

                if (data.IsOAuthManaged)
                {
                    var msg = SmtpRelayResource.ManagedOAuthMessage;

                    // Example: "MG" lowers to "mg" and gives the localized message followed by
                    // "MailGun". An unlisted code still sets IsOAuthManaged but leaves
                    // ManagedMessage null.
                    switch (currentEmailSendDeliveryMethod.ToLower())
                    {
                        case "o365":
                            data.ManagedMessage = msg + "Office 365";
                            break;
                        case "mg":
                            data.ManagedMessage = msg + "MailGun";
                            break;
                        case "ases":
                            data.ManagedMessage = msg + "Amazon SES";
                            break;
                        default:
                            break;
                    }
                }

                // Nothing else in the method awaits, so it completes synchronously.
                return await Task.FromResult(data);
            }

            private Dictionary<string, ConfigAttributeModel> GenerateConfigMap(Query request)
            {
                // These are the SSL drop-down options: Yes stores "1", No stores "0" and TLS
                // stores "2". The labels come from the localized resources.
                var emailSelectList = new Entity.Xml.XmlItems
                {
                    Items = new List<Entity.Xml.Item>
                    {
                        new Entity.Xml.Item(WelsaRix.Web.Localization.Global.Common.SelectEmailNotifyFormatYes, "1"),
                        new Entity.Xml.Item(WelsaRix.Web.Localization.Global.Common.SelectEmailNotifyFormatNo, "0"),
                        new Entity.Xml.Item(WelsaRix.Web.Localization.Global.Common.SelectEmailNotifyFormatTLS, "2"),
                    }
                };

                return new Dictionary<string, ConfigAttributeModel>
                {
                    { "EmailSendServer", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.SERVER" } },
                    { "EmailSendPort", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.PORT" } },
                    { "EmailSendDefaultCredential", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.DEFAULT.CREDENTIAL.ON" } },
                    { "EmailSendAuthUsn", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.AUTH.USERNAME" } },
                    { "EmailSendAuthPwd", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.AUTH.PWD" } },
                    { "EmailSendSSL", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.SSL.ON", XmlItems = emailSelectList } },
                    { "EmailSendTimeout", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.TIMEOUT" } },
                };
            }
        }
    }
}
