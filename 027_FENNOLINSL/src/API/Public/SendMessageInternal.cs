/*
 * Sends a message to internal users from an API request. It resolves each recipient username to a
 * user ID, copies trackings, documents and preset agents into SDK entities, and passes them to
 * ISDKManager.SendMessage. Document paths are mapped to temp file paths through the global manager
 * and collected, so the finally block deletes those files whether sending succeeds or fails.
 * Exceptions do not escape the try block: SDK error codes become short tokens, and other
 * exceptions return their message.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF;
using FENNOLIN.BL.IF.Data;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using GARTEVIO.ServiceAgent;
using FENNOLIN.Network;
using Newtonsoft.Json;

namespace FENNOLIN.SL.API.Public
{
    public class SendMessageInternal : IRequestHandler<PubSendInternalMessageRequestModel, ResponseModel<SendMessageResponseModel>>
    {
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(SendMessage));

        private readonly ISDKManager _manager;
        private readonly IUsrRetrieval _usrRetrieval;

        public SendMessageInternal(ISDKManager manager, IUsrRetrieval usrRetrieval)
        {
            _manager = manager;
            _usrRetrieval = usrRetrieval;
        }

        public async Task<ResponseModel<SendMessageResponseModel>> Handle(PubSendInternalMessageRequestModel request, CancellationToken cancellationToken)
        {
            // Created before the try block because the finally block needs it to remove temp
            // documents even when an exception occurs.
            var globalManager = ProviderBP.CreateGlobalManager();

            var outbox = new ResponseModel<SendMessageResponseModel>();

            // Mapped temp document paths are added to this list and deleted in the finally block.
            var tempFilePaths = new List<string>();

            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                var trackings = new List<Entity.Sdk.MsgTracking>();

                // Each tracking's label and value is copied one to one. A null Trackings list
                // throws into the generic catch.
                foreach (var tracking in request.Message.Trackings)
                {
                    trackings.Add(
                        new Entity.Sdk.MsgTracking
                        {
                            TrackLabel = tracking.Label,
                            TrackValue = tracking.Value
                        }
                    );
                }

                var recipients = new List<Entity.Sdk.MsgRecipient>();

                foreach (var recipient in request.Message.Recipients)
                {
                    // A username that resolves to ID 0 is skipped without an error, so the message
                    // can go to fewer recipients than requested. Users who are found are addressed
                    // by their numeric ID as text, with the InternalUser type and both receipt
                    // flags off.
                    var userID = _usrRetrieval.GetUserIDByName(recipient.Username);
                    if (userID != 0)
                    {
                        var userData = _usrRetrieval.GetUserByID(userID);
                        recipients.Add
                        (
                            new Entity.Sdk.MsgRecipient
                            {
                                Address = userID.ToString(),
                                AddressType = (int)Entity.Types.AddressType.InternalUser,
                                CompName = string.Empty,
                                IsRRFOn = false,
                                IsRRSOn = false,
                                NotifyAddr = string.Empty,
                                Name = userData.UserName
                            }
                        );
                    }
                }

                var documents = new List<Entity.Sdk.MsgDocument>();

                foreach (var document in request.Message.Documents)
                {

                    // MapTempDocPath runs for every document, but only a non-blank Path queues the
                    // mapped path for deletion and sends it. A blank or whitespace Path is sent as
                    // "".
                    var filePath = globalManager.MapTempDocPath(document.Path);
                    if (!string.IsNullOrEmpty(document.Path?.Trim()))
                    {
                        tempFilePaths.Add(filePath);
                    }

                    documents.Add
                    (
                        new Entity.Sdk.MsgDocument
                        {
                            Path = string.IsNullOrEmpty(document.Path?.Trim()) ? "" : filePath,
                            IsMerge = document.IsMerge,
                            Name = document.Name
                        }
                    );
                }

                var agents = new List<Entity.Sdk.PresetAgent>();

                foreach (var agent in request.Message.Agents)
                {
                    // An agent is kept only when Id, Type and Value all parse as integers. One
                    // failed parse drops the whole agent silently; for example, Value "x" removes
                    // that agent.
                    var successParsedAgentId = int.TryParse(agent.Id, out var agentId);
                    var successParsedPresetType = int.TryParse(agent.Type, out var presetType);
                    var successParsedPresetValue = int.TryParse(agent.Value, out var presetValue);

                    if (successParsedAgentId && successParsedPresetType && successParsedPresetValue)
                    {
                        agents.Add
                        (
                            new Entity.Sdk.PresetAgent
                            {
                                AgentID = agentId,
                                PresetType = presetType,
                                PresetValue = presetValue
                            }
                        );
                    }
                }

                // Logs the documents' names, paths and merge flags as comma-joined lists. The
                // UseDefaultCP slot is always logged as false.
                _log.Debug(string.Format("Document details - Name: {0} | Path: {1} | IsMerge: {2} | UseDefaultCP: {3} | Sender Name: {4}", string.Join(",", documents?.Select(x => x.Name).ToArray() ?? new string[0]), string.Join(",", documents?.Select(x => x.Path).ToArray() ?? new string[0]), string.Join(",", documents?.Select(x => x.IsMerge).ToArray() ?? new bool[0]), false, request.Message.SenderName));

                // Arguments are positional and must stay in the order ISDKManager.SendMessage
                // takes them. The literal false values and the empty string are the same on every
                // call.
                var faxMsg = _manager.SendMessage(
                    request.Message.SenderName, request.Message.SenderCompName, request.Message.Subject,
                    request.Message.Note, request.Message.BillingCode, request.Message.Priority,
                    request.Message.ScheduleDate, request.Message.IsOnHold, request.Message.MSS,
                    request.Message.MSF, false, false, false, documents.ToArray(),
                    recipients.ToArray(), trackings.ToArray(), string.Empty, agents.ToArray(),
                    false);

                // The response carries MessageID as text, together with MID and MessageNo from the
                // returned message.
                var sendMessageId = faxMsg.MessageID;

                outbox.Status = "success";
                outbox.Data = new SendMessageResponseModel
                {
                    MessageID = sendMessageId.ToString(),
                    ID = faxMsg.MID,
                    MessageNo = faxMsg.MessageNo
                };
                outbox.Message = "Send message successful.";

            }
            catch (GARTEVIOException gartevioException)
            {
                // Known SDK codes become fixed tokens. Any other code returns "INTERNAL_ERROR "
                // followed by the exception's Description.
                _log.ErrorFormat("Error: {0}", gartevioException);

                LoggerManager.LogError(gartevioException, ErrorGroup.MsgComposition, ErrorLevel.CriticalError);

                outbox.Status = "error";
                switch (gartevioException.ErrorCode)
                {
                    case 1000003:
                    case 1001001:
                        outbox.Message = "INVALID_USER";
                        break;
                    case 1002002:
                        outbox.Message = "NO_DOCUMENT_ADDED";
                        break;
                    case 1002003:
                        outbox.Message = "SEND_MESSAGE_FAIL";
                        break;
                    default:
                        outbox.Message = "INTERNAL_ERROR " + gartevioException.Description;
                        break;
                }
            }
            catch (System.Exception exception)
            {
                // Unlike the MFP list handlers, other exceptions return their own Message text to
                // the caller.
                _log.ErrorFormat("Error: {0}", exception);

                LoggerManager.LogError(exception, ErrorGroup.MsgComposition, ErrorLevel.CriticalError);

                outbox.Status = "error";
                outbox.Message = exception.Message;
            }
            finally
            {
                // Runs after success and failure alike. Empty entries are skipped, and each file
                // is deleted only after CheckIfTempDocExists reports it present.
                foreach (var path in tempFilePaths.Where(x => !String.IsNullOrEmpty(x)))
                {
                    if (globalManager.CheckIfTempDocExists(path))
                    {
                        globalManager.DeleteTempDoc(path);
                    }
                }
            }

            return outbox;
        }

    }

}
