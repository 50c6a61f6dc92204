/*
 * Rejects only a null book id; any non-null value, zero included, passes this rule.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class DeleteAddressBookRequestModelValidator : AbstractValidator<DeleteAddressBookRequestModel>
    {
        public DeleteAddressBookRequestModelValidator()
        {
            RuleFor(x => x.AddressBookID).NotNull();
        }
    }
}
