/*
 * Handles a request to approve or disapprove one message. The validator requires a non-empty
 * MessageID. The handler transforms that ID and passes it, with the Approve flag and Notes, to the
 * SDK manager, then wraps the boolean result in a ResponseModel. Failures never propagate: both
 * catch blocks log the exception and turn it into an error status with a short code string.
 */
using FluentValidation;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.SL.Context;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public class ApproveMessageValidator : AbstractValidator<PubMessageApprovalRequestModel>
    {
        public ApproveMessageValidator()
        {
            RuleFor(x => x.MessageID).NotEmpty();
        }
    }

    public sealed class ApproveMessage : IRequestHandler<PubMessageApprovalRequestModel, ResponseModel<bool>>
    {
        private readonly ISDKManager _manager;
        /// <summary>
        /// Awaited once per request to turn the caller's MessageID into the value the manager's
        /// ApproveMessage takes.
        /// </summary>
        private readonly IMessageIdTransformer _transformer;

        public ApproveMessage(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<bool>> Handle(PubMessageApprovalRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<bool> response = new ResponseModel<bool>();
            string errorCode = "";

            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // Used only to build the success text; for example, Approve false gives "Message
                // has been disapproved successfully."
                string approvalMsg = request.Approve ? "approved" : "disapproved";

                // Transform completes before the manager call starts, so an exception from either
                // one lands in the same catch blocks below.
                bool res = _manager.ApproveMessage(await _transformer.Transform(request.MessageID), request.Approve, request.Notes);

                response.Data = res;
                response.Status = "success";
                response.Message = $"Message has been {approvalMsg} successfully.";
            }
            catch (GARTEVIOException gartevioEx)
            {
                _log.ErrorFormat("Error: {0}", gartevioEx);
                LoggerManager.LogError(gartevioEx, ErrorGroup.System, ErrorLevel.Internal);

                // Known codes map to fixed strings, and 5001008 returns the exception's own
                // Description instead. Any other code collapses to INTERNAL_ERROR. On every error
                // path, Data keeps its default of false.
                switch (gartevioEx.ErrorCode)
                {
                    case 5001001:
                        errorCode = "NOT_MESSAGE_OWNER";
                        break;
                    case 5001002:
                        errorCode = "MESSAGE_NOT_FOUND";
                        break;
                    case 5004001:
                        errorCode = "TRANSACTION_NOT_FOUND";
                        break;
                    case 5001008:
                        errorCode = gartevioEx.Description;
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
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.System, ErrorLevel.Internal);
                errorCode = "INTERNAL_ERROR";
                response.Status = "error";
                response.Message = errorCode;
            }

            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof(ApproveMessage));
    }

}
