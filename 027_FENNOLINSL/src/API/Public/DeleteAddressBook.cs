/*
 * Handles a delete-address-book request. The book id goes straight to the SDK manager, and on
 * return the response reports success with the fixed data string "Ok". Any exception is caught,
 * logged through log4net and LoggerManager, and becomes an error response, so callers always get a
 * response model back rather than an exception.
 */
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public sealed class DeleteAddressBook : IRequestHandler<DeleteAddressBookRequestModel,
        ResponseModel<string>>
    {
        public DeleteAddressBook(ISDKManager manager)
        {
            _manager = manager;
        }

        private readonly ISDKManager _manager;
        private static readonly ILog _log = LogManager.GetLogger(typeof(DeleteAddressBook));

        public async Task<ResponseModel<string>> Handle(DeleteAddressBookRequestModel request,
                                                        CancellationToken cancellationToken)
        {
            ResponseModel<string> response = new ResponseModel<string>();

            try
            {
                // Unlike the other handlers here, this logs a fixed begin marker rather than the
                // authenticated user id.
                _log.Debug("[PUBLIC: DeleteAddressBook]Begin");

                // No return value is checked; success is reported exactly when this call returns
                // without throwing.
                _manager.DeleteAddrBook(request.AddressBookID);

                response.Status = "success";
                response.Data = "Ok";
                response.Message = "Address book deleted.";
            }
            catch (GARTEVIOException fe)
            {
                // This catch must stay ahead of the general one below, since C# rejects a catch
                // for a derived exception type placed after one for its base type.
                _log.ErrorFormat("Error: {0}", fe);

                LoggerManager.LogError(fe, ErrorGroup.Application,
                    ErrorLevel.ServiceLayer);

                response.Status = "error";

                // Codes outside the listed cases fall to the default, which passes the exception's
                // Description through as the message.
                switch (fe.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        response.Message = "INVALID_USER";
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

                    case 9000002:
                        response.Message = "USER_NOT_FOUND";
                        break;

                    default:
                        response.Message = fe.Description;
                        break;
                }
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Error: {0}", e);

                LoggerManager.LogError(e, ErrorGroup.Application,
                    ErrorLevel.ServiceLayer);

                response.Status = "error";
                response.Message = "INTERNAL_ERROR";
            }

            return response;
        }
    }
}
