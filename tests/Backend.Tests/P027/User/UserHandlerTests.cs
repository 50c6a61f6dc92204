using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Dir;
using FENNOLIN.SL.Admin.DomainManagement;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.User.AddressBook;
using FENNOLIN.SL.User.Messages;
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
        [InlineData(5, null, "SplitValidInputMsg")]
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

        // Message search: the page asked for goes to the grid query (the message type column sorts
        // the other way round), the rows come back as records and the total is the query's count.
        [Fact]
        public async Task SearchAsksForThePageAndMapsTheRows()
        {
            var grid = new Fake<IGridRetrieval>();
            dynamic row = new ExpandoObject();
            row.xMessageID = 7L; row.xUserMsgID = 70L; row.xMsgNo = 1007L; row.xMID = "M7"; row.xMsgTypeID = 1; row.xSubject = "Invoice";
            row.xCrDate = null; row.xUserName = "jane"; row.xDomainName = "acme"; row.xSenderName = "Jane";
            row.xRecipientList = "Ken&#124Ann"; row.xMsgStatusID = 1; row.xMsgCurrStatus = "Sent"; row.xMsgPageCount = 3;
            row.xMsgTrackingValue = null; row.xAddress = "+1 212 555 0100";
            grid.Returns["SearchUsrMsgDt"] = new List<object> { row };
            grid.Returns["get_ItemCount"] = 41;
            var user = new Fake<IAuthUserContext>();
            user.Returns["get_Item"] = string.Empty;

            var result = await new Search.QueryHandler(grid.Object, user.Object).Handle(
                new Search.Query { Page = 2, Take = 20, SortBy = "msgtypelabel", Direction = "asc", IsBasicSearch = true, Subject = " Invoice " }, CancellationToken.None);

            var args = grid.Calls.Last(c => c.Item1 == "SearchUsrMsgDt").Item2;
            Assert.Equal(new object[] { 2, 20, "xMsgTypeID", OrderBy.DESC }, args.Take(4));
            Assert.Equal("Invoice", args[21]);
            Assert.Equal(41, result.Total);
            var record = Assert.Single(result.Records);
            Assert.Equal("1007", record.MsgNo);
            Assert.Equal("Ken, Ann", record.RecipientList);
            Assert.Equal(3, record.MsgPageCount);
        }

        // Documents grid: the page the pager asks for goes to the folder's query (the page's
        // drop-down lists then need the database, which isn't here).
        [Fact]
        public async Task DocumentGridAsksForThePagerPage()
        {
            var grid = new Fake<IGridRetrieval>();
            grid.Returns["GetDocumentDt"] = new List<object>();
            var user = Fake<IAuthUserContext>.Of((m, a) => "10");

            await Assert.ThrowsAnyAsync<Exception>(() => new FENNOLIN.SL.User.Documents.UDoc.QueryHandler(null, null, user, grid.Object).Handle(
                new FENNOLIN.SL.User.Documents.UDoc.Query { FolderId = "4", PageNum = 2, PageSize = 10 }, CancellationToken.None));

            Assert.Equal(new object[] { 2, 10 }, grid.Calls.Single(c => c.Item1 == "GetDocumentDt").Item2.Take(2));
        }

        // Tracking save: a standard user who is not the message's owner, approver or delegatee is
        // refused before any tracking record is read or written.
        [Fact]
        public async Task TrackingSaveOnAMessageTheUserCannotReachIsRefused()
        {
            var user = Fake<IAuthUserContext>.Of((m, a) => (string)a[0] == ClaimTypes.Role ? "STANDARD USER" : "5");
            var retrieval = new Fake<IObjRetrieval>();
            var save = new Tracking.SaveModel { ID = "7", TrackingType = "0", TrackingFormData = new FormModel[0],
                TrackingKeyInfo = new Tracking.TrackingKeyInfo { UserId = "9", MessageId = "7", TrackingKey = 2 } };

            var error = await Assert.ThrowsAsync<GARTEVIOException>(() => new Tracking.CommandHandler(user, null, retrieval.Object).Handle(save, CancellationToken.None));

            Assert.Equal(HttpStatusCode.Forbidden, error.ErrorType);
            Assert.Equal(new[] { "IsMsgAccessible" }, retrieval.Calls.Select(c => c.Item1));
        }

        // A file picked on a drive is fetched only by https from the drive's hosts: a link to an
        // address of this machine is not downloaded.
        [Fact]
        public void DriveFileLinkToThisMachineIsNotFetched()
        {
            using (var local = new P030.Loopback { Reply = _ => (200, "internal") })
            {
                Assert.Null(AttachDropBoxDoc.AttachCommandHandler.GetFileViaHttp(local.Url + "/report.pdf"));
            }
        }

        // A domain address book's login password, sent to the page encrypted, is read back by the
        // connection test as the stored password.
        [Fact]
        public async Task DomainAddressBookPasswordComesBackFromThePage()
        {
            var book = new AddrBook { AddrBookID = 3, DomainID = 1, VisibilityID = 1, IsAddrBookExt = true, ConnectionType = 3, LoginPassword = "s3cret" };
            var detail = await new DomainAddressBook.QueryDetailHandler(null, null, Fake<IObjRetrieval>.Of((m, a) => book))
                .Handle(new DomainAddressBook.QueryDetail { Id = "3" }, CancellationToken.None);
            var manager = new Fake<IUserManager>();

            await new AddressBooksUser.TestReadQueryHandler(manager.Object).Handle(new AddressBooksUser.TestReadQuery
            {
                DomainID = "1", IsAddrBookExt = "true", ConnectionType = "3", Action = "12",
                LoginPassword = detail.LoginPassword, LoginPasswordIsEncrypted = detail.LoginPasswordIsEncrypted
            }, CancellationToken.None);

            var tested = (AddrBook)manager.Calls.Single(c => c.Item1 == "TestExtConnection").Item2[0];
            Assert.Equal("s3cret", tested.LoginPassword);
        }

        // Profile "add as new": an address its parser finds invalid is refused with the parser's
        // error instead of being answered "true".
        [Fact]
        public async Task ProfileAddAsNewRefusesAnInvalidAddress()
        {
            var handler = new FENNOLIN.SL.User.Settings.UserProfile.AddAsNewhandler(null, null, null, null, null, null, null);

            var error = await Assert.ThrowsAsync<Exception>(() => handler.Handle(
                new FENNOLIN.SL.User.Settings.UserProfile.AddAsNewQuery { Type = "1", Address = "not an address", Format = "PDF" }, CancellationToken.None));

            Assert.Equal(ErrorMessage.InvalidEmailAddress, error.Message);
        }
    }
}
