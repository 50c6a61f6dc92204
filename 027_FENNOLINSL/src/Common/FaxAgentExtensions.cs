/*
 * Pushes fax settings kept by this application out to a running fax agent service. Both
 * ApplyToAgent overloads look up the agent's connection record by ID and quietly do nothing when
 * there is none. Otherwise they build a FaxAgentSvcCall from that record and send one bulk
 * request. The channel-list overload sends per-channel enable flags. The Configuration overload
 * sends line settings, either for one port or, when ApplyAll is set, for every port the agent
 * reports.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FENNOLIN.BL.Data;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Fax;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentPorts;

namespace FENNOLIN.SL.Common
{
    public static class FaxAgentExtensions
    {
        /// <summary>
        /// Awaiting the bulk send is the only network call. Channels map one-to-one to request
        /// models, so an empty list still sends an empty batch.
        /// </summary>
        public static async Task ApplyToAgent(this IList<FaxChannel> channels, string agentId)
        {
            IDictionary<string, object> agentInfo = DataRetrieval.GetFaxAgentInfo(agentId);

            if (agentInfo == null)
                return;

            // The record must hold xServerIP, xServerPort and xConfigurationPath as strings and
            // xEFDR as a bool. A missing key or a value of another type throws before any request
            // is made.
            FaxAgentSvcCall svcCall = new FaxAgentSvcCall((string)agentInfo["xServerIP"], (string)agentInfo["xServerPort"],
                (string)agentInfo["xConfigurationPath"], (bool)agentInfo["xEFDR"]);

            // Select is deferred, so each channel's .Value reads run only when the sequence is
            // enumerated for the request. Any flag left null then throws InvalidOperationException
            // at that point rather than here.
            var faxChannelUpdate = channels.Select(x =>
               new FaxChannelSavingRequestModel
               {
                   Channel = x.PortNo,
                   ReceiveEnabled = x.ReceiveEnabled.Value,
                   SendEnabled = x.SendEnabled.Value,
                   ToneDetectEnabled = x.ToneDetectEnabled.Value,
                   ChannelEnabled = x.Enabled.Value
               });

            await svcCall.BulkChannelSave(faxChannelUpdate);
        }

        public static async Task ApplyToAgent(this Configuration model)
        {
            // Same lookup and client construction as the channel overload; with no agent record,
            // nothing is sent.
            IDictionary<string, object> agentInfo = DataRetrieval.GetFaxAgentInfo(model.AgentID);

            if (agentInfo == null)
                return;

            FaxAgentSvcCall svcCall = new FaxAgentSvcCall((string)agentInfo["xServerIP"], (string)agentInfo["xServerPort"],
                (string)agentInfo["xConfigurationPath"], (bool)agentInfo["xEFDR"]);

            // Scales the timeout by 1000, so "30" gives 30000. Above 2147483 the product wraps
            // silently in the default unchecked context.
            int d = System.Convert.ToInt32(model.ToneWaitTimeOut) * 1000;
            IEnumerable<FaxAgentSaveRequestModel> bulkUpdate;
            
            if (model.ApplyAll)
            {
                // xNumPorts sets the count and channels are numbered from 0, so 4 ports yield
                // channels 0, 1, 2 and 3, each with identical settings.
                bulkUpdate = EnuemerateChannels(System.Convert.ToInt32(agentInfo["xNumPorts"]), model);
            }
            else
            {
                // Only the port in model.PortNo is updated. AnswerRings and ToneDetectDigits must
                // be integer strings, or int.Parse throws FormatException here before any request
                // is sent.
                bulkUpdate = new FaxAgentSaveRequestModel[]
                {   
                    new FaxAgentSaveRequestModel
                    {
                        Channel = model.PortNo,
                        AnswerRingsValue = int.Parse(model.AnswerRings),
                        DialTimeoutValue = d,
                        ToneDetectDigitsValue = int.Parse(model.ToneDetectDigits),
                        LocalIDValue = model.LocalCSID,
                        CustomHeader = model.HeaderCustomStr,
                        HeaderStyleValue = model.HeaderStyle,
                        DTMFToneTypeValue = model.GreetingType,
                        DTMFToneWavValue = model.GreetingWavFile
                    }
                };
            }

            await svcCall.BulkFaxAgentSave(bulkUpdate);
        }

        /// <summary>
        /// As an iterator, this parses nothing until enumeration. A bad AnswerRings or
        /// ToneDetectDigits therefore throws while the request body is built, and a count of zero
        /// or less yields an empty batch.
        /// </summary>
        private static IEnumerable<FaxAgentSaveRequestModel> EnuemerateChannels(int channels, Configuration model)
        {
            for(int i = 0; i < channels; i++)
                yield return new FaxAgentSaveRequestModel
                {
                    Channel = i,
                    AnswerRingsValue = int.Parse(model.AnswerRings),
                    DialTimeoutValue = System.Convert.ToInt32(model.ToneWaitTimeOut) * 1000,
                    ToneDetectDigitsValue = int.Parse(model.ToneDetectDigits),
                    LocalIDValue = model.LocalCSID,
                    CustomHeader = model.HeaderCustomStr,
                    HeaderStyleValue = model.HeaderStyle,
                    DTMFToneTypeValue = model.GreetingType,
                    DTMFToneWavValue = model.GreetingWavFile
                };
        }
    }
}
