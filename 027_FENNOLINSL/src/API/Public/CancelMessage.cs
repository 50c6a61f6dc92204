/*
 * Cancels a single message for a MediatR request. The validator requires a MessageID. The handler
 * turns that id into a numeric one through the transformer, then asks the SDK manager to act on
 * it. Every outcome is folded into a ResponseModel rather than thrown. Success carries the
 * manager's string in Data. A zero id or any caught exception sets Status to "error" and puts a
 * fixed code in Message.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using log4net;
using MediatR;
using System;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public class CancelMessageValidator : AbstractValidator<CancelMessageRequestModel>
    {
        public CancelMessageValidator()
        {
            // NotEmpty on a string rejects null, empty and whitespace-only values.
            RuleFor(x => x.MessageID).NotEmpty();
        }
    }

    public sealed class CancelMessage : IRequestHandler<CancelMessageRequestModel, ResponseModel<string>>
    {
        private readonly BP.IF.ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;

        public CancelMessage(BP.IF.ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<string>> Handle(CancelMessageRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<string> response = new ResponseModel<string>();

            string result;
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                var messageId = await _transformer.Transform(request.MessageID);
                // A transformed id of 0 is treated as invalid: the manager is not called, Message
                // becomes INVALID_MESSAGE_ID and Data stays unset.
                if (messageId != 0)
                {
                    // The constant 3 is passed as the first argument together with the numeric id,
                    // and the returned string is copied into Data.
                    result = _manager.PerformMsgAction(3, messageId);
                    response.Status = "success";
                    response.Data = result;
                    response.Message = "Message(s) cancelled.";
                }
                else
                {
                    result = "INVALID_MESSAGE_ID";
                    response.Status = "error";
                    response.Message = result;
                }

            }
            catch (GARTEVIOException fx)
            {
                _log.ErrorFormat("Error: {0}", fx);
                LoggerManager.LogError(fx, ErrorGroup.VoximalApi, ErrorLevel.High);
                response.Status = "error";

                // Only three error codes get their own names. Every other code becomes
                // INTERNAL_ERROR rather than the exception's description.
                switch (fx.ErrorCode)
                {
                    #region Fax Message Code
                    case ExceptionCode.NotMessageOwner:
                        result = "NOT_MESSAGE_OWNER";
                        break;
                    case ExceptionCode.MessageNotFound:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    case ExceptionCode.MessageInvalidForCancel:
                        result = "CANCEL_NOT_ALLOW";
                        break;
                    #endregion
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
                response.Message = result;
            }
            catch (System.Exception ex)
            {
                // This general catch has to stay after the GARTEVIOException one, because C#
                // rejects a specific catch placed after a catch of its base type. Anything
                // reaching it is reported as INTERNAL_ERROR.
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.VoximalApi, ErrorLevel.High);
                response.Status = "error";
                result = "INTERNAL_ERROR";
                response.Message = result;
            }

            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof(CancelMessage));
    }
}
