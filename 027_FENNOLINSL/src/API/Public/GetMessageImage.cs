/*
 * Fetches a page image of a message as raw bytes. The validator requires a non-empty MessageID.
 * The handler transforms that ID and passes it, with the transaction sequence, page and width, to
 * the SDK manager, returning the bytes in FileByte. Exceptions are logged and mapped to an error
 * status with a short code, using the same code table as message approval.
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
    public class GetMessageImageValidator : AbstractValidator<GetMessageImageRequestModel>
    {
        public GetMessageImageValidator()
        {
            RuleFor(x => x.MessageID).NotEmpty();
        }
    }

    public sealed class GetMessageImage : IRequestHandler<GetMessageImageRequestModel, ResponseModel<GetMessageImageResponseModel>>
    {
        private readonly ISDKManager _manager;
        /// <summary>
        /// Awaited per request to convert the incoming MessageID before it reaches GetMessageImage.
        /// </summary>
        private readonly IMessageIdTransformer _transformer;

        public GetMessageImage(ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<GetMessageImageResponseModel>> Handle(GetMessageImageRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<GetMessageImageResponseModel> response = new ResponseModel<GetMessageImageResponseModel>();
            string code = "";

            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                byte[] img = _manager.GetMessageImage(await _transformer.Transform(request.MessageID), request.XsactSeq, request.Page, request.Width);

                // A null result is not treated as an error; the response then returns with Data,
                // Status and Message still at their defaults.
                if (img != null)
                {
                    response.Data = new GetMessageImageResponseModel() { FileByte = img };
                    response.Status = "success";
                    response.Message = "Retrieved message thumbnail successful.";
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                _log.ErrorFormat("Error: {0}", gartevioEx);
                LoggerManager.LogError(gartevioEx, ErrorGroup.System, ErrorLevel.Internal);

                // Code 5001008 returns the exception's Description as the message, and any code
                // not listed becomes INTERNAL_ERROR.
                switch (gartevioEx.ErrorCode)
                {
                    case 5001001:
                        code = "NOT_MESSAGE_OWNER";
                        break;
                    case 5001002:
                        code = "MESSAGE_NOT_FOUND";
                        break;
                    case 5004001:
                        code = "TRANSACTION_NOT_FOUND";
                        break;
                    case 5001008:
                        code = gartevioEx.Description;
                        break;
                    default:
                        code = "INTERNAL_ERROR";
                        break;
                }

                response.Status = "error";
                response.Message = code;
            }
            catch (System.Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.System, ErrorLevel.Internal);
                // Non-GARTEVIO exceptions never expose their text; the caller sees only
                // INTERNAL_ERROR, while the details go to both logs.
                code = "INTERNAL_ERROR";
                response.Status = "error";
                response.Message = code;
            }

            return response;
        }

        /// <summary>
        /// One shared logger for the class, used for the debug and error lines.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(GetMessageImage));
    }

}
