/*
 * Sets a message's read state for the SDK manager's authenticated user. The request id is
 * transformed to a numeric id and zero is rejected with INVALID_MESSAGE_ID. Otherwise IsRead picks
 * either the read or the unread flag for a single MarkMessage call. Errors map to message codes
 * the same way as in the downloaded handler, and Data is never set. No validator is declared here
 * for this request type.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using log4net;
using MediatR;

namespace FENNOLIN.SL.API.Public
{
    /// <summary>
    /// Handler to mark message as read.
    /// </summary>
    public sealed class MarkMessageAsRead : IRequestHandler<PubMarkMessageAsReadRequestModel, ResponseModel<string>>
    {
        /// <summary>
        /// Flags for MarkMessage; each request sends only one of the two, chosen by IsRead.
        /// </summary>
        private const int MSG_READ = 2;
        private const int MSG_UNREAD = 3;

        private static readonly ILog _log = LogManager.GetLogger(typeof(MarkMessageAsRead));
        private readonly ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;
        
        public MarkMessageAsRead(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<string>> Handle(PubMarkMessageAsReadRequestModel request, CancellationToken cancellationToken)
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
                    // IsRead true sends MSG_READ and false sends MSG_UNREAD. Both branches report
                    // success with a message naming the state chosen.
                    if (request.IsRead)
                    {
                        _manager.MarkMessage(messageID, MSG_READ);
                        response.Status = "success";
                        response.Message = "Mark message as read successful.";
                    }
                    else
                    {
                        _manager.MarkMessage(messageID, MSG_UNREAD);
                        response.Status = "success";
                        response.Message = "Mark message as unread successful.";
                    }

                }
            }
            catch (GARTEVIOException ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);

                var messageStr = "INTERNAL_ERROR";
                // INVALID_USER covers two codes. Codes not listed keep INTERNAL_ERROR, the same
                // value the general catch below uses.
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
                // Exceptions from Transform or MarkMessage that are not GARTEVIOException end
                // here.
                _log.ErrorFormat("[Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                var messageStr = "INTERNAL_ERROR";

                response.Status = "error";
                response.Message = messageStr;
                
            }
            return response;
        }
    }
}
