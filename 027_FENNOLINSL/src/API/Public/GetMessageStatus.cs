/*
 * Fetches the status text of a single message. The public message ID is mapped to an internal ID,
 * the SDK manager returns the status string, and that string is wrapped unchanged in the response
 * data. Errors become fixed message codes, with only the ownership and not-found SDK codes told
 * apart.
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
    public sealed class GetMessageStatus : IRequestHandler<PubGetMessageStatusRequestModel, ResponseModel<GetMessageStatusResponseModel>>
    {
        private readonly ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;
        public GetMessageStatus(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<GetMessageStatusResponseModel>> Handle(
            PubGetMessageStatusRequestModel request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<GetMessageStatusResponseModel>();
            string message;
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                var actualMessageId = await _transformer.Transform(request.MessageID);
                // 0 from the transformer means unresolved. The manager is not called, and
                // INVALID_MESSAGE_ID is returned.
                if (actualMessageId != 0)
                {
                    // message holds the status text itself here. The response message is set
                    // separately to a fixed success sentence.
                    message = _manager.GetMessageStatus(actualMessageId);
                    response.Status = "success";
                    response.Data = new GetMessageStatusResponseModel() { Status = message };
                    response.Message = "Get message status successful.";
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
                response.Status = "error";
                // The user-validation codes that other handlers map to INVALID_USER are not listed
                // here, so they fall to INTERNAL_ERROR.
                switch (e.ErrorCode)
                {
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

                response.Message = message;
            }
            catch(Exception ex)
            {
                response.Status = "error";
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                response.Message = "INTERNAL_ERROR";
                // This early return yields the same response object the final return would.
                return response;
            }

            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof(GetMessageStatus));
    }
}
