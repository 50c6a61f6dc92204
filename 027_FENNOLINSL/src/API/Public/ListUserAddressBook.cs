/*
 * Lists a user's address books one page at a time. Paging values from the request go to the SDK
 * manager, each returned row is read as a dictionary and copied into a record, and the total count
 * taken from the rows drives the pagination block. Records and pagination are returned together on
 * success. Any exception becomes an error response with a code string or the exception's
 * description, after logging.
 */
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public sealed class ListUserAddressBook : IRequestHandler<ListUserAddressBookRequestModel,
        ResponseModel<ListAddressBookResponseModel>>
    {
        public ListUserAddressBook(ISDKManager manager)
        {
            _manager = manager;
        }

        private readonly ISDKManager _manager;
        private static readonly ILog _log = LogManager.GetLogger(typeof(ListUserAddressBook));

        public async Task<ResponseModel<ListAddressBookResponseModel>>
            Handle(ListUserAddressBookRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<ListAddressBookResponseModel> response =
                new ResponseModel<ListAddressBookResponseModel>();

            // Built before the try, so rows added before a failure are simply dropped; Data is
            // only set on success.
            List<AddressBookResponseModel> records = new List<AddressBookResponseModel>();

            // A request without pagination gets a fresh PubListRequest, so the reads below never
            // hit a null; whatever defaults that type has become the page, size and search.
            request.Pagination = request.Pagination ?? new PubListRequest();

            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                IEnumerable<dynamic> bookPages = _manager.GetUserAddrBookPagination(
                    request.Pagination.MaxResult,
                    request.Pagination.Page,
                    request.Pagination.Search);

                int total = 0;

                // Each row must carry xID, xName and xTotal keys. A missing key or an
                // unconvertible value throws into the general catch and yields INTERNAL_ERROR.
                foreach (IDictionary<string, dynamic> page in bookPages)
                {
                    records.Add(new AddressBookResponseModel
                    {
                        AddressBookID = Convert.ToInt64(page["xID"]),
                        AddressBookName = Convert.ToString(page["xName"]),
                    });

                    // The total comes from the first row whose xTotal is non-zero, and later rows
                    // are not read for it. With no rows, total stays 0.
                    if (total == 0)
                    {
                        total = Convert.ToInt32(page["xTotal"]);
                    }
                }

                // HasMorePage compares the total with the rows covered up to this page. Total 25,
                // page 2, size 10 gives 25 > 20, true; page 3 gives 25 > 30, false. An empty
                // result gives false.
                PubPagination pagination = new PubPagination
                {
                    Total = total,
                    HasMorePage = total > (request.Pagination.Page *
                    request.Pagination.MaxResult),
                    Page = request.Pagination.Page,
                    PerPage = request.Pagination.MaxResult,
                };

                response.Status = "success";

                response.Data = new ListAddressBookResponseModel
                {
                    Pagination = pagination,
                    Records = records,
                };

                response.Message = "Get user address books successful.";
            }
            catch (GARTEVIOException fe)
            {
                _log.ErrorFormat("Error: {0}", fe);

                LoggerManager.LogError(fe, ErrorGroup.Application,
                    ErrorLevel.ServiceLayer);

                response.Status = "error";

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
