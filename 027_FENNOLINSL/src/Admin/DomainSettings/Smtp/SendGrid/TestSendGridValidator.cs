/*
 * Checks a SendGrid test request. API key, message and subject must be non-empty. Sender and
 * recipient must be non-empty and also pass the email-address format rule.
 */
using FluentValidation;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using FENNOLIN.SL.Context;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.SendGrid
{
    public class TestSendGridValidator : AbstractValidator<TestSendGridViewModel>
    {
        public TestSendGridValidator()
        {
            RuleFor(m => m.ApiKey).NotEmpty();
            RuleFor(m => m.Message).NotEmpty();
            RuleFor(m => m.SenderEmail).NotEmpty().EmailAddress();
            RuleFor(m => m.RecipientEmail).NotEmpty().EmailAddress();
            RuleFor(m => m.Subject).NotEmpty();
        }
    }
}
