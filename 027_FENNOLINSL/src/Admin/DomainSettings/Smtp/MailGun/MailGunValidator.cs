/*
 * FluentValidation rules for a MailGunViewModel: Url, ApiKey and Domain must all be non-null and
 * non-empty.
 */
using FluentValidation;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.MailGun
{
    public class MailGunValidator : AbstractValidator<MailGunViewModel>
    {
        public MailGunValidator()
        {
            RuleFor(m => m.Url).NotNull().NotEmpty();
            RuleFor(m => m.ApiKey).NotNull().NotEmpty();
            RuleFor(m => m.Domain).NotNull().NotEmpty();
        }
    }
}
