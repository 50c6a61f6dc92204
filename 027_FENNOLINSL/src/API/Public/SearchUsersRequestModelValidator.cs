/*
 * FluentValidation rules requiring each search filter string on SearchUsersRequestModel to be
 * non-null, while empty strings pass. The handler relies on this: it calls ToLower on Active
 * through ConvertYesNoOption, which fails on null, and it reads an empty AllDomain as all domains.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class SearchUsersRequestModelValidator : AbstractValidator<SearchUsersRequestModel>
    {
        public SearchUsersRequestModelValidator()
        {
            RuleFor(x => x.UserName).NotNull().WithMessage("UserName must not be null.");

            RuleFor(x => x.DisplayName).NotNull().WithMessage("DisplayName must not be null.");

            RuleFor(x => x.Active).NotNull().WithMessage("Active must not be null. ");

            RuleFor(x => x.FirstName).NotNull().WithMessage("FirstName must not be null.");

            RuleFor(x => x.LastName).NotNull().WithMessage("LastName must not be null. ");

            RuleFor(x => x.PreferredAddress).NotNull().WithMessage("PreferredAddress must not be null. ");

            RuleFor(x => x.AllDomain).NotNull().WithMessage("AllDomain must not be null.");
        }
    }
}
