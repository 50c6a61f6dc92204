/*
 * Handles a create-address-book request through MediatR. The name goes to the injected SDK
 * manager, which returns the new book's id, and the handler wraps that id in a response model.
 * Failures never escape the handler. Each exception is logged twice, once through log4net and once
 * through LoggerManager, then turned into an error response whose Message is a fixed code string
 * or the exception's description. Input rules for the name live in a separate validator, not here.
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
    public sealed class CreateAddressBook : IRequestHandler<CreateAddressBookRequestModel,
        ResponseModel<CreateAddressBookResponseModel>>
    {
        public CreateAddressBook(ISDKManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Set once through the constructor; every SDK call in Handle goes through it.
        /// </summary>
        private readonly ISDKManager _manager;
        private static readonly ILog _log = LogManager.GetLogger(typeof(CreateAddressBook));

        public async Task<ResponseModel<CreateAddressBookResponseModel>>
            Handle(CreateAddressBookRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<CreateAddressBookResponseModel> response = new ResponseModel<CreateAddressBookResponseModel>();

            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // The name is passed on unchecked here. If this call throws, a catch block fills
                // only Status and Message, so Data keeps its default on error.
                int bookId = _manager.CreateAddrBook(request.AddressBookName);

                response.Status = "success";

                response.Data = new CreateAddressBookResponseModel { BookID = bookId };
                response.Message = "Address book created.";
            }
            catch (GARTEVIOException fe)
            {
                _log.ErrorFormat("Error: {0}", fe);

                LoggerManager.LogError(fe, ErrorGroup.Application,
                    ErrorLevel.ServiceLayer);

                response.Status = "error";

                // Known error codes map to fixed message strings, with two codes sharing
                // INVALID_USER; any other code falls back to the exception's own Description text.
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
