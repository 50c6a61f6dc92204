/*
 * Wraps HTTP calls to a fax agent's self-hosted web API. The constructor fixes a base address and
 * a route prefix, both read-only afterward. Every public method posts its request model through
 * the shared SelfHostClient to that prefix plus an action name. The ApplyToAgent extensions create
 * one instance per agent lookup and await a single bulk call on it.
 */
using GARTEVIO.ServiceAgent;
using FENNOLIN.Entity.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Common
{
    public class FaxAgentSvcCall
    {
        /// <summary>
        /// This is read each time an instance is constructed, so changing this shared static alters
        /// the scheme only for clients created afterward, across all threads.
        /// </summary>
        public static string Protocol = "http://";
        /// <summary>
        /// Created once in the constructor and shared by every action method of the instance.
        /// </summary>
        private readonly SelfHostClient _client;
        private readonly string _apiPrefix;

        public FaxAgentSvcCall(string serverIp, string port, string serviceKey, bool isEtherFax)
        {
            _client = new SelfHostClient(Protocol + serverIp + ":" + port, serviceKey);
            // The flag picks the route family: true gives "/api/etherfax" and false gives
            // "/api/faxagent".
            _apiPrefix = string.Format("/api/{0}", isEtherFax ? "etherfax" : "faxagent");
        }

        /// <summary>
        /// Each Configure method posts one settings model; on a non-etherfax agent this one goes to
        /// "/api/faxagent/ConfigureAnswerRings". The HttpResponseDetail that Execute is typed to
        /// return is dropped, so callers learn only whether the task completes or faults.
        /// </summary>
        public async Task ConfigureAnswerRings(AnswerRingsRequestModel model)
        {
            await _client.Execute<AnswerRingsRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/ConfigureAnswerRings", RequestType.POST);
        }

        public async Task ConfigureDialTimeout(DialTimeoutRequestModel model)
        {
            await _client.Execute<DialTimeoutRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/ConfigureDialTimeout", RequestType.POST);
        }

        public async Task ConfigureEnableChan(EnableChanRequestModel model)
        {
            await _client.Execute<EnableChanRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/ConfigureEnableChan", RequestType.POST);
        }

        public async Task ConfigureHeaderStyle(HeaderStyleRequestModel model)
        {
            await _client.Execute<HeaderStyleRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/ConfigureHeaderStyle", RequestType.POST);
        }

        public async Task ConfigureLocalID(LocalIDRequestModel model)
        {
            await _client.Execute<LocalIDRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/ConfigureLocalID", RequestType.POST);
        }

        public async Task ConfigureReceiveEnabled(ReceiveEnabledRequestModel model)
        {
            await _client.Execute<ReceiveEnabledRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/ConfigureReceiveEnabled", RequestType.POST);
        }

        public async Task ConfigureSendEnabled(SendEnabledRequestModel model)
        {
            await _client.Execute<SendEnabledRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/ConfigureSendEnabled", RequestType.POST);
        }

        public async Task ConfigureToneDetectEnabled(ToneDetectEnabledRequestModel model)
        {
            await _client.Execute<ToneDetectEnabledRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/ConfigureToneDetectEnabled", RequestType.POST);
        }

        public async Task ConfigureToneDetectDigits(ToneDetectDigitsRequestModel model)
        {
            await _client.Execute<ToneDetectDigitsRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/ConfigureToneDetectDigits", RequestType.POST);
        }

        public async Task ConfigureDTMFToneType(DTMFToneTypeRequestModel model)
        {
            await _client.Execute<DTMFToneTypeRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/ConfigureDTMFToneType", RequestType.POST);
        }

        public async Task ConfigureDTMFToneWav(DTMFToneWavRequestModel model)
        {
            await _client.Execute<DTMFToneWavRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/ConfigureDTMFToneWav", RequestType.POST);
        }

        /// <summary>
        /// Uses the same POST pattern and prefix as the settings calls, with CancelFax as the
        /// action.
        /// </summary>
        public async Task CancelFax(CancelFaxRequestModel model)
        {
            await _client.Execute<CancelFaxRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/CancelFax", RequestType.POST);
        }

        /// <summary>
        /// Saves a single channel; BulkChannelSave below sends a whole sequence in one POST
        /// instead.
        /// </summary>
        public async Task FaxChannelSave(FaxChannelSavingRequestModel model)
        {
            await _client.Execute<FaxChannelSavingRequestModel, HttpResponseDetail>(model, $"{_apiPrefix}/FaxChannelSave", RequestType.POST);
        }

        /// <summary>
        /// The sequence is passed through unmaterialized. A deferred query like the ones
        /// ApplyToAgent builds therefore runs only when it is enumerated during this call.
        /// </summary>
        public async Task BulkChannelSave(IEnumerable<FaxChannelSavingRequestModel> model)
        {
            await _client.Execute<IEnumerable<FaxChannelSavingRequestModel>, HttpResponseDetail>(model, $"{_apiPrefix}/BulkChannelSave", RequestType.POST);
        }

        /// <summary>
        /// Carries per-channel line settings; ApplyToAgent sends either one entry or one entry per
        /// port here.
        /// </summary>
        public async Task BulkFaxAgentSave(IEnumerable<FaxAgentSaveRequestModel> model)
        {
            await _client.Execute<IEnumerable<FaxAgentSaveRequestModel>, HttpResponseDetail>(model, $"{_apiPrefix}/BulkFaxAgentSave", RequestType.POST);
        }
    }
}
