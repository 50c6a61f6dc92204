/*
 * Rejects a missing book name and checks a length of 3 to 50 only when a name is present, so a
 * null or empty name gets one error, not two.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class CreateAddressBookRequestModelValidator : AbstractValidator<CreateAddressBookRequestModel>
    {
        public CreateAddressBookRequestModelValidator()
        {
            RuleFor(x => x.AddressBookName).NotEmpty();

            RuleFor(x => x.AddressBookName)
                .Length(3, 50)
                .When(x => !string.IsNullOrEmpty(x.AddressBookName));
        }
    }
}
