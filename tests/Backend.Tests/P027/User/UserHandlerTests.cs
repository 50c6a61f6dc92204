using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.SL.User.AddressBook;
using FENNOLIN.SL.User.Messages.Split;
using FENNOLIN.SL.User.New;
using FENNOLIN.SL.User.Search;
using WelsaRix.Web.Localization.Global;
using WelsaRix.Web.Localization.User.MessageResx;
using Xunit;

namespace Backend.Tests.P027
{
    public class UserHandlerTests
    {
        [Theory]
        [InlineData("", true)]
        [InlineData("Jane Doe", false)]
        public void NewFaxNeedsASenderName(string senderName, bool refused)
        {
            var result = new Send.ModelValidator().Validate(new Send.Model { SenderName = senderName, Subject = "Quarterly report" });

            Assert.Equal(refused, !result.IsValid);
            if (refused)
            {
                Assert.Equal(ErrorMessage.RequiredField, result.Errors.Single(e => e.PropertyName == "SenderName").ErrorMessage);
            }
        }

        [Theory]
        [InlineData(1, "1", "SplitLessInputMsg")]
        [InlineData(5, "1-2, 3,", null)]
        [InlineData(5, "4-2", "SplitAscInputMsg")]
        [InlineData(5, "2-9", "SplitGreaterInputMsg")]
        [InlineData(5, "0-2", "SplitGreaterInputMsg")]
        [InlineData(5, "1-x", "SplitValidInputMsg")]
        public async Task SplitRangesMustBeNumbersInOrderWithinThePages(int pages, string split, string messageKey)
        {
            var model = new SplitRequestModel { Pages = pages, Split = split, MessageId = 7 };

            var result = await new SplitRequestModelValidator().ValidateAsync(model);

            if (messageKey == null)
            {
                Assert.True(result.IsValid);
                return;
            }
            string expected = MessageResource.ResourceManager.GetString(messageKey, MessageResource.Culture);
            Assert.Contains(result.Errors, e => e.PropertyName == "splitInput" && e.ErrorMessage == expected);
        }

        // Message search: a page size of 0 asks for nothing, so no query runs (no grid retrieval given).
        [Fact]
        public async Task SearchWithAPageSizeOfZeroReturnsNothing()
        {
            var result = await new Search.QueryHandler(null, null).Handle(new Search.Query { Take = 0 }, CancellationToken.None);

            Assert.Equal(0, result.Total);
            Assert.Empty(result.Records);
        }
    }
}
