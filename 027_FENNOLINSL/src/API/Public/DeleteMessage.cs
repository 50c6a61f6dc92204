/*
 * Deletes one or more messages in one MediatR request and reports the outcome for each id
 * separately, so the whole batch does not fail together. The validator only demands a non-empty
 * MessageID collection. The handler walks the collection in order and converts each entry through
 * the transformer. It asks the SDK manager to act on non-zero ids and records one ResponseMessage
 * per entry. Errors are caught per id, so a failure on one entry still lets the remaining ids be
 * processed.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public class DeleteMessageValidator : AbstractValidator<PubDeleteMessageRequestModel>
    {
        public DeleteMessageValidator()
        {
            // On a collection, NotEmpty fails for null or for a collection with no elements. It
            // does not inspect the individual ids.
            RuleFor(x => x.MessageID).NotEmpty();
        }
    }

    public sealed class DeleteMessage : IRequestHandler<PubDeleteMessageRequestModel, ResponseModel<ResponseMessageList>>
    {
        private readonly BP.IF.ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;

        public DeleteMessage(BP.IF.ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<ResponseMessageList>> Handle(PubDeleteMessageRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<ResponseMessageList> response = new ResponseModel<ResponseMessageList>();
            List<ResponseMessage> responseMessage = new List<ResponseMessage>();
            ResponseMessageList responseMessageList = new ResponseMessageList();

            // This is logged once, outside the per-id try blocks. An exception raised here is
            // therefore not turned into a per-id entry and leaves the handler.
            _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

            // Each occurrence is handled on its own and in request order, so a duplicate id yields
            // its own entry. For ids a and b, where a transforms to 0 and b succeeds, Messages
            // becomes [{a, INVALID_MESSAGE_ID}, {b, Message deleted.}].
            foreach (string reqMessageID in request.MessageID)
            {
                string result;
                try
                {
                    var messageId = await _transformer.Transform(reqMessageID);
                    if (messageId != 0)
                    {
                        // The constant 1 is passed as the first argument. On success the entry
                        // carries the fixed text "Message deleted." and is keyed by the id as the
                        // caller sent it, not the numeric one.
                        result = _manager.PerformMsgAction(1, messageId);
                        responseMessage.Add(new ResponseMessage { Id = reqMessageID, Message = "Message deleted." });
                    }
                    else
                    {
                        result = "INVALID_MESSAGE_ID";
                        responseMessage.Add(new ResponseMessage { Id = reqMessageID, Message = result });
                    }
                }
                catch (GARTEVIOException fx)
                {
                    _log.ErrorFormat("Error: {0}", fx);
                    LoggerManager.LogError(fx, ErrorGroup.VoximalApi, ErrorLevel.High);

                    // Besides the owner, not-found and in-process codes, InvalidUser and
                    // InvalidAccount both map to INVALID_USER. Any other code becomes
                    // INTERNAL_ERROR.
                    switch (fx.ErrorCode)
                    {
                        #region Comman Error Code
                        case ExceptionCode.InvalidUser:
                        case ExceptionCode.InvalidAccount:
                            result = "INVALID_USER";
                            break;
                        #endregion
                        #region Fax Message Code
                        case ExceptionCode.NotMessageOwner:
                            result = "NOT_MESSAGE_OWNER";
                            break;
                        case ExceptionCode.MessageNotFound:
                            result = "MESSAGE_NOT_FOUND";
                            break;
                        case ExceptionCode.MessageInProcess:
                            result = "MESSAGE_IN_PROCESS";
                            break;
                        #endregion
                        default:
                            result = "INTERNAL_ERROR";
                            break;
                    }
                    responseMessage.Add(new ResponseMessage { Id = reqMessageID, Message = result });
                }
                catch (System.Exception ex)
                {
                    _log.ErrorFormat("Error: {0}", ex);
                    LoggerManager.LogError(ex, ErrorGroup.VoximalApi, ErrorLevel.High);
                    result = "INTERNAL_ERROR";
                    responseMessage.Add(new ResponseMessage { Id = reqMessageID, Message = result });
                }
            }

            // Status and the top-level Message are not set anywhere in this handler, so outcomes
            // can only be read per id from Data.
            responseMessageList.Messages = responseMessage;
            response.Data = responseMessageList;
            
            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof(DeleteMessage));
    }
}
