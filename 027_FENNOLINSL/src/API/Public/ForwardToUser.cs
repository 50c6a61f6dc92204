/*
 * Handles a public forward-to-user request. After the message id is transformed to a numeric id,
 * the handler checks through the object retrieval service that the message exists. It then asks
 * the SDK manager to perform the forward action for the listed usernames, with no owner. Unlike
 * the assign handler, it discards the result of PerformMsgAction and never returns it in Data.
 * Every failure in the try block ends in an error response with Data set to an empty string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FluentValidation;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using log4net;
using MediatR;

namespace FENNOLIN.SL.API.Public
{
    public class ForwardToUserValidator : AbstractValidator<PubForwardToUserRequestModel>
    {
        public ForwardToUserValidator()
        {
            RuleFor(x => x.MessageID).NotEmpty();
            RuleFor(x => x.Usernames).NotEmpty();
        }
    }

    public sealed class ForwardToUser : IRequestHandler<PubForwardToUserRequestModel, ResponseModel<string>>
    {
        /// <summary>
        /// Action code passed to PerformMsgAction to select the forward action.
        /// </summary>
        private const int MSG_FORWARD = 4;

        private static readonly ILog _log = LogManager.GetLogger(typeof (RetryFailedMessege));
        private readonly ISDKManager _manager;
        public readonly IObjRetrieval _objRetrieval;
        private readonly IMessageIdTransformer _transformer;

        public ForwardToUser(ISDKManager manager, IObjRetrieval objRetrieval, IMessageIdTransformer transformer)
        {
            _objRetrieval = objRetrieval;
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<string>> Handle(PubForwardToUserRequestModel request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<string>();
            try
            {
                var messageID = await _transformer.Transform(request.MessageID);
                if (messageID == 0)
                {
                    var messageStr = "INVALID_MESSAGE_ID";
                    response.Status = "error";
                    response.Message = messageStr;
                }
                else
                {
                    // A missing message raises a plain Exception. The general catch turns it into
                    // INTERNAL_ERROR rather than MESSAGE_NOT_FOUND.
                    if (_objRetrieval.GetMessage(messageID, false) == null)
                    {
                        throw new Exception("No Message found");
                    }
                    // The owner argument is a typed null; the cast fixes the type of the null
                    // literal for this call.
                    _manager.PerformMsgAction(MSG_FORWARD, messageID, request.Usernames, (string)null);
                    response.Status = "success";
                    response.Message = "Forward to user successful.";
                }
                
            }
            catch (GARTEVIOException ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                response.Status = "error";
                response.Data = "";
                var messageStr = "INTERNAL_ERROR";
                // This uses the same code mapping as the assign handler, except that an unmapped
                // code puts the exception's Description into Message instead of Data.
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
                        messageStr = ex.Description;
                        break;
                }
                response.Message = messageStr;
            }
            catch (Exception ex)
            {
                // Any other exception, including the missing-message case above, gives
                // INTERNAL_ERROR without passing the exception text to the caller.
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                response.Status = "error";
                response.Data = "";
                response.Message = "INTERNAL_ERROR";
            }
            return response;
        }
    }
}
