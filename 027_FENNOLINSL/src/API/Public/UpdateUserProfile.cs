/*
 * Maps profile update requests onto one SDK manager UpdateUser call, serving two MediatR request
 * types that differ in whose profile changes and whether the role is set. Both Handle methods feed
 * the shared private Update. Update normalises blank text fields, builds fax sender config entries
 * and address details from the request, and converts the preferred address type to a number. It
 * reports success or a mapped error code in a ResponseModel<string>, which the administrator path
 * turns into a ResponseModel<bool> whose Data is true only on success.
 */
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace FENNOLIN.SL.API.Public
{
    using AddressType = FENNOLIN.Entity.Sdk.AddressType;
    using Visibility = FENNOLIN.Entity.Sdk.Visibility;

    /// <summary>
    /// Applies a profile and settings update. UpdateUserProfileRequestModel (api/user/profile) is
    /// applied to the signed-in user only, _manager.AuthenticatedUID, never an ID taken from the
    /// request, and keeps the role; UpdateUserProfileRequest (api/update/profile, administrators)
    /// names the user by its ID and sets the profile's role as well.
    /// </summary>
    public sealed class UpdateUserProfile : IRequestHandler<UpdateUserProfileRequestModel, ResponseModel<string>>,
        IRequestHandler<UpdateUserProfileRequest, ResponseModel<bool>>
    {
        private readonly FENNOLIN.BP.IF.ISDKManager _manager;
        /// <summary>
        /// Not used in this class's own logic; it is passed through to UpdateUser.
        /// </summary>
        private readonly FENNOLIN.BP.Identity.IIdentityCollaborator _collaborator;
        private static readonly ILog _log = LogManager.GetLogger(typeof(UpdateUserProfile));

        public UpdateUserProfile(FENNOLIN.BP.IF.ISDKManager manager, FENNOLIN.BP.Identity.IIdentityCollaborator collaborator)
        {
            this._manager = manager;
            this._collaborator = collaborator;
        }

        public Task<ResponseModel<string>> Handle(UpdateUserProfileRequestModel request, CancellationToken cancellationToken)
        {
            // Returns Update's task without awaiting it, so this method adds no async state
            // machine of its own.
            return Update(_manager.AuthenticatedUID, request, null);
        }

        public async Task<ResponseModel<bool>> Handle(UpdateUserProfileRequest request, CancellationToken cancellationToken)
        {
            // An Id that is not a number stands for user 0, which no user has, so the update fails.
            long.TryParse(request.Id, out long userID);
            var resp = await Update(userID, request.Profile, request.Profile.Role);
            // Status and Message are copied over. Data is true exactly when Update reported
            // "success", so any mapped error code leaves it false.
            return new ResponseModel<bool> { Status = resp.Status, Message = resp.Message, Data = resp.Status == "success" };
        }

        /// <summary>
        /// A null role keeps the user's role (0 to the update call).
        /// </summary>
        private async Task<ResponseModel<string>> Update(long userID, UpdateUserProfileRequestModel request, string role)
        {
            ResponseModel<string> resp = new ResponseModel<string>();
            try
            {
                // Null or empty CompanyName and Desc are rewritten to "" on the request object
                // itself, so UpdateUser never receives null for these two; the caller's model is
                // changed as well.
                if (string.IsNullOrEmpty(request.CompanyName))
                {
                    request.CompanyName = "";
                }
                if (string.IsNullOrEmpty(request.Desc))
                {
                    request.Desc = "";
                }

                // On the administrator path this logs the caller's UID, not the userID being
                // updated.
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                List<UserConfig> depositConfig = new List<UserConfig>();
                // Blank or whitespace-only values add no entry. With LocalCSID set and CallerID
                // blank, the array holds one FAX.SEND.LOCAL.CSID entry; with neither set, it is
                // empty, never null.
                if (!string.IsNullOrWhiteSpace(request.LocalCSID))
                {
                    depositConfig.Add(new UserConfig() { ConfigName = "FAX.SEND.LOCAL.CSID", ConfigValue = request.LocalCSID });
                }
                if (!string.IsNullOrWhiteSpace(request.CallerID))
                {
                    depositConfig.Add(new UserConfig() { ConfigName = "FAX.SEND.LOCAL.CALLER.ID", ConfigValue = request.CallerID });
                }
                UserConfig[] depositConfigArr = new UserConfig[depositConfig.Count];
                depositConfig.CopyTo(depositConfigArr);

                AddressType adt = Helper.ValidateAddressType(request.PreferAddressType);

                List<AddressDetail> addresses = new List<AddressDetail>();
                // A null Addresses collection leaves the list empty. Each address's type goes
                // through the same ValidateAddressType as the preferred type.
                if (request.Addresses != null)
                {
                    foreach (UserAddressResponseModel address in request.Addresses)
                    {
                        addresses.Add(new AddressDetail()
                        {
                            Address = address.Address,
                            AddressID = address.AddressID,
                            AddrType = Helper.ValidateAddressType(address.AddressType),
                            IsPrimary = address.IsPrimary,
                            NotifyOnReceive = address.NOR,
                            NotifyOnSend = address.NOS
                        });
                    }
                }
                // FirstName and LastName null become "", the sixth argument is always "", and
                // DisplayName and Email pass as given. The preferred type becomes 2 for smtp, 1
                // for Fax and 9 for anything else. An empty address list is sent as null rather
                // than an empty array. A non-null role goes through Helper.ValidateRole and is
                // cast to int.
                _manager.UpdateUser(userID,
                    request.IsExternalAuth,
                    request.IsActive,
                    request.DisplayName,
                    request.FirstName ?? "",
                    "",
                    request.LastName ?? "",
                    request.CompanyName,
                    adt == AddressType.smtp ? 2 : (adt == AddressType.Fax ? 1 : 9),
                    request.Email,
                    request.Desc,
                    (addresses != null && addresses.Any()) ? addresses.ToArray() : null,
                    depositConfigArr,
                    role == null ? 0 : (int)Helper.ValidateRole(role),
                    _collaborator);
                // Success is set only after UpdateUser returns without throwing.
                resp.Status = "success";
                resp.Data = "OK";
                resp.Message = "User profile update successful.";
            }
            catch (FENNOLIN.GARTEVIOException dEx)
            {
                _log.ErrorFormat("Error: {0}", dEx);
                FENNOLIN.Log.LoggerManager.LogError(dEx, FENNOLIN.Log.ErrorGroup.Api, FENNOLIN.Log.ErrorLevel.Error);
                resp.Status = "error";
                // SDK error codes map to the same message codes as the other user handlers; for
                // example, AdminAndAllowNameNotMatch gives ADMIN_NOT_ALLOW.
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
                // Every other exception, from the Helper conversions or elsewhere, is reported
                // only as INTERNAL_ERROR, which the administrator path turns into Data false.
                resp.Message = "INTERNAL_ERROR";
            }
            return resp;
        }
    }
}
