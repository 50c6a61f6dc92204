/*
 * FluentValidation rule for a SendGridViewModel: only ApiKey must be non-empty.
 */
using FluentValidation;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.SendGrid
{
    public class SendGridValidator : AbstractValidator<SendGridViewModel>
    {
        public SendGridValidator()
        {
            RuleFor(m => m.ApiKey).NotEmpty();
        }
    }
}
