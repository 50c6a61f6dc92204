/*
 * Retries a failed message. The validator requires a message id. The handler transforms the id,
 * rejects zero with INVALID_MESSAGE_ID, and otherwise asks the SDK manager to perform the retry
 * action with no usernames and no owner. On success, the string returned by PerformMsgAction goes
 * back in Data. Only NOT_MESSAGE_OWNER and MESSAGE_NOT_FOUND are mapped here, so the two codes the
 * other handlers map to INVALID_USER give INTERNAL_ERROR.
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
    public class RetryFailedMessegeValidate : AbstractValidator<PubRetryFailedRequestModel>
    {
        public RetryFailedMessegeValidate()
        {
            RuleFor(x => x.MessageID).NotEmpty();
            
        }
    }

    public sealed class RetryFailedMessege : IRequestHandler<PubRetryFailedRequestModel, ResponseModel<string>>
    {
        /// <summary>
        /// Action code for PerformMsgAction. Its value matches MSG_READ in the read handler, but
        /// that constant goes to MarkMessage, a different call.
        /// </summary>
        private const int MSG_RETRY = 2;

        private static readonly ILog _log = LogManager.GetLogger(typeof(RetryFailedMessege));
        private readonly ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;

        public RetryFailedMessege(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<string>> Handle(PubRetryFailedRequestModel request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<string>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                var messageID = await _transformer.Transform(request.MessageID);
                if (messageID == 0)
                {
                    var messageStr = "INVALID_MESSAGE_ID";
                    response.Status = "error";
                    response.Message = messageStr;
                }
                else
                {
                    // Both casts give the null literals their parameter types, since a retry
                    // passes neither usernames nor an owner.
                    var service = _manager.PerformMsgAction(MSG_RETRY, messageID, (string[])null, (string)null);
                    response.Status = "success";
                    response.Data = service;
                    response.Message = "Retry failed message successful.";
                }
            }
            catch (GARTEVIOException ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                var messageStr = "INTERNAL_ERROR";
                // Only two codes are mapped; every other code keeps INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case ApiErrorCode.E5001001:
                        messageStr = "NOT_MESSAGE_OWNER";
                        break;
                    case ApiErrorCode.E5001002:
                        messageStr = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        break;
                }
                response.Status = "error";
                response.Message = messageStr;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                var messageStr = "INTERNAL_ERROR";

                response.Status = "error";
                response.Message = messageStr;
            }
            return response;
        }
    }
}
