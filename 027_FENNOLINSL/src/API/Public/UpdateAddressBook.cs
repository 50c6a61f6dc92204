/*
 * Handles a MediatR request that updates an address book through the injected SDK manager. It
 * reports the outcome in a ResponseModel<bool> instead of throwing. A successful call sets status
 * "success" and Data true. A GARTEVIOException has its error code mapped to a fixed message key,
 * and any other exception becomes INTERNAL_ERROR; both are logged twice.
 */
using System;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public sealed class UpdateAddressBook : IRequestHandler<UpdateAddressBookRequestModel,ResponseModel<bool>>
    {
        private readonly ISDKManager _manager;

        /// <summary>
        /// The logger is static, so every handler instance shares one logger named after this type.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(UpdateAddressBook));

        public UpdateAddressBook(ISDKManager manager) {
            this._manager = manager;
        }

        public async Task<ResponseModel<bool>> Handle(
            UpdateAddressBookRequestModel request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<bool>();

            try
            {
                // The UID is logged before the update, so the attempt is traced even when the
                // update throws.
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                // If this call throws, the three success assignments below are skipped, so Data is
                // only set to true after the update returns.
                this._manager.UpdateAddrBook(request.BookID, request.AddressBookName);
                response.Status = "success";
                response.Data = true;
                response.Message = "Address book updated.";
            }
            catch (GARTEVIOException ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Application, ErrorLevel.Error);
                response.Status = "error";
                // For example, ErrorCode 5000001 gives "INVALID_USER", the same key as 1001001. A
                // code with no case, such as 1234, passes the exception's own Description through
                // as the message.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        response.Message = "INVALID_USER";
                        break;
                    case 9000002:
                        response.Message = "USER_NOT_FOUND";
                        break;
                    case 2000002:
                        response.Message = "NON_ADMIN_ROLE";
                        break;
                    case 2012006:
                        response.Message = "INVALID_DOMAIN";
                        break;
                    case 5000002:
                        response.Message = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        response.Message = "ADMIN_NOT_ALLOW";
                        break;
                    case 5000005:
                        response.Message = "INVALID_DOMAIN_NAME";
                        break;
                    default:
                        response.Message = ex.Description;
                        break;
                }

            }
            catch (Exception ex)
            {
                // Any other exception gets a fixed INTERNAL_ERROR, so no exception text reaches
                // the response. The GARTEVIOException catch must stay first, because C# rejects a
                // specific catch placed after a general one.
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Application, ErrorLevel.Error);
                response.Status = "error";
                response.Message = "INTERNAL_ERROR";
            }
            // Failures come back as a normal response with Status "error", so callers must check
            // Status rather than catch exceptions.
            return response;
        }


    }

}
