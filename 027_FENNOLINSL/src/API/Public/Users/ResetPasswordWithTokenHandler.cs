/*
 * Resets a user's password with a reset code. The validator requires a username, password and
 * code, and asks the identity collaborator whether the new password is strong enough. The handler
 * passes the username, code and new password to the collaborator and never lets an exception
 * escape. On success it sets Status to "success" and Data to true. On any failure it logs the
 * error, sets Status to "error" and Data to false, and puts an error word or the exception text in
 * Message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using WelsaRix.Web.Localization.User.Settings;
using log4net;
using FluentValidation;
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using MediatR;

namespace FENNOLIN.SL.API.Public.Users
{
    public class ResetPasswordWithTokenValidator : AbstractValidator<ResetPasswordWithTokenRequest>
    {
        private readonly IIdentityCollaborator _collaborator;

        public ResetPasswordWithTokenValidator(IIdentityCollaborator collaborator)
        {
            _collaborator = collaborator;
            RuleFor(m => m.Username).NotEmpty();
            RuleFor(m => m.Password).NotEmpty();
            // The strength check runs only for a non-blank password, so a blank one yields just
            // the NotEmpty error. The message text describes the rule, but the verdict is whatever
            // IsPasswordValidAsync returns.
            RuleFor(m => m.Password)
                .MustAsync(async (p, ct) => await _collaborator.IsPasswordValidAsync(p))
                .WithMessage(
                    "'New password' minimum 6 characters, at least 1 upper case, 1 lower case, 1 number and 1 special characters.")
                .When(key => !string.IsNullOrWhiteSpace(key.Password));

            RuleFor(m => m.Code).NotEmpty();
        }
    }

    public class ResetPasswordWithTokenHandler : IRequestHandler<ResetPasswordWithTokenRequest, ResponseModel<bool>>
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ResetPasswordWithTokenHandler));
        private readonly IIdentityCollaborator _collaborator;

        public ResetPasswordWithTokenHandler(IIdentityCollaborator collaborator)
        {
            _collaborator = collaborator;
        }

        public async Task<ResponseModel<bool>> Handle(ResetPasswordWithTokenRequest request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<bool>();
            try
            {
                // Only the username is logged; the code and password are not.
                _log.DebugFormat("Username: {0}", request.Username);

                await _collaborator.ResetPasswordAsync(request.Username, request.Code, request.Password);

                // These three fields are set only after ResetPasswordAsync completes without
                // throwing.
                response.Status = "success";
                response.Data = true;
                response.Message = "Reset password successful.";
            }
            catch (GARTEVIOException gartevioEx)
            {
                _log.ErrorFormat("Error: {0}", gartevioEx);
                LoggerManager.LogError(gartevioEx, ErrorGroup.User, ErrorLevel.Error);

                var errorResponse = "";

                // Both 1001001 and 5000001 map to INVALID_USER. Codes not listed fall through to
                // the exception's Description, so unmapped errors show their own text.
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
                // Failures that are not GARTEVIO exceptions pass the exception's Message directly
                // to the caller.
                response.Message = ex.Message;
            }

            return response;
        }
    }
}
