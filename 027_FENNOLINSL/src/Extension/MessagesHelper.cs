using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FENNOLIN.Entity.Api;
using FENNOLIN.SL.Common;

namespace FENNOLIN.SL.Extension
{
    /// <summary>
    /// Work on messages that goes past the database: the fax agents told to stop faxes.
    /// </summary>
    public static class MessagesHelper
    {
        /// <summary>
        /// Tells each fax agent to stop the fax it is sending for a cancelled message. Each entry is
        /// one sending channel as the cancel action lists it: "server IP||channel||message ID||
        /// EFDR (etherfax)||configuration path (the service key)||service port".
        /// </summary>
        public static async Task CancelFaxAsync(List<string> endpoints)
        {
            foreach (string endpoint in endpoints ?? new List<string>())
            {
                string[] f = endpoint.Split(new[] { "||" }, StringSplitOptions.None);
                await new FaxAgentSvcCall(f[0], f[5], f[4], ConversionUtils.ToBool(f[3]))
                    .CancelFax(new CancelFaxRequestModel { Channel = ConversionUtils.ConvertToInt(f[1]) });
            }
        }
    }
}
