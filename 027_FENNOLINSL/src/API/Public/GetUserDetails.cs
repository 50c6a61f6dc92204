/*
 * Fetches one user's details from the SDK manager and copies them into the API response model, as
 * a MediatR handler. The identity collaborator is handed to the manager along with the requested
 * user. The returned UserDetails is mapped field by field, and its addresses are rebuilt as a new
 * list. Errors come back inside the response: SDK error codes become short message codes, any
 * other exception becomes the fixed INTERNAL_ERROR, and Data is left null in both cases.
 */
using MediatR;
using log4net;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.BP.Identity;

namespace FENNOLIN.SL.API.Public
{
    public sealed class GetUserDetails : IRequestHandler<GetUserDetailsRequestModel, ResponseModel<GetUserDetailsResponseModel>>
    {
        private readonly FENNOLIN.BP.IF.ISDKManager _manager;
        private readonly FENNOLIN.BP.Identity.IIdentityCollaborator _identity;
        private static readonly ILog _log = LogManager.GetLogger(typeof(GetUserDetails));

        public GetUserDetails(FENNOLIN.BP.IF.ISDKManager manager, FENNOLIN.BP.Identity.IIdentityCollaborator identity)
        {
            this._manager = manager;
            this._identity = identity;
        }
        
        public async Task<ResponseModel<GetUserDetailsResponseModel>> Handle(GetUserDetailsRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<GetUserDetailsResponseModel> resp = new ResponseModel<GetUserDetailsResponseModel>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                // The collaborator is passed to the manager rather than used here, so any identity
                // lookup for request.User happens inside GetUserDetails.
                UserDetails usr = _manager.GetUserDetails(request.User, _identity);
                GetUserDetailsResponseModel sdkUser = new GetUserDetailsResponseModel();

                List<UserAddressResponseModel> addrs = new List<UserAddressResponseModel>();
                // A null Addresses collection throws NullReferenceException here, which the
                // general catch reports as INTERNAL_ERROR. An empty collection yields an empty
                // list.
                foreach (var addr in usr.Addresses)
                {
                    // NotifyOnReceive and NotifyOnSend travel under the shorter NOR and NOS names
                    // in the response.
                    addrs.Add(new UserAddressResponseModel()
                    {
                        Address = addr.Address,
                        AddressID = addr.AddressID,
                        AddressType = addr.AddressType,
                        IsPrimary = addr.IsPrimary,
                        NOR = addr.NotifyOnReceive,
                        NOS = addr.NotifyOnSend
                    });
                }
                sdkUser.Addresses = addrs;
                sdkUser.AuthenticationType = usr.AuthenticationType;
                sdkUser.Description = usr.Description;
                sdkUser.DisplayName = usr.DisplayName;
                sdkUser.FirstName = usr.FirstName;
                sdkUser.LastName = usr.LastName;
                sdkUser.IsActive = usr.IsActive;
                // The source PreferAddressType is assigned as is to the response's PreferAddrType
                // field.
                sdkUser.PreferAddrType = usr.PreferAddressType;
                sdkUser.Role = usr.Role;
                sdkUser.UserID = usr.UserID;
                sdkUser.UserName = usr.UserName;
                sdkUser.CompanyName = usr.CompanyName;
                // Status, Data and Message are set only after every field has been copied, so a
                // failure partway through leaves Data null.
                resp.Status = "success";
                resp.Data = sdkUser;
                resp.Message = "Get user details successful.";
            }
            catch (FENNOLIN.GARTEVIOException dEx)
            {
                _log.ErrorFormat("Error: {0}", dEx);
                FENNOLIN.Log.LoggerManager.LogError(dEx, FENNOLIN.Log.ErrorGroup.Api, FENNOLIN.Log.ErrorLevel.Error);
                resp.Status = "error";
                // Code mapping shared with the other user handlers; other codes pass the
                // exception's Description through.
                switch (dEx.ErrorCode)
                {
                    case ErrorCode.UserOutOfRange:
                    case ErrorCode.UserNotExist:
                        resp.Message = "INVALID_USER";
                        break;
                    case ErrorCode.NonAdminRoleDefinition:
                        resp.Message = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCode.DomainNotExist:
                        resp.Message = "INVALID_DOMAIN";
                        break;
                    case ErrorCode.AdminNotExist:
                        resp.Message = "INVALID_ADMIN";
                        break;
                    case ErrorCode.AdminAndAllowNameNotMatch:
                        resp.Message = "ADMIN_NOT_ALLOW";
                        break;
                    case ErrorCode.InvalidDomainName:
                        resp.Message = "INVALID_DOMAIN_NAME";
                        break;
                    case ErrorCode.UserNotFound:
                        resp.Message = "USER_NOT_FOUND";
                        break;
                    default:
                        resp.Message = dEx.Description;
                        break;
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                FENNOLIN.Log.LoggerManager.LogError(ex, FENNOLIN.Log.ErrorGroup.Api, FENNOLIN.Log.ErrorLevel.Error);
                resp.Status = "error";
                // Other exceptions are not passed through. The caller sees only INTERNAL_ERROR,
                // while the full exception goes to log4net and to LoggerManager.
                resp.Message = "INTERNAL_ERROR";
            }
            return resp;
        }
    }
}
