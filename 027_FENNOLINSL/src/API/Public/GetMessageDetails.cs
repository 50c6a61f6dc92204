/*
 * Returns the full details of one message for a MediatR request. The public message ID is resolved
 * to an internal ID through the transformer, and the SDK manager then fetches the details together
 * with the request's owner ID. Unlike the sibling handlers in this folder, unmapped SDK errors and
 * unexpected exceptions pass their own description or message text back to the caller rather than
 * a fixed code.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FluentValidation;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.Log;
using log4net;
using MediatR;
using FENNOLIN.SL.Context;

namespace FENNOLIN.SL.API.Public
{
    public sealed class GetMessageDetails : IRequestHandler<PubGetMessageDetailsRequestModel, ResponseModel<MessageDetails2>>
    {
        private readonly ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;
        public GetMessageDetails(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<MessageDetails2>> Handle(
            PubGetMessageDetailsRequestModel request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<MessageDetails2>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                var actualMessageId = await _transformer.Transform(request.MessageID);
                // An ID of 0 from the transformer is treated as unresolved. The manager is not
                // called, and only Message is set to INVALID_MESSAGE_ID.
                if (actualMessageId != 0)
                {
                    // MsgOwnerID from the request is passed through unchanged alongside the
                    // resolved internal ID.
                    MessageDetails2 messageDetails = _manager.GetMessageDetail(actualMessageId, request.MsgOwnerID);
                    response.Status = "success";
                    response.Data = messageDetails;
                    response.Message = "Get message details successful.";
                }
                else
                {
                    response.Message = "INVALID_MESSAGE_ID";
                }
            }
            catch (GARTEVIOException e)
            {
                _log.ErrorFormat("Error: {0}", e);
                LoggerManager.LogError(e, ErrorGroup.Api, ErrorLevel.Error);
                response.Status = "error";
                // This handler maps more SDK codes than the others. Besides the user, ownership
                // and not-found codes, it recognises folder, in-process, admin-role, admin and
                // domain codes (5001007, 5001003, 2000002, 5000002, 2012006). Any other code
                // returns the exception's Description text as the message.
                switch (e.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        response.Message = "INVALID_USER";
                        break;
                    case 5001001:
                        response.Message = "NOT_MESSAGE_OWNER";
                        break;
                    case 5001002:
                        response.Message = "MESSAGE_NOT_FOUND";
                        break;
                    case 5001007:
                        response.Message = "FOLDER_NOT_FOUND";
                        break;
                    case 5001003:
                        response.Message = "MESSAGE_IN_PROCESS";
                        break;
                    case 2000002:
                        response.Message = "NON_ADMIN_ROLE";
                        break;
                    case 5000002:
                        response.Message = "INVALID_ADMIN";
                        break;
                    case 2012006:
                        response.Message = "INVALID_DOMAIN";
                        break;
                    default:
                        response.Message = e.Description;
                        break;
                }
            }
            catch(Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                response.Status = "error";
                // Unexpected exceptions return their raw Message text as the response message, not
                // a fixed code like INTERNAL_ERROR.
                response.Message = ex.Message;
            }

            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof (GetMessageDetails));
    }
}
