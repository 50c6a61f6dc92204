using System.Linq;
using FENNOLIN.SL.User.AddressBook;
using WelsaRix.Web.Localization.Global;
using Xunit;

namespace Backend.Tests.P027
{
    public class ContactTests
    {
        // Contact add: an empty name is refused; the preferred address (2 = fax) must be given and parse.
        [Theory]
        [InlineData("", "+1 212 555 0100", "DisplayName", null)]
        [InlineData("Jane Doe", "", "FaxNumber", null)]
        [InlineData("Jane Doe", "12ab34", "FaxNumber", "Invalid input format.")]
        [InlineData("Jane Doe", "+1 212 555 0100", null, null)]
        public void ContactNeedsANameAndItsPreferredAddress(string name, string fax, string failedProperty, string parserError)
        {
            var detail = new Contact.Detail { DisplayName = name, PreferAddress = 2, FaxNumber = fax };

            var result = new Contact.DetailValidator(null, null).Validate(detail);

            if (failedProperty == null)
            {
                Assert.True(result.IsValid);
                return;
            }
            var error = Assert.Single(result.Errors);
            Assert.Equal(failedProperty, error.PropertyName);
            Assert.Equal(parserError ?? ErrorMessage.RequiredField, error.ErrorMessage);
        }
    }
}
