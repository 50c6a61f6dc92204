/*
 * Resets the passwords of a list of user ids. It hands the ids, the new password and the identity
 * collaborator to ISDKManager.ResetUserListPwdAsync and reports success with Data set to true. On
 * failure Data is false and status is "error". GARTEVIOException codes become message keys and
 * other exceptions return their Message, each logged to log4net and LoggerManager.
 */
using FENNOLIN.BP.Identity;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public.Users
{
    public class ResetPasswordHandler : IRequestHandler<ResetPasswordRequest, ResponseModel<bool>>
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ResetPasswordHandler));
        private readonly ISDKManager _manager;
        private readonly IIdentityCollaborator _collaborator;

        public ResetPasswordHandler(ISDKManager manager, IIdentityCollaborator collaborator)
        {
            _manager = manager;
            _collaborator = collaborator;
        }

        public async Task<ResponseModel<bool>> Handle(ResetPasswordRequest request, CancellationToken cancellationToken)
        {
            ResponseModel<bool> response = new ResponseModel<bool>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                // No result is read: reaching the next line counts as success, so any failure must
                // arrive as an exception.
                await _manager.ResetUserListPwdAsync(request.Ids, request.Password, _collaborator);

                response.Status = "success";
                response.Data = true;
                response.Message = "Reset user(s)'s password successful.";
            }
            catch (GARTEVIOException fex)
            {
                _log.ErrorFormat("Error: {0}", fex);
                LoggerManager.LogError(fex, ErrorGroup.Error, ErrorLevel.ERROR);

                string msg = "";

                // 1001001 and 5000001 share INVALID_USER; unlisted codes use the exception's
                // Description.
                switch (fex.ErrorCode)
                {
                    case 1001001:       // Invalid user name or password.
                    case 5000001:       // Invalid user in session.
                        msg = "INVALID_USER";
                        break;
                    case 5000002:       // Invalid admin.
                        msg = "INVALID_ADMIN";
                        break;
                    case 2000002:       // User does not have Administrator role. Cannot manage users.
                        msg = "NON_ADMIN_ROLE";
                        break;
                    case 5000003:       // Admin is not allowed.
                        msg = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        msg = fex.Description;
                        break;
                }

                response.Status = "error";
                response.Data = false;
                response.Message = msg;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Error, ErrorLevel.ERROR);

                response.Status = "error";
                response.Data = false;
                // Unexpected exceptions pass their raw Message back to the caller.
                response.Message = ex.Message;
            }

            return response;
        }
    }
}
