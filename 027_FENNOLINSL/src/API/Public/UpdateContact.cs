/*
 * Updates an existing contact from an API request as a MediatR handler. It blanks null optional
 * text fields and validates the preferred address type, the visibility and each address type
 * through Helper. It then looks up the caller's domain settings and passes everything to the SDK
 * manager in one UpdateContact call. Any exception becomes an error response instead of
 * propagating.
 */
using FENNOLIN.BP;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    using AddressType = FENNOLIN.Entity.Sdk.AddressType;
    using Visibility = FENNOLIN.Entity.Sdk.Visibility;

    public sealed class UpdateContact : IRequestHandler<UpdateContactRequestModel, ResponseModel<bool>>
    {
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(CreateContact));
        private readonly ISDKManager _manager;
        private readonly IObjRetrieval _objRetrieval;
        private readonly IAuthUserContext _authUserContext;

        public UpdateContact(ISDKManager manager, IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
        {
            _manager = manager;
            _objRetrieval = objRetrieval;
            _authUserContext = authUserContext;
        }

        public async Task<ResponseModel<bool>> Handle(UpdateContactRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<bool> result = new ResponseModel<bool>();
            try
            {
                // Null or empty optional text fields are replaced with empty strings on the
                // request object itself before being passed on.
                if (string.IsNullOrEmpty(request.CompName)) request.CompName = "";
                if (string.IsNullOrEmpty(request.Description)) request.Description = "";
                if (string.IsNullOrEmpty(request.FirstName)) request.FirstName = "";
                if (string.IsNullOrEmpty(request.LastName)) request.LastName = "";
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                AddressType preferAddressType = Helper.ValidateAddressType(request.PreferAddressType);
                Visibility visibility = Helper.ValidateVisibility(request.Visibility);
                // The domain ID comes from the authenticated user context. If that value is
                // missing or not a number, TryParse leaves domainID at 0, and 0 is used for the
                // lookup.
                Int64.TryParse(_authUserContext["DomainID"], out long domainID);
                List<DomainConfig> dConfigList = _objRetrieval.GetDomainConfigList(FENNOLIN.BP.DomainConfigType.DomainSetting, domainID);
                // ConfigIDs are upper-cased before comparison, so stored keys match regardless of
                // their case.
                DomainConfig prefPrintSaveFormatConfig = dConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.PREFER.PRINT.SAVE.FORMAT"));
                // If the domain has no such entry, Find returns null. Reading its ConfigValue in
                // the manager call below then throws, and the request ends with INTERNAL_ERROR.
                DomainConfig prefFileFormatConfig = dConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.PREFER.FILE.FORMAT"));
                List<AddressDetail> addressDetails = new List<AddressDetail>();
                // A null AddressList makes this loop throw, which also ends in INTERNAL_ERROR.
                // Each entry keeps its AddressID, and its primary and notification flags are set
                // to false.
                foreach(UpdateContactRequestModel.UpdateAddressDetail address in request.AddressList)
                {
                    AddressType addrType = Helper.ValidateAddressType(address.AddrType);
                    addressDetails.Add(new AddressDetail
                    {
                        Address = address.Address,
                        AddrType = addrType,
                        AddressID = address.AddressID,
                        IsPrimary = false,
                        NotifyOnReceive = false,
                        NotifyOnSend = false
                    });
                }
                
                // Visibility is passed as its integer value. Data becomes true only after this
                // call returns without throwing.
                _manager.UpdateContact(request.ContactID, request.AddressBookID, request.DisplayName, request.FirstName, "", request.LastName, request.CompName,
                    preferAddressType, (int)visibility, request.Description, request.NotifyOnFailed, request.NotifyOnSuccess, addressDetails, prefFileFormatConfig.ConfigValue);

                result.Status = "success";
                result.Data = true;
                result.Message = "Contact updated.";
            }
            catch (FENNOLIN.GARTEVIOException e)
            {
                _log.ErrorFormat("Error: {0}", e);
                LoggerManager.LogError(e, ErrorGroup.UI, ErrorLevel.Fatal);
                result.Status = "error";
                result.Message = e.Description;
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
