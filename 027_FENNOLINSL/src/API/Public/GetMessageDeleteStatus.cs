/*
 * Handles a MediatR request asking whether a message is deleted. The caller's message ID is first
 * mapped to an internal numeric ID by the injected transformer. The SDK manager is then queried,
 * and its boolean answer is returned as "Yes" or "No" inside a response envelope. SDK errors and
 * any other exception are caught, logged, and turned into an error status with a fixed message
 * code instead of escaping to the caller.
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
    public sealed class GetMessageDeleteStatus : IRequestHandler<PubIsMessageDeletedRequestModel, ResponseModel<PubMessageDeleteStatus>>
    {
        private readonly ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;

        public GetMessageDeleteStatus(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }
        public async Task<ResponseModel<PubMessageDeleteStatus>> Handle(
            PubIsMessageDeletedRequestModel request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<PubMessageDeleteStatus>();
            string message;
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                var actualMessageId = await _transformer.Transform(request.MessageID);
                // A transformed ID of 0 is treated as unresolvable. That case gets
                // INVALID_MESSAGE_ID without calling the SDK manager.
                if (actualMessageId != 0)
                {
                    var isDeleted = _manager.IsMessageDeleted(actualMessageId);
                    // bool.ToString() yields "True" or "False", so the next line turns true into
                    // "Yes" and false into "No".
                    message = isDeleted.ToString();
                    message = message == "True" ? "Yes" : "No";
                    response.Status = "success";
                    response.Data = new PubMessageDeleteStatus() { IsDeleted = message };
                    response.Message = "Get message delete status successful.";
                }
                else
                {
                    response.Status = "error";
                    response.Message = "INVALID_MESSAGE_ID";
                }
            }
            catch (GARTEVIOException e)
            {
                _log.ErrorFormat("Error: {0}", e);
                LoggerManager.LogError(e, ErrorGroup.Api, ErrorLevel.Error);
                // Known SDK codes become stable message codes: 1001001 and 5000001 both mean
                // INVALID_USER. Any code not listed falls back to INTERNAL_ERROR.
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
                // Other exceptions are logged in full, but their text is not returned. The caller
                // sees only INTERNAL_ERROR.
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                message = "INTERNAL_ERROR";
                response.Status = "error";
                response.Message = message;
            }

            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof (GetMessageDeleteStatus));
    }
}
