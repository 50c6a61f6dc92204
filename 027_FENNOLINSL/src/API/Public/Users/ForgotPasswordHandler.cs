/*
 * Handles a forgot-password request by passing the user name to
 * IIdentityCollaborator.ForgotPasswordAsync and returning its boolean in a ResponseModel. A
 * GARTEVIOException is mapped to a message key by error code, and any other exception returns its
 * own Message. Both error paths log to log4net and LoggerManager and set Data to false.
 */
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public.Users
{
    public class ForgotPasswordHandler : IRequestHandler<ForgotPasswordRequest, ResponseModel<bool>>
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ForgotPasswordHandler));

        private readonly IIdentityCollaborator _collaborator;

        public ForgotPasswordHandler(IIdentityCollaborator collaborator)
        { _collaborator = collaborator; }

        public async Task<ResponseModel<bool>> Handle(ForgotPasswordRequest request, CancellationToken cancellationToken)
        {
            ResponseModel<bool> response = new ResponseModel<bool>();
            try
            {
                // Despite the AuthenticatedUID label, the value logged is request.Username.
                _log.DebugFormat("AuthenticatedUID: {0}", request.Username);
                // The success status and message are set whatever boolean comes back, so Data is
                // the only sign of a false result.
                bool b = await _collaborator.ForgotPasswordAsync(request.Username);

                response.Status = "success";
                response.Data = b;
                response.Message = "Email forgot password send successful.";
            }
            catch (GARTEVIOException fex)
            {
                _log.ErrorFormat("Error: {0}", fex);
                LoggerManager.LogError(fex, ErrorGroup.Error, ErrorLevel.ERROR);

                string msg = "";

                // 1001001 and 5000001 share INVALID_USER; any unlisted code falls back to the
                // exception's Description.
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
                // Unexpected exceptions return their raw Message to the caller, not a fixed key.
                response.Message = ex.Message;
            }

            return response;
        }
    }
}
