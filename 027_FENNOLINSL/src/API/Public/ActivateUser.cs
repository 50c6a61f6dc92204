/*
 * Activates a list of users as a MediatR request handler, with a FluentValidation validator for
 * the request. Each entry is first tried as an identity ID and swapped for the user ID the
 * identity collaborator returns. The resolved array then goes to the SDK manager in one call with
 * the active flag set to true. Outcomes, including thrown errors, come back as a ResponseModel
 * whose Status is "success" or "error" and whose Message carries a short code or text.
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
    /// <summary>
    /// NotEmpty fails a null UserIDList as well as one with no entries.
    /// </summary>
    public class ActivateUserRequestModelValidator : AbstractValidator<ActivateUserRequestModel>
    {
        public ActivateUserRequestModelValidator()
        {
            RuleFor(x => x.UserIDList).NotEmpty();
        }
    }

    public sealed class ActivateUser : IRequestHandler<ActivateUserRequestModel, ResponseModel<string>>
    {
        private readonly FENNOLIN.BP.IF.ISDKManager _manager;
        private readonly FENNOLIN.BP.Identity.IIdentityCollaborator _identity;
        private static readonly ILog _log = LogManager.GetLogger(typeof(ActivateUser));

        public ActivateUser(FENNOLIN.BP.IF.ISDKManager manager, FENNOLIN.BP.Identity.IIdentityCollaborator identity)
        {
            this._manager = manager;
            this._identity = identity;
        }

        public async Task<ResponseModel<string>> Handle(ActivateUserRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<string> resp = new ResponseModel<string>();
            try
            {
                // Each entry is resolved on its own: an ID the collaborator maps is replaced, and
                // one it maps to null or empty is kept unchanged. For example, with "a" mapping to
                // "17" and "42" mapping to nothing, the array sent is ["17", "42"].
                string[] userList = request.UserIDList.Select(x =>
                {
                    // .Result blocks until the lookup finishes, and a fault in it arrives wrapped
                    // in an AggregateException. That exception reaches the general catch below,
                    // not the GARTEVIOException one.
                    var id = _identity.GetUserIdByIdentityId(x).Result;

                    return !string.IsNullOrEmpty(id) ? id : x;
                }).ToArray();
                bool res = _manager.SetUserListActive(userList, true);
                resp.Status = "success";
                resp.Data = "OK";

                resp.Message = "User(s) activated.";
                // A false result turns Status and Message into an error, but Data keeps the "OK"
                // set above.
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
                // Known SDK error codes become fixed message codes. UserOutOfRange and
                // UserNotExist both report INVALID_USER, and any other code passes the exception's
                // Description through.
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
                // Any other exception sends its own Message text back to the caller.
                resp.Message = ex.Message;
            }
            return resp;
        }
    }
}
