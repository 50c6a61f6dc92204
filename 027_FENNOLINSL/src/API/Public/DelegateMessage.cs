/*
 * Delegates a message on a user's behalf. The validator checks the request shape, and the handler
 * then flattens the nested recipients, documents, trackings and agents into parallel arrays. It
 * passes those arrays, with the message header fields, to the SDK manager's DelegateMessage call,
 * and the returned message's ID, MID and MessageNo fill the response. Temporary document files
 * mapped during the call are recorded in a list that the finally block deletes whatever the
 * outcome. Exceptions are logged and turned into an error status with a code string.
 */
using FluentValidation;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public class DelegateMessageValidator : AbstractValidator<PubDelegateMessageModel>
    {
        public DelegateMessageValidator()
        {
            RuleFor(x => x.Message).NotNull();
            // Every nested rule sits inside this When, so a null Message reports only the NotNull
            // failure above instead of throwing while evaluating Message.Username or Recipients.
            When(x => x.Message != null, () => {
            RuleFor(_ => _.Message.Username).NotEmpty();
            RuleFor(x => x.Message.Recipients).NotNull();
            // The per-item checks carry their own When, so they are skipped when Recipients is
            // null; the NotNull rule above already reports that case.
            RuleForEach(x => x.Message.Recipients).Must(x => { return !string.IsNullOrEmpty(x.Address); }).WithMessage("Recipients Address must not be empty or Null").When(x => { return x.Message.Recipients != null; });
            RuleForEach(x => x.Message.Recipients).Must(x => { return !string.IsNullOrEmpty(x.Name); }).WithMessage(", Recipients Name must not be empty or Null").When(x => { return x.Message.Recipients != null; });
            RuleFor(_ => _.Message.Documents).NotNull();
            RuleForEach(_ => _.Message.Documents).Must(x =>
            {
                // A document flagged IsMerge passes only with a null or empty Path. For example,
                // IsMerge true with Path "a.pdf" fails with the cover page message, while IsMerge
                // false passes whatever the Path.
                return !x.IsMerge || (x.IsMerge && String.IsNullOrEmpty(x.Path));
            }).WithMessage("Cover page does not support file upload").When(x =>
            {
                return x.Message.Documents != null;
            });
            });
        }
    }

    public sealed class DelegateMessage : IRequestHandler<PubDelegateMessageModel, ResponseModel<DelegateMessageResponseModel>>
    {
        private readonly ISDKManager _manager;

        public DelegateMessage(ISDKManager manager)
        {
            _manager = manager;
        }

        public async Task<ResponseModel<DelegateMessageResponseModel>> Handle(PubDelegateMessageModel request, CancellationToken cancellationToken)
        {
            IGlobalManager globalManager = BP.ProviderBP.CreateGlobalManager();  // need to use CreateGlobalManager instead of static class
            ResponseModel<DelegateMessageResponseModel> response = new ResponseModel<DelegateMessageResponseModel>();
            string code = "";
            // Declared outside the try so the finally block can still delete mapped temp files
            // when the manager call or a later step throws.
            var missingTempFilePaths = new List<string>();

            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // Tracking Details
                List<string> vLabelVal = new List<string>();
                List<string> vTrackVal = new List<string>();

                // Trackings and Agents may be null and are then sent as empty arrays. Recipients
                // and Documents are read without a null check, so a null there ends in the general
                // catch as INTERNAL_ERROR.
                if (request.Message.Trackings != null)
                {
                    foreach (var data in request.Message.Trackings)
                    {
                        vLabelVal.Add(data.Label);
                        vTrackVal.Add(data.Value);
                    }
                }

                // Recipient Details  
                string[] vSenderAddr = null;
                List<string> vrecipientList = new List<string>();
                List<string> vaddressList = new List<string>();
                List<bool> vrawList = new List<bool>();
                List<string> vsubjectList = new List<string>();
                List<bool> vSendNotifyList = new List<bool>();
                List<bool> vSelectedRecipientList = new List<bool>();

                foreach (var data in request.Message.Recipients)
                {
                    vrecipientList.Add(data.Name);
                    vaddressList.Add(data.Address);
                    vrawList.Add(data.RawFax);
                    // A recipient adds to the subject list only when it has a NotifyAddress. Both
                    // flag lists get one entry per recipient, true exactly when NotifyAddress is
                    // non-empty.
                    if (!string.IsNullOrEmpty(data.NotifyAddress))
                        vsubjectList.Add(data.NotifyAddress);
                    vSendNotifyList.Add(!string.IsNullOrEmpty(data.NotifyAddress));
                    vSelectedRecipientList.Add(!string.IsNullOrEmpty(data.NotifyAddress));
                }

                // Document Details
                object[] vAttachment = null;
                List<string> vDocNamesList = new List<string>();
                List<bool> vMergeList = new List<bool>();

                foreach (var data in request.Message.Documents)
                {
                    // MapTempDocPath is called for every document, but the mapped path is kept
                    // only when Path has non-whitespace text. Otherwise an empty string holds the
                    // slot, so paths stay index-aligned with names and merge flags. For document A
                    // with Path "x.pdf" and cover page B with no Path, the list becomes [mapped
                    // x.pdf, ""].
                    var mappedPath = globalManager.MapTempDocPath(data.Path);
                    vDocNamesList.Add(data.Name);
                    missingTempFilePaths.Add(string.IsNullOrEmpty(data.Path?.Trim()) ? "" : mappedPath);
                    vMergeList.Add(data.IsMerge);
                }

                // Agents Details
                List<int> vAgentList = new List<int>();
                List<int> vAgentTypeList = new List<int>();
                List<int> vAgentSelValueList = new List<int>();

                if (request.Message.Agents != null)
                {
                    foreach (var data in request.Message.Agents)
                    {
                        // An agent is kept only when Id, Type and Value all parse as int, so the
                        // three agent arrays always have equal length. An entry with Value "abc"
                        // is dropped entirely.
                        if ((int.TryParse(data.Id, out int vAgen) && int.TryParse(data.Type, out int vAgenTyp) && int.TryParse(data.Value, out int vAgenSelVal)))
                        {
                            vAgentList.Add(vAgen);
                            vAgentTypeList.Add(vAgenTyp);
                            vAgentSelValueList.Add(vAgenSelVal);
                        }
                    }
                }

                // Delegate Message
                var msg = _manager.DelegateMessage(
                    request.Message.Username,
                    request.Message.SenderName,
                    request.Message.SenderCompName ?? "",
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
                    vLabelVal.ToArray(),
                    vTrackVal.ToArray(),
                    vrecipientList.ToArray(),
                    vSenderAddr,
                    vaddressList.ToArray(),
                    vrawList.ToArray(),
                    vsubjectList.ToArray(),
                    vSendNotifyList.ToArray(),
                    vSelectedRecipientList.ToArray(),
                    vDocNamesList.ToArray(),
                    missingTempFilePaths.ToArray(),
                    vAttachment,
                    vMergeList.ToArray(),
                    vAgentList.ToArray(),
                    vAgentTypeList.ToArray(),
                    vAgentSelValueList.ToArray(),
                    false);

                // MessageID is returned both as the code and as a string in Data, alongside the
                // manager's MID and MessageNo.
                var messageId = msg.MessageID;
                code = messageId.ToString();
                response.Status = "success";
                response.Data = new DelegateMessageResponseModel { MessageID = messageId.ToString(), ID = msg.MID, MessageNo = msg.MessageNo };
                response.Message = "Delegate message successful.";
            }
            catch (GARTEVIOException gartevioEx)
            {
                _log.ErrorFormat("Error: {0}", gartevioEx);
                LoggerManager.LogError(gartevioEx, ErrorGroup.System, ErrorLevel.Internal);

                // Codes 1001001 and 1002002 share NO_DOCUMENT_ADDED. Unlisted codes pass the
                // exception's Description straight to the caller rather than a fixed code.
                switch (gartevioEx.ErrorCode)
                {
                    case 1001001:
                    case 1002002:
                        code = "NO_DOCUMENT_ADDED";
                        break;
                    case 5000001:
                        code = "INVALID_USER";
                        break;
                    case 5003001:
                        code = "INVALID_DELEGATOR";
                        break;

                    default:
                        code = gartevioEx.Description;
                        break;
                }

                response.Status = "error";
                response.Message = code;

            }
            catch (System.Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.System, ErrorLevel.Internal);
                // Any non-GARTEVIO exception becomes INTERNAL_ERROR, so the raw exception text is not
                // returned to the caller.
                code = "INTERNAL_ERROR";
                response.Status = "error";
                response.Message = code;
            }
            finally
            {
                // Runs after success and after either catch. Empty entries mark documents with no
                // uploaded path and are skipped, and only paths that currently exist as files are
                // deleted.
                foreach (var path in missingTempFilePaths.Where(x => !string.IsNullOrEmpty(x)))
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
            }


            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof(DelegateMessage));
    }
}
