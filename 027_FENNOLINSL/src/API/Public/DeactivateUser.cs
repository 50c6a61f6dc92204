/*
 * Deactivates a list of users as a MediatR request handler, following the same path as activation.
 * Each entry is resolved from an identity ID to a user ID where the identity collaborator returns
 * one, and the resolved array is passed to the SDK manager with the active flag false. A
 * FluentValidation validator only requires that the list exist. All results, including exceptions,
 * are returned inside a ResponseModel with a status of "success" or "error".
 */
using FluentValidation;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using log4net;
using MediatR;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace FENNOLIN.SL.API.Public
{
    public class DeactivateUserRequestModelValidator : AbstractValidator<DeactivateUserRequestModel>
    {
        public DeactivateUserRequestModelValidator()
        {
            // The rule is NotNull, not NotEmpty, so a list with no entries passes and an empty
            // array can reach SetUserListActive.
            RuleFor(x => x.UserIDList).NotNull();
        }
    }

    public sealed class DeactivateUser : IRequestHandler<DeactivateUserRequestModel, ResponseModel<string>>
    {
        private readonly FENNOLIN.BP.IF.ISDKManager _manager;
        private readonly FENNOLIN.BP.Identity.IIdentityCollaborator _identity;

        public DeactivateUser(FENNOLIN.BP.IF.ISDKManager manager, FENNOLIN.BP.Identity.IIdentityCollaborator identity)
        {
            this._manager = manager;
            this._identity = identity;
        }
        private static readonly ILog _log = LogManager.GetLogger(typeof(DeactivateUser));

        public async Task<ResponseModel<string>> Handle(DeactivateUserRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<string> resp = new ResponseModel<string>();
            try
            {
                // AuthenticatedUID is read inside the try, so an exception from that property also
                // becomes an error response.
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                // An entry whose lookup yields null or empty is sent as given; otherwise the
                // returned user ID replaces it.
                string[] userList = request.UserIDList.Select(x =>
                {
                    // Blocking on .Result wraps any lookup failure in an AggregateException, which
                    // the general catch handles.
                    var id = _identity.GetUserIdByIdentityId(x).Result;

                    return !string.IsNullOrEmpty(id) ? id : x;
                }).ToArray();
                bool res = _manager.SetUserListActive(userList, false);
                resp.Status = "success";
                resp.Data = "OK";

                resp.Message = "User(s) deactivated.";
                // When the manager returns false, the response becomes an error with
                // SOME_INVALID_USER while Data still holds "OK".
                if (!res)
                {
                    resp.Status = "error";
                    resp.Message = "SOME_INVALID_USER";
                }
            }
            catch (FENNOLIN.GARTEVIOException dEx)
            {
                _log.ErrorFormat("Error: {0}", dEx);
                FENNOLIN.Log.LoggerManager.LogError(dEx, FENNOLIN.Log.ErrorGroup.Api, FENNOLIN.Log.ErrorLevel.Error);
                resp.Status = "error";
                // Same code-to-message mapping as the other user handlers; codes not listed fall
                // back to the exception's Description.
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
                // Non-SDK exceptions expose their raw Message to the caller.
                resp.Message = ex.Message;
            }
            return resp;
        }
    }
}
