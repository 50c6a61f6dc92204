/*
 * Changes the signed-in user's password. The validator requires the current and new passwords, and
 * checks the new one's strength through the identity collaborator only when it is not blank. The
 * handler first checks that password reset is enabled in the application settings. It then asks
 * the SDK manager to update the authenticated user's password and reports the returned flag in
 * Data. No exception escapes: failures are logged and turned into Status "error", Data false and a
 * message, using the same error-code words as the reset-with-token handler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using WelsaRix.Web.Localization.User.Settings;
using log4net;
using FluentValidation;
using FENNOLIN.BP.Identity;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.API.Public.Users
{
    public class UpdatePasswordValidator : AbstractValidator<UpdatePasswordRequest>
    {
        private readonly IIdentityCollaborator _collaborator;

        public UpdatePasswordValidator(IIdentityCollaborator collaborator)
        {
            _collaborator = collaborator;
            RuleFor(m => m.CurrentPassword).NotEmpty();
            RuleFor(m => m.NewPassword).NotEmpty();
            RuleFor(m => m.NewPassword)
                .MustAsync(async (p, ct) => await _collaborator.IsPasswordValidAsync(p))
                .WithMessage(
                    "'New password' minimum 6 characters, at least 1 upper case, 1 lower case, 1 number and 1 special characters.")
                .When(key => !string.IsNullOrWhiteSpace(key.NewPassword));
        }
    }

    public class UpdatePasswordHandler : IRequestHandler<UpdatePasswordRequest, ResponseModel<bool>>
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(UpdatePasswordHandler));
        private readonly ISDKManager _manager;
        private readonly IIdentityCollaborator _collaborator;

        public UpdatePasswordHandler(ISDKManager manager, IIdentityCollaborator collaborator)
        {
            _manager = manager;
            _collaborator = collaborator;
        }

        public async Task<ResponseModel<bool>> Handle(UpdatePasswordRequest request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<bool>();
            try
            {
                // The user id is logged at debug level before the permission check.
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                // When the setting is off, this exception goes to the general catch below. The
                // caller gets Status "error" with the permission text as Message, and no update is
                // attempted.
                if (!AppCodeExtension.Load().User.PasswordReset)
                {
                    throw new Exception(SettingsResources.PermissionResetPassword);
                }

                // The user is always the authenticated one, passed as text; the request carries no
                // user id.
                var result = await _manager.UpdatePasswordAsync(_manager.AuthenticatedUID.ToString(),
                    request.CurrentPassword, request.NewPassword, _collaborator);

                // Status is "success" whenever the call returns, even if it returns false; Data
                // carries the returned flag.
                response.Status = "success";
                response.Data = result;
                response.Message = "Update password successful.";
            }
            catch (GARTEVIOException gartevioEx)
            {
                _log.ErrorFormat("Error: {0}", gartevioEx);
                LoggerManager.LogError(gartevioEx, ErrorGroup.User, ErrorLevel.Error);

                var errorResponse = "";

                switch (gartevioEx.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        errorResponse = "INVALID_USER";
                        break;
                    case 5000002:
                        errorResponse = "INVALID_ADMIN";
                        break;
                    case 2000002:
                        errorResponse = "NON_ADMIN_ROLE";
                        break;
                    case 5000003:
                        errorResponse = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        // Codes not listed pass the exception's Description through as the
                        // message.
                        errorResponse = gartevioEx.Description;
                        break;
                }

                response.Status = "error";
                response.Data = false;
                response.Message = errorResponse;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.User, ErrorLevel.Error);

                response.Status = "error";
                response.Data = false;
                response.Message = ex.Message;
            }

            return response;
        }
    }
}
