/*
 * Validates a GetContactRequestModel with one FluentValidation rule: ContactID must not be empty
 * or default.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class GetContactRequestModelValidator : AbstractValidator<GetContactRequestModel>
    {
        public GetContactRequestModelValidator()
        {
            RuleFor(x => x.ContactID).NotEmpty();
        }
    }
}
