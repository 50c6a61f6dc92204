/*
 * Deletes a user through the SDK manager as a MediatR request handler, with a FluentValidation
 * validator that requires a user value. The identity collaborator is not used directly; it is
 * passed into the manager's DeleteUser call together with the requested user. Success is reported
 * when that call returns. Every exception becomes an error ResponseModel with a mapped SDK code or
 * the exception's message.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using log4net;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace FENNOLIN.SL.API.Public
{
    public class RemoveUserRequestModelValidator : AbstractValidator<RemoveUserRequestModel>
    {
        public RemoveUserRequestModelValidator()
        {
            // NotEmpty rejects both a null and an empty User value.
            RuleFor(x => x.User).NotEmpty();
        }
    }

    public sealed class RemoveUser : IRequestHandler<RemoveUserRequestModel, ResponseModel<string>>
    {
        private readonly FENNOLIN.BP.IF.ISDKManager _manager;
        private readonly FENNOLIN.BP.Identity.IIdentityCollaborator _collaborator;
        private static readonly ILog _log = LogManager.GetLogger(typeof(RemoveUser));

        public RemoveUser(FENNOLIN.BP.IF.ISDKManager manager, FENNOLIN.BP.Identity.IIdentityCollaborator collaborator)
        {
            this._manager = manager;
            this._collaborator = collaborator;
        }

        public async Task<ResponseModel<string>> Handle(RemoveUserRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<string> resp = new ResponseModel<string>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                // Unlike the activation handlers, no identity-to-user-ID lookup happens here; the
                // raw request.User and the collaborator are both handed to the manager.
                _manager.DeleteUser(request.User,
                    _collaborator);
                // Any value DeleteUser returns is not checked; success means only that it did not
                // throw.
                resp.Status = "success";
                resp.Data = "OK";
                resp.Message = "User deleted.";
            }
            catch (FENNOLIN.GARTEVIOException dEx)
            {
                _log.ErrorFormat("Error: {0}", dEx);
                FENNOLIN.Log.LoggerManager.LogError(dEx, FENNOLIN.Log.ErrorGroup.Api, FENNOLIN.Log.ErrorLevel.Error);
                resp.Status = "error";
                // A missing user appears as INVALID_USER or USER_NOT_FOUND, depending on which
                // code the SDK raises.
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
                // Non-SDK failures expose the raw exception message.
                resp.Message = ex.Message;
            }
            return resp;
        }
    }
}
