/*
 * Requires a non-null book id and a non-empty name, and checks a length of 3 to 50 characters only
 * when a name is given, as the create validator does.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class UpdateAddressBookRequestModelValidator : AbstractValidator<UpdateAddressBookRequestModel>
    {
        public UpdateAddressBookRequestModelValidator()
        {
            RuleFor(x => x.BookID).NotNull();

            RuleFor(x => x.AddressBookName).NotEmpty();

            RuleFor(x => x.AddressBookName)
                .Length(3, 50)
                .When(x => !string.IsNullOrEmpty(x.AddressBookName));
        }
    }
}
