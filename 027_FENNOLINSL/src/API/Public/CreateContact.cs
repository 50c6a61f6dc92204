/*
 * Handles a MediatR request that creates a contact and always returns a ResponseModel instead of
 * throwing. Blank text fields become empty strings, and the preferred address type and visibility
 * are checked through Helper. The domain's settings are read to find the preferred file format,
 * and each requested address is copied into an AddressDetail before ISDKManager.CreateContact is
 * called. Failures are logged and turned into an error status and message.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Sdk;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public sealed class CreateContact : IRequestHandler<CreateContactRequestModel, ResponseModel<CreateContactResponseModel>>
    {
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(CreateContact));
        private readonly ISDKManager _manager;
        private readonly IObjRetrieval _objRetrieval;
        private readonly IAuthUserContext _authUserContext;


        public CreateContact(ISDKManager manager, IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
        {
            _manager = manager;
            _objRetrieval = objRetrieval;
            _authUserContext = authUserContext;
        }

        public async Task<ResponseModel<CreateContactResponseModel>> Handle(CreateContactRequestModel request, CancellationToken cancellationToken)
        {
            var resp = new ResponseModel<CreateContactResponseModel>();

            try
            {
                // Null text fields become empty strings, so the values passed to CreateContact
                // below are never null.
                if (string.IsNullOrEmpty(request.CompName))
                    request.CompName = "";

                if (string.IsNullOrEmpty(request.Description))
                    request.Description = "";

                if (string.IsNullOrEmpty(request.FirstName))
                    request.FirstName = "";

                if (string.IsNullOrEmpty(request.LastName))
                    request.LastName = "";

                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                var addr = Helper.ValidateAddressType(request.PreferAddressType);

                var vis = Helper.ValidateVisibility(request.Visibility);
                // The domain ID is read from the authenticated user context as a string; if it
                // does not parse, TryParse leaves dID at 0 and the config list is requested for
                // domain 0.
                long.TryParse(_authUserContext["DomainID"], out long dID);
                var domainConfigList = _objRetrieval.GetDomainConfigList(DomainConfigType.DomainSetting, dID);

                // The setting ID is upper-cased before comparing, so a stored ID such as
                // user.prefer.file.format still matches; its ConfigValue becomes the last argument
                // to CreateContact.
                var preferPrintFormat = domainConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.PREFER.FILE.FORMAT"));

   


                List<AddressDetail> tmpAddr = new List<AddressDetail>();

                // Each requested address keeps its text but gets a type checked through Helper,
                // and the primary and notification flags all start as false whatever the request
                // holds.
                foreach (var a in request.AddressList)
                {
                    var addressType = Helper.ValidateAddressType(a.AddrType);

                    tmpAddr.Add(
                  new AddressDetail
                  {
                      Address = a.Address,
                      AddrType = addressType,
                      IsPrimary=false,
                      NotifyOnReceive=false,
                      NotifyOnSend=false,
                      

                  });

                }
                

                // Arguments are positional, with the fourth always an empty string and visibility
                // cast to int, so their order must match the ISDKManager.CreateContact signature.
                var cid = _manager.CreateContact(request.AddressBookID, request.DisplayName, request.FirstName, "", request.LastName, request.CompName, addr, (int)vis, request.Description, request.NotifyOnFailed, request.NotifyOnSuccess, tmpAddr, preferPrintFormat.ConfigValue);

                resp.Status = "success";
                resp.Data = new CreateContactResponseModel
                {
                    ContactID = cid,
                };
                resp.Message = "Contact created.";


            }
            catch (GARTEVIOException fe)
            {
                // A GARTEVIOException is logged to both log4net and LoggerManager, and its
                // Description is returned to the caller as the message.
                _log.ErrorFormat("Error: {0}", fe);
                LoggerManager.LogError(fe, ErrorGroup.ApiPublic, ErrorLevel.BusinessProcess);

                resp.Status = "error";
                resp.Message = fe.Description;

            }
            catch (System.Exception fe)
            {

                // Any other exception is logged the same way, but the caller only sees the fixed
                // INTERNAL_ERROR message, not the exception text.
                _log.ErrorFormat("Error: {0}", fe);
                LoggerManager.LogError(fe, ErrorGroup.ApiPublic, ErrorLevel.BusinessProcess);
                resp.Status = "error";
                resp.Message = "INTERNAL_ERROR";
            }
            

            return resp;
        }
    }
}
