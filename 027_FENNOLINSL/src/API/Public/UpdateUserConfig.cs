/*
 * Updates configuration entries of the signed-in user, as a MediatR handler backed by the SDK
 * manager and an object retrieval service. Before writing, it reads the user's existing config
 * list through the retrieval service. It then requires some requested ConfigName to match an
 * existing ConfigID, and only after that does the manager receive the full requested config. Both
 * calls use the authenticated user, never one named in the request.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.BP.IF.Retr;
using log4net;
using MediatR;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace FENNOLIN.SL.API.Public
{
    public class UpdateUserConfigRequestModelValidator : AbstractValidator<UpdateUserConfigRequestModel>
    {
        public UpdateUserConfigRequestModelValidator()
        {
            // NotEmpty rejects a null or empty Config collection; a null one would make the
            // request.Config.Any call below throw.
            RuleFor(x => x.Config).NotEmpty();
        }
    }

    public sealed class UpdateUserConfig : IRequestHandler<UpdateUserConfigRequestModel, ResponseModel<string>>
    {
        private readonly FENNOLIN.BP.IF.ISDKManager _manager;
        /// <summary>
        /// Source of the user's existing config entries, used only for the name check.
        /// </summary>
        private readonly IObjRetrieval _retrieval;

        public UpdateUserConfig(FENNOLIN.BP.IF.ISDKManager manager, IObjRetrieval retrieval)
        {
            _retrieval = retrieval;
            this._manager = manager;
        }
        private static readonly ILog _log = LogManager.GetLogger(typeof(UpdateUserConfig));

        public async Task<ResponseModel<string>> Handle(UpdateUserConfigRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<string> resp = new ResponseModel<string>();

            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                // The check passes if at least one requested name matches any stored ConfigID. For
                // example, stored {A, B} and requested {B, Z} passes, and both B and Z are then
                // sent to UpdateUserConfig.
                if (!_retrieval.GetUserConfigList(_manager.AuthenticatedUID).Any(x => request.Config.Any(y => y.ConfigName == x.ConfigID)))
                {
                    // This plain Exception is caught by the general handler below, so the caller
                    // gets "Unable to find config name" as the message.
                    throw new Exception("Unable to find config name");
                }

                // The whole request.Config is sent, not just the matched entries.
                _manager.UpdateUserConfig(_manager.AuthenticatedUID, request.Config);
                resp.Status = "success";
                resp.Data = "OK";
                resp.Message = "User config update successful.";
            }
            catch (FENNOLIN.GARTEVIOException dEx)
            {
                _log.ErrorFormat("Error: {0}", dEx);
                FENNOLIN.Log.LoggerManager.LogError(dEx, FENNOLIN.Log.ErrorGroup.Api, FENNOLIN.Log.ErrorLevel.Error);
                resp.Status = "error";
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
                // Other exceptions, including the failed name check above, return their Message
                // text.
                resp.Message = ex.Message;
            }
            return resp;
        }
    }
}
