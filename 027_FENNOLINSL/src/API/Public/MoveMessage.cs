/*
 * Moves one message into a named folder. The validator requires a message id and a folder name.
 * The handler passes the transformed message id and the folder name to the SDK manager's
 * MoveMessage. The transformed id is passed on without the zero check the other message handlers
 * make. Error codes map to message codes, including two that only this handler recognises:
 * FOLDER_NOT_FOUND and MESSAGE_IN_PROCESS.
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
    /// Valdiator to move message to another folder.
    /// </summary>
    public class MoveMessageValidator : AbstractValidator<MoveMessageRequestModel>
    {
        public MoveMessageValidator()
        {
            RuleFor(x => x.MessageID).NotEmpty();
            // FolderName must be non-empty; the handler itself does not recheck it before calling
            // MoveMessage.
            RuleFor(x => x.FolderName).NotEmpty();
        }
    }

    /// <summary>
    /// Handler to move message to another folder.
    /// </summary>
    public sealed class MoveMessage : IRequestHandler<MoveMessageRequestModel, ResponseModel<string>>
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(MoveMessage));
        private readonly ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;

        public MoveMessage(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<string>> Handle(MoveMessageRequestModel request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<string>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                // Transform is awaited inside the argument list, so a failure there is caught by
                // the same handlers as a failure in MoveMessage.
                _manager.MoveMessage(await _transformer.Transform(request.MessageID), request.FolderName);
                response.Status = "success";
                response.Message = "Move message successful.";
            }
            catch (GARTEVIOException ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);

                var messageStr = "INTERNAL_ERROR";
                // Codes not listed here give INTERNAL_ERROR, and so do exceptions of other types,
                // handled in the next catch.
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
                    case ApiErrorCode.E5001007:
                        messageStr = "FOLDER_NOT_FOUND";
                        break;
                    case ApiErrorCode.E5001003:
                        messageStr = "MESSAGE_IN_PROCESS";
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
