/*
 * Checks a MailGun test request: recipient, message, subject, URL, API key and domain must be
 * non-empty. SenderEmail has no rule here and no address-format check.
 */
using FluentValidation;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.MailGun
{
    public class TestMailGunValidator : AbstractValidator<TestMailGunViewModel>
    {
        public TestMailGunValidator()
        {
            RuleFor(m => m.RecipientEmail).NotNull().NotEmpty();
            RuleFor(m => m.Message).NotNull().NotEmpty();
            RuleFor(m => m.Subject).NotNull().NotEmpty();
            RuleFor(m => m.Url).NotNull().NotEmpty();
            RuleFor(m => m.ApiKey).NotNull().NotEmpty();
            RuleFor(m => m.Domain).NotNull().NotEmpty();
        }
    }
}
