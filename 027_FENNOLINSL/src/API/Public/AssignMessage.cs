/*
 * Handles a public assign-message request. The validator requires a message id and usernames. The
 * handler turns the incoming id into a numeric message id, then asks the SDK manager to perform
 * the assign action for the given usernames and owner. A transformed id of zero stops before the
 * manager is called and returns an INVALID_MESSAGE_ID error. Failures in the try block are caught
 * and mapped to a status, a short message code and, where available, detail in Data, so Handle
 * returns a response instead of throwing them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FluentValidation;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using log4net;
using MediatR;

namespace FENNOLIN.SL.API.Public
{
    public class AssignMessageValidator : AbstractValidator<PubAssignMessageRequestModel>
    {
        public AssignMessageValidator()
        {
            // NotEmpty rejects a null or empty value, so a request without a message id or without
            // usernames fails validation.
            RuleFor(x => x.MessageID).NotEmpty();
            RuleFor(x => x.Usernames).NotEmpty();
        }
    }

    public sealed class AssignMessage : IRequestHandler<PubAssignMessageRequestModel, ResponseModel<string>>
    {
        /// <summary>
        /// Action code handed to PerformMsgAction to select the assign action; the forward and
        /// retry handlers pass their own codes through the same call.
        /// </summary>
        private const int MSG_ASSIGN = 5;

        private static readonly ILog _log = LogManager.GetLogger(typeof(AssignMessage));
        private readonly ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;
        
        public AssignMessage(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<string>> Handle(PubAssignMessageRequestModel request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<string>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                var messageID = await _transformer.Transform(request.MessageID);
                // A zero id skips the manager entirely, and the response carries
                // INVALID_MESSAGE_ID with no Data.
                if (messageID == 0)
                {
                    var messageStr = "INVALID_MESSAGE_ID";
                    response.Status = "error";
                    response.Message = messageStr;
                }
                else
                {
                    // The string PerformMsgAction returns goes back to the caller in Data on
                    // success.
                    var service = _manager.PerformMsgAction(MSG_ASSIGN, messageID, request.Usernames, request.Owner);
                    response.Status = "success";
                    response.Data = service;
                    response.Message = "Message(s) assigned.";
                }
            }
            catch (GARTEVIOException ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                response.Data = ex.Description;
                response.Status = "error";
                var messageStr = "INTERNAL_ERROR";
                // Known error codes map to message codes, with two codes both giving INVALID_USER.
                // Any other code sets Message to an empty string, so the exception's Description
                // in Data is the only detail the caller gets.
                switch (ex.ErrorCode)
                {
                    case ApiErrorCode.E1001001:
                    case ApiErrorCode.E5000001:
                        messageStr = "INVALID_USER";
                        break;
                    case ApiErrorCode.E5001001:
                        messageStr = "NOT_MESSAGE_OWNER";
                        break;
                    case ApiErrorCode.E5001002:
                        messageStr = "MESSAGE_NOT_FOUND";
                        break;
                    case ApiErrorCode.E5001005:
                        messageStr = "ASSIGN_NOT_ALLOW";
                        break;
                    default:
                        messageStr = "";
                        break;
                }
                response.Message = messageStr;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                response.Status = "error";
                response.Data = ex.Message;
                response.Message = "INTERNAL_ERROR";
            }
            return response;
        }
    }
}
