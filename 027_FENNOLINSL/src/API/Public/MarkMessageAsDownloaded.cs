/*
 * Marks one message as downloaded for the SDK manager's authenticated user. The validator requires
 * a message id. The handler transforms the id to a numeric id, rejects zero with
 * INVALID_MESSAGE_ID, and otherwise calls MarkMessage with the downloaded flag. The success
 * message echoes the id as the caller sent it, not the transformed value. Errors are reported only
 * through Status and Message, and Data stays unset on every path.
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
    /// <summary>
    /// Validator to mark message as downloaded.
    /// </summary>
    public class MarkMessageAsDownloadedValidator : AbstractValidator<MarkMessageAsDownloadedRequestModel>
    {
        public MarkMessageAsDownloadedValidator()
        {
            RuleFor(x => x.MessageID).NotEmpty();
        }
    }

    /// <summary>
    /// Handler to mark message as downloaded.
    /// </summary>
    public sealed class MarkMessageAsDownloaded : IRequestHandler<MarkMessageAsDownloadedRequestModel, ResponseModel<string>>
    {
        /// <summary>
        /// Flag passed to MarkMessage; the read handler passes its own read and unread flags
        /// through the same call.
        /// </summary>
        private const int MSG_DOWNLOADED = 1;

        private static readonly ILog _log = LogManager.GetLogger(typeof(MarkMessageAsDownloaded));
        private readonly ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;

        public MarkMessageAsDownloaded(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<string>> Handle(MarkMessageAsDownloadedRequestModel request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<string>();
            try
            {
                // Logs the manager's authenticated user id at debug level before the id is
                // transformed, so each call can be tied to a user in the logs.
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
                    _manager.MarkMessage(messageID, MSG_DOWNLOADED);
                    response.Status = "success";
                    // For example, a request id of ABC gives "Message ABC mark as downloaded."
                    // even though the manager received the transformed number.
                    response.Message = string.Format("Message {0} mark as downloaded.", request.MessageID);
                }
            }
            catch (GARTEVIOException ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);

                var messageStr = "INTERNAL_ERROR";
                // Known error codes map to message codes. An unmapped code keeps the
                // INTERNAL_ERROR default, and so does any exception of another type, handled in
                // the next catch.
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
