/*
 * Moves a user into another domain through the SDK manager, as a MediatR request handler with a
 * FluentValidation validator. The handler makes a single MoveUser call and reports success when it
 * returns. Any exception is logged to log4net and to LoggerManager. It is then turned into an
 * error ResponseModel whose message is either a mapped SDK code or the exception's own text.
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
    public class MoveUserRequestModelValidator : AbstractValidator<MoveUserRequestModel>
    {
        public MoveUserRequestModelValidator()
        {
            // Both User and DomainName must be non-null and non-empty.
            RuleFor(x => x.User).NotEmpty();

            RuleFor(x => x.DomainName).NotEmpty();
        }
    }

    public sealed class MoveUser : IRequestHandler<MoveUserRequestModel, ResponseModel<string>>
    {
        private readonly FENNOLIN.BP.IF.ISDKManager _manager;
        private static readonly ILog _log = LogManager.GetLogger(typeof(MoveUser));

        public MoveUser(FENNOLIN.BP.IF.ISDKManager manager)
        {
            this._manager = manager;
        }

        public async Task<ResponseModel<string>> Handle(MoveUserRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<string> resp = new ResponseModel<string>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                // No result is checked; success is inferred from the call returning without
                // throwing.
                _manager.MoveUser(request.User, request.DomainName);
                resp.Status = "success";
                resp.Data = "OK";
                resp.Message = "User move successful.";
            }
            catch (FENNOLIN.GARTEVIOException dEx)
            {
                _log.ErrorFormat("Error: {0}", dEx);
                FENNOLIN.Log.LoggerManager.LogError(dEx, FENNOLIN.Log.ErrorGroup.Api, FENNOLIN.Log.ErrorLevel.Error);
                // Data stays null on every error path.
                resp.Status = "error";
                // A DomainNotExist error shows up as INVALID_DOMAIN, and an InvalidDomainName
                // error as INVALID_DOMAIN_NAME.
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
                // Other exceptions pass their Message straight to the response.
                resp.Message = ex.Message;
            }
            return resp;
        }
    }
}
