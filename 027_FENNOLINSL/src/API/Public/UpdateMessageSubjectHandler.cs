/*
 * MediatR handler that changes a message's subject. It first converts the incoming message ID
 * through the transformer. A result of zero is rejected as INVALID_MESSAGE_ID without calling the
 * manager. Otherwise the manager's boolean result becomes Data with a success status. Exceptions
 * are logged and turned into an error status with an error code string, in the same way as the
 * search handler.
 */
using FENNOLIN.BP.IF;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using log4net;
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace FENNOLIN.SL.API.Public
{
    public sealed class UpdateMessageSubjectHandler : IRequestHandler<UpdateMessageSubject, ResponseModel<bool>>
    {
        private readonly ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;
        public UpdateMessageSubjectHandler(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<bool>> Handle(UpdateMessageSubject request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<bool>();
            var errorCode = "";

            try
            {
                var msgId = await _transformer.Transform(request.MessageId);
                // Zero is how a failed ID conversion shows up here, so the handler returns early
                // and never reaches the manager.
                if (msgId == 0)
                {
                    response.Message = "INVALID_MESSAGE_ID";
                    response.Status = "error";
                    return response;
                }

                // The manager's return value is passed through as Data. The status is "success"
                // whether that value is true or false.
                var ret = _manager.UpdateMessageSubject(msgId, request.Value);
                response.Data = ret;
                response.Status = "success";
                response.Message = "Message subject, has been updated successfully.";
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(ex, FENNOLIN.Log.ErrorGroup.APIPublic, ErrorLevel.Error);
                var errCode = ex.ErrorCode;

                // A schedule-date error returns its description as the message; unlisted codes
                // become INTERNAL_ERROR.
                switch (errCode)
                {
                    case ErrorCodes.AUTHUSER_NOT_MSG_OWNER:
                        errorCode = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.MESSAGE_NOT_FOUND:
                        errorCode = "MESSAGE_NOT_FOUND";
                        break;
                    case ErrorCodes.TRANSACTION_NOT_FOUND:
                        errorCode = "TRANSACTION_NOT_FOUND";
                        break;
                    case ErrorCodes.AUTHUSER_INVALID_SCHEDULE_DATE:
                        errorCode = ex.Description;
                        break;
                    default:
                        errorCode = "INTERNAL_ERROR";
                        break;
                }
                response.Status = "error";
                response.Message = errorCode;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(ex, FENNOLIN.Log.ErrorGroup.APIPublic, ErrorLevel.Error);
                errorCode = "INTERNAL_ERROR";
                response.Status = "error";
                response.Message = errorCode;
            }


            return response;
        }
    }
}
