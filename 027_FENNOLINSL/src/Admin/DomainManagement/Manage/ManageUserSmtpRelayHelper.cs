/*
 * Builds the map from SMTP relay model property names to their user config IDs. Unlike the query
 * handler's map, it has no SSL option list.
 */
using FENNOLIN.SL.Common;
using System.Collections.Generic;

namespace FENNOLIN.SL.Admin.DomainManagement.Manage
{
    public static class ManageUserSmtpRelayHelper
    {
        /// <summary>
        /// Returns a new dictionary on each call, so a caller can change it without affecting
        /// others. Its keys and config IDs match the handler's own map.
        /// </summary>
        public static Dictionary<string, ConfigAttributeModel> GenerateConfigMap()
        {
            return new Dictionary<string, ConfigAttributeModel>
            {
                { "EmailSendServer", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.SERVER" } },
                { "EmailSendPort", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.PORT" } },
                { "EmailSendDefaultCredential", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.DEFAULT.CREDENTIAL.ON" } },
                { "EmailSendAuthUsn", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.AUTH.USERNAME" } },
                { "EmailSendAuthPwd", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.AUTH.PWD" } },
                { "EmailSendSSL", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.SSL.ON" } },
                { "EmailSendTimeout", new ConfigAttributeModel { ConfigId = "EMAIL.SEND.TIMEOUT" } },
            };
        }
    }

}
