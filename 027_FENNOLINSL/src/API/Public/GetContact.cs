/*
 * Handles a MediatR request by loading one contact through the SDK manager and copying its fields
 * and addresses into a response model. The result always comes back in a Status/Message/Data
 * envelope. Any exception is logged and becomes an "error" envelope instead of reaching the
 * caller.
 */
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public sealed class GetContact : IRequestHandler<GetContactRequestModel, ResponseModel<GetContactResponseModel>>
    {
        private readonly ISDKManager _manager;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Instance of SDKManager</param>
        public GetContact(ISDKManager manager)
        {
            _manager = manager;
        }

        public async Task<ResponseModel<GetContactResponseModel>> Handle(GetContactRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<GetContactResponseModel> response = new ResponseModel<GetContactResponseModel>();

            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // If the lookup throws, or returns null so the mapping below fails, control passes
                // to the catch blocks and Data stays unset.
                Contact tjContact = _manager.GetContact(request.ContactID);

                GetContactResponseModel responseModel = new GetContactResponseModel
                {
                    ContactID = tjContact.ContactID,
                    AddressBookID = tjContact.AddrBookID,
                    DisplayName = tjContact.DisplayName,
                    FirstName = tjContact.FirstName,
                    LastName = tjContact.LastName,
                    CompName = tjContact.CompName,
                    Description = tjContact.Desc,
                    PreferAddressType = Helper.ValidateAddressType(tjContact.PreferAddressTypeID.ToString()).ToString(),
                    Visibility = Helper.ValidateVisibility(tjContact.VisibilityID.ToString()).ToString(),
                    NotifyOnFailed = bool.Parse(tjContact.IsRRFOn.ToString()),
                    NotifyOnSuccess = bool.Parse(tjContact.IsRRSOn.ToString()),
                };

                // A contact with no addresses yields an empty list, not null.
                responseModel.AddressList = new List<GetContactResponseModel.AddressDetail>();
                foreach (ContactAddress addr in tjContact.AddressList)
                {
                    var addressDetail = new GetContactResponseModel.AddressDetail
                    {
                        AddrType = Helper.ValidateAddressType(addr.AddressTypeID.ToString()).ToString(),
                        Address = addr.DisplayAddress,
                        AddressID = addr.AddressID
                    };
                    responseModel.AddressList.Add(addressDetail);
                }

                // Success is set only after every field and address has been mapped.
                response.Status = "success";
                response.Data = responseModel;
                response.Message = "Get contact successful.";
            }
            catch (GARTEVIOException fe)
            {
                _log.ErrorFormat("Error: {0}", fe);

                LoggerManager.LogError(fe, ErrorGroup.Lin, ErrorLevel.Info);

                response.Status = "error";
                response.Message = fe.Description;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);

                LoggerManager.LogError(ex, ErrorGroup.Lin, ErrorLevel.Info);

                response.Status = "error";
                response.Message = "INTERNAL_ERROR";
            }
            return response;
        }

        #region Logger
        /// <summary>
        /// One logger shared by all handler instances.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(GetContact));
        #endregion
    }
}
