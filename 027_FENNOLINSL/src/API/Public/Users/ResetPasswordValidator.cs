/*
 * Validates a reset request: Ids and Password must be non-empty. A non-blank password must also
 * pass IIdentityCollaborator.IsPasswordValidAsync, whose failure shows the fixed complexity
 * message.
 */
using FluentValidation;
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity.Api;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public.Users
{
    public class ResetPasswordValidator : AbstractValidator<ResetPasswordRequest>
    {
        private readonly IIdentityCollaborator _collaborator;

        public ResetPasswordValidator(IIdentityCollaborator collaborator)
        {
            _collaborator = collaborator;
            RuleFor(m => m.Ids).NotEmpty();
            RuleFor(m => m.Password).NotEmpty();
            // The When guard skips the async check for blank passwords, which NotEmpty already
            // reports, so a blank password yields one error rather than two.
            RuleFor(m => m.Password).MustAsync(async (p, ct) => await _collaborator.IsPasswordValidAsync(p)).When(key => !string.IsNullOrWhiteSpace(key.Password)).WithMessage("'New password' minimum 6 characters, at least 1 upper case, 1 lower case, 1 number and 1 special characters.");
        }

        private async Task<bool> IsPasswordValid(string p, CancellationToken ct)
        { return await _collaborator.IsPasswordValidAsync(p); }
    }
}
