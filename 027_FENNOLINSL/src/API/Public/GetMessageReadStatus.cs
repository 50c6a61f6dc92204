/*
 * Answers whether a message has been read. The public message ID is resolved to an internal ID by
 * the transformer, the SDK manager is asked for the read flag, and the flag is returned as "Yes"
 * or "No". An unresolved ID, a known SDK error code or any other exception is reported as an error
 * status with a fixed message code.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using log4net;
using MediatR;
using FENNOLIN.SL.Context;

namespace FENNOLIN.SL.API.Public
{
    public sealed class GetMessageReadStatus : IRequestHandler<PubIsMessageReadRequestModel, ResponseModel<PubMessageReadStatus>>
    {
        private readonly ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;

        public GetMessageReadStatus(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<PubMessageReadStatus>> Handle(
            PubIsMessageReadRequestModel request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<PubMessageReadStatus>();
            string message = string.Empty;
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                var actualMessageId = await _transformer.Transform(request.MessageID);
                // A transformed ID of 0 is treated as invalid and answered with INVALID_MESSAGE_ID
                // without querying the manager.
                if (actualMessageId != 0)
                {
                    var isRead = _manager.IsMessageRead(actualMessageId);
                    response.Status = "success";
                    // true becomes "Yes" and false becomes "No"; the boolean itself is not
                    // exposed.
                    response.Data = new PubMessageReadStatus() { IsRead = isRead ? "Yes" : "No" };
                    response.Message = "Get message read status successful.";
                }
                else
                {
                    message = "INVALID_MESSAGE_ID";
                    response.Status = "error";
                    response.Message = message;
                }
            }
            catch (GARTEVIOException e)
            {
                _log.ErrorFormat("Error: {0}", e);
                LoggerManager.LogError(e, ErrorGroup.Api, ErrorLevel.Error);
                // Unlisted SDK codes fall back to INTERNAL_ERROR, so a new code shows up as a
                // generic error until a case is added here.
                switch (e.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        message = "INVALID_USER";
                        break;
                    case 5001001:
                        message = "NOT_MESSAGE_OWNER";
                        break;
                    case 5001002:
                        message = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        message = "INTERNAL_ERROR";
                        break;
                }

                response.Status = "error";
                response.Message = message;
            }
            catch(Exception ex)
            {
                // Non-SDK exceptions are logged in full, but their text is not returned. The
                // caller sees only INTERNAL_ERROR.
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                message = "INTERNAL_ERROR";
                response.Status = "error";
                response.Message = message;
            }

            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof (GetMessageReadStatus));
    }
}
