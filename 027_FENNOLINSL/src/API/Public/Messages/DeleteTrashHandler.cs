/*
 * Deletes a batch of messages by their external ids and reports an outcome for each one. Each id
 * is first turned into a numeric id by the transformer. Zero means the id could not be resolved,
 * and it is reported as INVALID_MESSAGE_ID without calling the manager. Resolved ids go to
 * PerformMsgAction. Exceptions are caught per id and turned into fixed error words, so one failing
 * id does not stop the rest. The whole result is carried in Data, and the response's Status and
 * Message are left unset.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using FluentValidation;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Data;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using MediatR;

namespace FENNOLIN.SL.API.Public.Messages
{
    public class DeleteTrashValidator : AbstractValidator<DeleteTrashMessageRequestModel>
    {
        public DeleteTrashValidator()
        {
            // NotEmpty on the id collection rejects both a null list and a list with no entries.
            RuleFor(_ => _.MessageID).NotEmpty();
        }
    }

    public class DeleteTrashHandler : IRequestHandler<DeleteTrashMessageRequestModel, ResponseModel<ResponseMessageList>>
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(DeleteTrashHandler));
        private readonly ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;

        public DeleteTrashHandler(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<ResponseMessageList>> Handle(DeleteTrashMessageRequestModel request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<ResponseMessageList>();
            var responseMessageList = new ResponseMessageList {Messages = new List<ResponseMessage>()};

            // The authenticated user id is logged once per request, before any id is handled.
            _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

            // Each path through the loop body adds exactly one entry, so the list has one entry
            // per requested id, in request order. A duplicated id is processed and reported twice.
            foreach (var item in request.MessageID)
            {
                string errorResponse;
                try
                {
                    var id = await _transformer.Transform(item);
                    if (id != 0)
                    {
                        // If this call throws, the success entry below is skipped and the catch
                        // adds the error entry instead.
                        errorResponse = _manager.PerformMsgAction(1, id, null, null);

                        responseMessageList.Messages.Add(new ResponseMessage
                            {
                                Id = item,
                                Message = "Message deleted."
                            });
                    }
                    else
                    {
                        errorResponse = "INVALID_MESSAGE_ID";

                        responseMessageList.Messages.Add(new ResponseMessage
                            {
                                Id = item,
                                Message = errorResponse
                            });
                    }
                }
                catch (GARTEVIOException gartevioEx)
                {
                    _log.ErrorFormat("Error: {0}", gartevioEx);
                    LoggerManager.LogError(gartevioEx, ErrorGroup.Message, ErrorLevel.Error);

                    // Both 1001001 and 5000001 become INVALID_USER. Any code not listed becomes
                    // INTERNAL_ERROR, so the exception's own text never reaches the caller.
                    switch (gartevioEx.ErrorCode)
                    {
                        case 1001001:
                        case 5000001:
                            errorResponse = "INVALID_USER";
                            break;
                        case 5001001:
                            errorResponse = "NOT_MESSAGE_OWNER";
                            break;
                        case 5001002:
                            errorResponse = "MESSAGE_NOT_FOUND";
                            break;
                        case 5001003:
                            errorResponse = "MESSAGE_IN_PROCESS";
                            break;
                        default:
                            errorResponse = "INTERNAL_ERROR";
                            break;
                    }

                    responseMessageList.Messages.Add(new ResponseMessage
                        {
                            Id = item,
                            Message = errorResponse
                        });
                }
                catch (Exception ex)
                {
                    _log.ErrorFormat("Error: {0}", ex);
                    LoggerManager.LogError(ex, ErrorGroup.Message, ErrorLevel.Error);

                    // This also covers failures from the transformer, which runs inside the same
                    // try.
                    errorResponse = "INTERNAL_ERROR";

                    responseMessageList.Messages.Add(new ResponseMessage
                    {
                        Id = item,
                        Message = errorResponse
                    });
                }
            }

            response.Data = responseMessageList;

            return response;
        }
    }
}
