/*
 * Validates and handles contact deletion requests. The validator gives FluentValidation one rule
 * on ContactID. The MediatR handler passes that ID to the SDK manager and wraps the outcome in a
 * ResponseModel<string>. Failures are not rethrown: they are logged and become an error status
 * with a message.
 */
using FluentValidation;
using FENNOLIN.BP;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public class DeleteContactRequestModelValidation : AbstractValidator<DeleteContactRequestModel>
    {
        public DeleteContactRequestModelValidation()
        {
            // NotEmpty fails when ContactID is null, empty or equal to its type's default value.
            RuleFor(x => x.ContactID).NotEmpty();
        }
    }
    public sealed class DeleteContact : IRequestHandler<DeleteContactRequestModel, ResponseModel<string>>
    {
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(DeleteContact));
        private readonly ISDKManager _manager;

        public DeleteContact(ISDKManager manager)
        {
            this._manager = manager;
        }

        /// <summary>
        /// Data is "Ok" only when the manager's DeleteContact returns without throwing. On any
        /// exception, Data keeps its default and Status is "error".
        /// </summary>
        public async Task<ResponseModel<string>> Handle(DeleteContactRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<string> result = new ResponseModel<string>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                _manager.DeleteContact(request.ContactID);

                result.Status = "success";
                result.Data = "Ok";
                result.Message = "Contact deleted.";
            }
            catch (FENNOLIN.GARTEVIOException e)
            {
                // Each failure is written twice: once to this class's log4net logger, and once to
                // LoggerManager under the UI group at Fatal level.
                _log.ErrorFormat("Error: {0}", e);
                LoggerManager.LogError(e, ErrorGroup.UI, ErrorLevel.Fatal);
                result.Status = "error";
                // The listed SDK error codes map to fixed uppercase message keys, and two codes
                // share INVALID_USER. For example, 9000002 yields USER_NOT_FOUND. Any code not
                // listed falls back to the exception's own Description.
                switch (e.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result.Message = "INVALID_USER";
                        break;
                    case 2000002:
                        result.Message = "NON_ADMIN_ROLE";
                        break;
                    case 2012006:
                        result.Message = "INVALID_DOMAIN";
                        break;
                    case 5000002:
                        result.Message = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        result.Message = "ADMIN_NOT_ALLOW";
                        break;
                    case 5000005:
                        result.Message = "INVALID_DOMAIN_NAME";
                        break;
                    case 9000002:
                        result.Message = "USER_NOT_FOUND";
                        break;
                    default:
                        result.Message = e.Description;
                        break;
                }
            }
            catch (System.Exception e)
            {
                _log.ErrorFormat("Error: {0}", e);
                LoggerManager.LogError(e, ErrorGroup.UI, ErrorLevel.Fatal);
                result.Status = "error";
                result.Message = "INTERNAL_ERROR";
            }

            return result;
        }
    }
}
