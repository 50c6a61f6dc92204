using FENNOLIN.BP.IF;
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{

    /// <summary>
    /// Class for sending confirmation emails to users using the SentConfirmEmailRequestModel.
    /// This class handles the request and interacts with the ISDKManager and IIdentityCollaborator interfaces
    /// to send the confirmation email. It supports returning a ResponseModel based on the outcome of the request.
    /// </summary>
    public sealed class SentConfirmEmail : IRequestHandler<SentConfirmEmailRequestModel, ResponseModel<bool>>
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(SentConfirmEmail));

        private readonly ISDKManager _manager;
        private readonly IIdentityCollaborator _collaborator;

        public SentConfirmEmail(
            ISDKManager manager,
            IIdentityCollaborator collaborator
            )
        {
            _manager = manager;
            _collaborator = collaborator;
        }

        /// <summary>
        /// Handles the sending of a confirmation email using the SentConfirmEmailRequestModel.
        /// This method processes the request and uses the ISDKManager and IIdentityCollaborator interfaces
        /// to send the confirmation email asynchronously. It returns a ResponseModel indicating the outcome
        /// of the request, such as success or failure, and any relevant messages or data.
        /// </summary>
        /// <param name="request">The SentConfirmEmailRequestModel containing the confirmation email request.</param>
        /// <param name="cancellationToken">The cancellation token for the asynchronous operation.</param>
        /// <returns>A Task representing the asynchronous operation that returns a ResponseModel indicating the outcome of the request, with status and message.</returns>
        public async Task<ResponseModel<bool>> Handle(SentConfirmEmailRequestModel request, CancellationToken cancellationToken)
        {
            // Data stays false unless the send path completes, so every error response carries
            // false.
            ResponseModel<bool> response = new ResponseModel<bool>();
            try
            {
                // Logged before any work so the caller's identity appears in the debug log even
                // when sending fails.
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // The setting is parsed on every request, so a missing or non-boolean
                // "accactivation:enable" value throws here and is reported as an error rather than
                // treated as disabled.
                if (bool.Parse(ConfigurationManager.AppSettings.Get("accactivation:enable")))
                {
                    // When activation is disabled nothing is sent, yet the response below still
                    // reports success and claims the email was sent.
                    await _collaborator.SendConfirmationEmail(request.UserId, request.Username);
                }

                response.Status = "success";
                response.Data = true;
                response.Message = "Confirmation email has been sent.";
            }
            catch (GARTEVIOException ex)
            {
                _log.ErrorFormat("Error: {0}", ex);

                LoggerManager.LogError(ex, ErrorGroup.ServiceLayer, ErrorLevel.API);

                response.Status = "error";
                // Known error codes are turned into short error names; any other code falls back
                // to the exception's own description, so new codes surface as free text until
                // mapped here.
                switch (ex.ErrorCode)
                {
                    // Both codes map to the same name, so a caller cannot tell them apart from the
                    // response.
                    case 1001001:
                    case 5000001:
                        response.Message = "INVALID_USER";
                        break;
                    case 2000002:
                        response.Message = "NON_ADMIN_ROLE";
                        break;
                    case 2012006:
                        response.Message = "INVALID_DOMAIN";
                        break;
                    case 5000002:
                        response.Message = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        response.Message = "ADMIN_NOT_ALLOW";
                        break;
                    case 5000005:
                        response.Message = "INVALID_DOMAIN_NAME";
                        break;
                    case 9000002:
                        response.Message = "USER_NOT_FOUND";
                        break;
                    default:
                        response.Message = ex.Description;
                        break;
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);

                LoggerManager.LogError(ex, ErrorGroup.ServiceLayer, ErrorLevel.API);

                response.Status = "error";
                response.Message = ex.Message;
            }

            return response;
        }
    }
}
