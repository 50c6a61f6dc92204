/*
 * Sends a new message for the authenticated user. The handler copies the request's trackings,
 * recipients, documents and agents into parallel arrays and logs the document details. It passes
 * these, with the sender and scheduling fields, to the SDK manager's SendMessage, and the returned
 * IDs fill the response. Temporary files mapped for uploaded documents are tracked in one list
 * that doubles as the path argument, and the finally block removes them through the global
 * manager. Exceptions are logged and turned into an error status, with known manager codes mapped
 * to fixed strings.
 */
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public sealed class SendMessage : IRequestHandler<PubSendMessageRequestModel, ResponseModel<SendMessageResponseModel>>
    {
        private readonly ISDKManager _manager;

        public SendMessage(ISDKManager manager)
        {
            _manager = manager;
        }

        public async Task<ResponseModel<SendMessageResponseModel>> Handle(PubSendMessageRequestModel request, CancellationToken cancellationToken)
        {
            IGlobalManager globalManager = BP.ProviderBP.CreateGlobalManager();  // need to use CreateGlobalManager instead of static class
            ResponseModel<SendMessageResponseModel> response = new ResponseModel<SendMessageResponseModel>();
            // Declared before the try so cleanup in finally sees every path mapped before a
            // failure. It is also the source of vActualPaths, so one list drives both the manager
            // call and the deletion.
            var missingTempFilePaths = new List<string>();

            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // Tracking Details
                string[] vLabel = new string[] { };
                string[] vVal = new string[] { };
                List<string> vLabelVal = new List<string>();
                List<string> vTrackVal = new List<string>();

                // Trackings, Recipients, Documents and Agents are iterated without null checks, so
                // a null collection raises an exception that the general catch reports with its
                // own message.
                foreach (var data in request.Message.Trackings)
                {
                    vLabelVal.Add(data.Label);
                    vTrackVal.Add(data.Value);
                }

                vLabel = vLabelVal.ToArray();
                vVal = vTrackVal.ToArray();

                // Recipient Details
                string[] vrecipient = new string[] { };
                string[] vcompany = new string[] { };
                string[] vaddress = new string[] { };
                bool[] vraw = new bool[] { };
                string[] vsubject = new string[] { };
                bool[] vSendNotify = null;
                bool[] vSelectedRecipient = null;
                List<string> vrecipientList = new List<string>();
                List<string> vcompanyList = new List<string>();
                List<string> vaddressList = new List<string>();
                List<bool> vrawList = new List<bool>();
                List<string> vsubjectList = new List<string>();
                List<bool> vSendNotifyList = new List<bool>();
                List<bool> vSelectedRecipientList = new List<bool>();

                foreach (var data in request.Message.Recipients)
                {
                    // A null Company is replaced on the request object itself, so the company
                    // array never carries null to the manager.
                    if (data.Company == null)
                    {
                        data.Company = string.Empty;
                    }

                    vrecipientList.Add(data.Name);
                    vcompanyList.Add(data.Company);
                    vaddressList.Add(data.Address);
                    vrawList.Add(data.RawFax);
                    // Unlike the delegate path, every recipient adds a subject entry, null or
                    // empty included, so the subject array has the same length as the recipient
                    // array. The two flag arrays are true exactly where NotifyAddress is
                    // non-empty.
                    vsubjectList.Add(data.NotifyAddress);
                    vSendNotifyList.Add(!string.IsNullOrEmpty(data.NotifyAddress));
                    vSelectedRecipientList.Add(!string.IsNullOrEmpty(data.NotifyAddress));
                }

                vrecipient = vrecipientList.ToArray();
                vcompany = vcompanyList.ToArray();
                vaddress = vaddressList.ToArray();
                vraw = vrawList.ToArray();
                vsubject = vsubjectList.ToArray();
                vSendNotify = vSendNotifyList.ToArray();
                vSelectedRecipient = vSelectedRecipientList.ToArray();

                // Document Details
                string[] vDocNames = new string[] { };
                string[] vActualPaths = new string[] { };
                object[] vAttachment = default(object[]);
                bool[] vMerge = new bool[] { };
                List<string> vDocNamesList = new List<string>();
                List<bool> vMergeList = new List<bool>();

                foreach (var data in request.Message.Documents)
                {
                    var mappedPath = globalManager.MapTempDocPath(data.Path);
                    vDocNamesList.Add(data.Name);
                    // Every document gets a slot: the mapped path when Path has non-whitespace
                    // text, otherwise an empty string. This keeps vActualPaths lined up by index
                    // with vDocNames and vMerge. Two documents, one with Path "x.pdf" and one
                    // without, give [mapped x.pdf, ""].
                    missingTempFilePaths.Add(string.IsNullOrEmpty(data.Path?.Trim()) ? "" : mappedPath);
                    vMergeList.Add(data.IsMerge);
                }

                vDocNames = vDocNamesList.ToArray();
                vActualPaths = missingTempFilePaths.ToArray();
                vMerge = vMergeList.ToArray();

                // Agents Details
                int[] vAgent = new int[] { };
                int[] vAgentType = new int[] { };
                int[] vAgentSelValue = new int[] { };
                List<int> vAgentList = new List<int>();
                List<int> vAgentTypeList = new List<int>();
                List<int> vAgentSelValueList = new List<int>();

                foreach (var data in request.Message.Agents)
                {
                    // All three fields must parse as int or the agent is skipped, which keeps the
                    // three agent arrays the same length. For example, Id "5", Type "1", Value ""
                    // is dropped.
                    if ((int.TryParse(data.Id, out int vAgen) && int.TryParse(data.Type, out int vAgenTyp) && int.TryParse(data.Value, out int vAgenSelVal)))
                    {
                        vAgentList.Add(vAgen);
                        vAgentTypeList.Add(vAgenTyp);
                        vAgentSelValueList.Add(vAgenSelVal);
                    }
                }

                vAgent = vAgentList.ToArray();
                vAgentType = vAgentTypeList.ToArray();
                vAgentSelValue = vAgentSelValueList.ToArray();

                // The null-coalescing fallbacks never apply here because the arrays were just
                // assigned from ToArray; UseDefaultCP is logged as the literal false.
                _log.Debug($"Document details - Name: {string.Join(",", vDocNames ?? new string[0])} | Path: {string.Join(",", vActualPaths ?? new string[0])} | IsMerge: {string.Join(",", vMerge ?? new bool[0])} | UseDefaultCP: {false} | Sender Name: {request.Message.SenderName}");

                var msg = _manager.SendMessage(
                    request.Message.SenderName,
                    request.Message.SenderCompName,
                    request.Message.Subject,
                    request.Message.Note,
                    request.Message.BillingCode,
                    request.Message.ScheduleDate,
                    request.Message.Priority,
                    request.Message.IsOnHold,
                    request.Message.MSS,
                    request.Message.MSF,
                    false,
                    false,
                    false,
                    vLabel,
                    vVal,
                    vrecipient,
                    vcompany,
                    vaddress,
                    vraw,
                    vsubject,
                    vSendNotify,
                    vSelectedRecipient,
                    vDocNames,
                    vActualPaths,
                    vAttachment,
                    vMerge,
                    vAgent,
                    vAgentType,
                    vAgentSelValue,
                    false);

                // The numeric MessageID is returned as a string, together with the manager's MID
                // and MessageNo.
                var messageId = msg.MessageID;
                response.Status = "success";
                response.Data = new SendMessageResponseModel { MessageID = messageId.ToString(), ID = msg.MID, MessageNo = msg.MessageNo };
                response.Message = "Send message successful.";
            }
            catch (GARTEVIOException gartevioEx)
            {
                _log.ErrorFormat("Error: {0}", gartevioEx);
                LoggerManager.LogError(gartevioEx, ErrorGroup.System, ErrorLevel.Internal);
                response.Status = "error";

                // Codes 1000003 and 1001001 both become INVALID_USER, and 1002013 passes the
                // exception's Description through. Any other code leaves Message unset, so the
                // caller sees only the error status.
                switch (gartevioEx.ErrorCode)
                {
                    case 1000003:
                    case 1001001:
                        response.Message = "INVALID_USER";
                        break;
                    case 1002002:
                        response.Message = "NO_DOCUMENT_ADDED";
                        break;
                    case 1002003:
                        response.Message = "SEND_MESSAGE_FAIL";
                        break;
                    case 1002013:
                        response.Message = gartevioEx.Description;
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.System, ErrorLevel.Internal);
                response.Status = "error";
                // Unlike the other handlers, this one returns the raw exception message to the
                // caller.
                response.Message = ex.Message;
            }
            finally
            {
                // Deletion goes through the global manager's existence check and delete rather
                // than File directly. Empty slots for documents without an uploaded path are
                // skipped.
                foreach (var path in missingTempFilePaths.Where(x => !string.IsNullOrEmpty(x)))
                {
                    if (globalManager.CheckIfTempDocExists(path))
                    {
                        globalManager.DeleteTempDoc(path);
                    }
                }
            }


            return response;
        }

        /// <summary>
        /// One static logger per class, shared by all handler instances.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(SendMessage));
    }
}
