/*
 * Requires a Username on ForgotPasswordRequest; FluentValidation's NotEmpty rejects null, empty
 * and whitespace-only strings.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public.Users
{
    public class ForgotPasswordValidator : AbstractValidator<ForgotPasswordRequest>
    {
        public ForgotPasswordValidator()
        {
            RuleFor(m => m.Username)
                .NotEmpty();
        }
    }
}
