/*
 * Looks up message details by a user-side message number instead of a transformed message ID. The
 * request's UserMsgId string is parsed as a long and passed straight to the SDK manager. Success
 * fills the response envelope with the details. A parse failure gives INVALID_MESSAGE_ID. Thrown
 * errors become fixed codes, with only the ownership and not-found SDK codes told apart.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.Log;
using log4net;
using MediatR;
using FENNOLIN.SL.Context;

namespace FENNOLIN.SL.API.Public
{
    public sealed class GetMessageDetailsByUserMsgId : IRequestHandler<PubGetMessageDetailsByUserMsgIdRequestModel, ResponseModel<MessageDetails2>>
    {
        private readonly ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;
        public GetMessageDetailsByUserMsgId(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<MessageDetails2>> Handle(
            PubGetMessageDetailsByUserMsgIdRequestModel request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<MessageDetails2>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                long actualMessageId;
                // No ID transformer is used here. A value such as "12345" parses to 12345, while
                // "12a", or a number beyond long's range, fails TryParse and yields
                // INVALID_MESSAGE_ID.
                if(long.TryParse(request.UserMsgId, out actualMessageId))
                {
                    MessageDetails2 messageDetails = _manager.GetMessageDetailByUserMsgId(actualMessageId);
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
                // Only 5001001 and 5001002 get specific codes. Every other SDK error, including
                // the user-validation codes other handlers map to INVALID_USER, becomes
                // INTERNAL_ERROR.
                switch (e.ErrorCode)
                {
                    case 5001001:
                        response.Message = "NOT_MESSAGE_OWNER";
                        break;
                    case 5001002:
                        response.Message = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        response.Message = "INTERNAL_ERROR";
                        break;
                }
            }
            catch(Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                response.Status = "error";
                response.Message = "INTERNAL_ERROR";
            }

            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof (GetMessageDetails));
    }
}
