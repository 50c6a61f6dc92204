/*
 * Requires the User field to be non-empty; null or empty values fail this rule.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class GetUserFaxSettingRequestModelValidator : AbstractValidator<GetUserFaxSettingRequestModel>
    {
        public GetUserFaxSettingRequestModelValidator()
        {
            RuleFor(x => x.User).NotEmpty();
        }
    }
}
