/*
 * Lists the contacts or contact groups of one address book, a page at a time, as a MediatR
 * handler. It fills in default paging and chooses which address types to query. It then fetches
 * one page of untyped rows from the SDK manager and calls the manager again for each row to attach
 * that contact's addresses. The total read from the rows drives the pagination block. With no
 * rows, the response is a success message with no Data. Exceptions are logged and turned into an
 * error status.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.Log;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    using AddressType = FENNOLIN.Entity.Sdk.AddressType;
    using Visibility = FENNOLIN.Entity.Sdk.Visibility;

    public sealed class ListUserContact : IRequestHandler<ListUserContactRequestModel, ResponseModel<ListContactResponseModel>>
    {
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(ListUserContact));
        private readonly ISDKManager _manager;

        public ListUserContact(ISDKManager manager)
        {
            this._manager = manager;
        }

        public async Task<ResponseModel<ListContactResponseModel>> Handle(ListUserContactRequestModel request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<ListContactResponseModel>();
            var contactModelList = new List<ContactResponseModel>();
            // A request without pagination gets a fresh PubListRequest, so the later reads of
            // Search, MaxResult and Page never hit a null Pagination.
            request.Pagination = request.Pagination ?? new PubListRequest();
            // Stays "contact groups" for group listings. It switches to "contacts" only on the
            // non-group branch, and both success messages use it.
            var recordsLabel = "contact groups";
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                // For group listings, the array passed to the manager stays empty.
                var addressTypeToQueryList = new int[] { };
                if (!request.IsContactGroup)
                {
                    if (request.AddressType == null || request.AddressType.Length == 0)
                    {
                        // When no types are requested, every value of the AddressType enum is
                        // queried as its integer value.
                        addressTypeToQueryList = ((IEnumerable<AddressType>)Enum.GetValues(typeof(AddressType))).Cast<int>().ToArray();
                    } else
                    {
                        // Each requested type string goes through Helper.ValidateAddressType, and
                        // any exception it raises ends the request in one of the catch blocks
                        // below.
                        addressTypeToQueryList = request.AddressType.Select(a => (int)Helper.ValidateAddressType(a)).ToArray();
                    }
                    
                    recordsLabel = "contacts";
                }
                
                var contactList = _manager.GetContactByAddrBookPagination(request.AddressBookID, addressTypeToQueryList, request.IsContactGroup, request.Pagination.Search, request.Pagination.MaxResult, request.Pagination.Page);

                var count = 0;
                foreach (var record in contactList)
                {
                    // Each row is read as a dictionary keyed by column name. A missing column
                    // makes the indexer throw, and the whole list then fails with INTERNAL_ERROR.
                    var r = (IDictionary<string, object>)record;
                    var contactID = Convert.ToInt64(r["xContactID"]);
                    var contact = new ContactResponseModel
                    {
                        ContactID = contactID,
                        AddressBookID = Convert.ToInt32(r["xAddrBookID"]),
                        DisplayName = Convert.ToString(r["xDisplayName"]),
                        FirstName = Convert.ToString(r["xFirstName"]),
                        LastName = Convert.ToString(r["xLastName"]),
                        CompName = Convert.ToString(r["xCompName"]),
                        PreferAddressType = Helper.ValidateAddressType(Convert.ToString(r["xPreferAddressTypeID"])).ToString(),
                        Visibility = Helper.ValidateVisibility(Convert.ToString(r["xVisibilityID"])).ToString(),
                        Description = Convert.ToString(r["xDesc"]),
                        NotifyOnSuccess =  Convert.ToBoolean(r["xIsRRSOn"]),
                        NotifyOnFailed = Convert.ToBoolean(r["xIsRRFOn"]),
                        AddressList = new List<GetContactResponseModel.AddressDetail>()
                    };
                    // One extra manager call per contact row loads that contact's addresses, so a
                    // page of N contacts costs N further calls.
                    var addressList = _manager.GetContactAddress(contactID);
                    foreach (var address in addressList)
                    {
                        var addressDetail = new GetContactResponseModel.AddressDetail
                        {
                            AddrType = Helper.ValidateAddressType(address.AddressTypeID.ToString()).ToString(),
                            Address = address.DisplayAddress,
                            AddressID = address.AddressID
                        };
                        contact.AddressList.Add(addressDetail);
                    }
                    contactModelList.Add(contact);
                    // The overall total comes from the xTotal column, taken from the first row
                    // where it is nonzero; later rows are not checked.
                    if (count == 0) count = Convert.ToInt32(r["xTotal"]);
                }
                if (count > 0)
                {
                    // HasMorePage compares the total with the rows covered up to this page. With
                    // Total 45 and MaxResult 20, page 2 covers 40 rows, so it is true; page 3
                    // covers 60, so it is false.
                    var pagination = new PubPagination()
                    {
                        Total = count,
                        HasMorePage = count > (request.Pagination.Page * request.Pagination.MaxResult),
                        Page = request.Pagination.Page,
                        PerPage = request.Pagination.MaxResult
                    };
                    response.Status = "success";
                    response.Data = new ListContactResponseModel
                    {
                        Pagination = pagination,
                        Records = contactModelList
                    };
                    response.Message = $"Get {recordsLabel} in address book.";
                }
                else
                {
                    response.Status = "success";
                    response.Message = $"No {recordsLabel} in address book.";
                }
            }
            catch (FENNOLIN.GARTEVIOException e)
            {
                _log.ErrorFormat("Error: {0}", e);
                LoggerManager.LogError(e, ErrorGroup.UI, ErrorLevel.Fatal);
                response.Status = "error";
                response.Message = e.Description;
            }
            catch (System.Exception e)
            {
                _log.ErrorFormat("Error: {0}", e);
                LoggerManager.LogError(e, ErrorGroup.UI, ErrorLevel.Fatal);
                response.Status = "error";
                response.Message = "INTERNAL_ERROR";
            }

            return response;
        }
    }
}
