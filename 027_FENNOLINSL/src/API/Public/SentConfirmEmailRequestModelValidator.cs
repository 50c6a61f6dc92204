/*
 * Requires both UserId and Username of a confirm-email request to be non-empty, and reports each
 * missing value as a separate validation failure.
 */
#region Using
using FluentValidation;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using log4net;
using MediatR;
#endregion
namespace FENNOLIN.SL.API.Public
{
    public class SentConfirmEmailRequestModelValidator : AbstractValidator<SentConfirmEmailRequestModel>
    {
        public SentConfirmEmailRequestModelValidator()
        {
            RuleFor(x => x.UserId).NotEmpty();
            RuleFor(x => x.Username).NotEmpty();
        }
    }
}
