using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using FENNOLIN.Entity.Identity;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.Providers;
using Xunit;
using OX = DocumentFormat.OpenXml.Spreadsheet;

namespace Backend.Tests.P027
{
    public class CoreTests
    {
        // Sign-in's second factor: a code made from the user's secret passes within two 30 s steps
        // either side of now, and not beyond.
        [Theory]
        [InlineData(0, true)]
        [InlineData(-1, true)]
        [InlineData(1, true)]
        [InlineData(-4, false)]
        [InlineData(4, false)]
        public async Task TwoFactorCodeMustComeFromTheSecretAndBeCurrent(int steps, bool accepted)
        {
            // The secret is 20 ASCII bytes. The user record carries it Base32-encoded, while the
            // code is computed from the raw bytes, so a pass shows that both sides use the same
            // key.
            var secret = System.Text.Encoding.ASCII.GetBytes("12345678901234567890");
            var user = new UserIdentity { GoogleAuthSecretKey = OtpNet.Base32Encoding.ToString(secret) };
            // Each step shifts the time by 30 s into a neighbouring window. Steps -1, 0 and 1 must
            // pass, and ±4, two minutes away, must fail.
            var code = new OtpNet.Totp(secret).ComputeTotp(DateTime.UtcNow.AddSeconds(30 * steps));

            // Null is passed for the manager, so the check rests on the code and the user's stored
            // secret alone.
            Assert.Equal(accepted, await new GoogleAuthenticatorTokenProvider().ValidateAsync("TwoFactor", code, null, user));
        }

        /// <summary>
        /// The record each query row is mapped into; the rows carry its property names behind the
        /// "x" prefix.
        /// </summary>
        public class Row
        {
            public int UserID { get; set; }
            public string Name { get; set; }
            public bool IsActive { get; set; }
            public string Note { get; set; }
        }

        /// <summary>
        /// A grid over fixed rows in place of a query. InitData returns three expando rows with
        /// prefixed keys, plus a key named Other that matches no Row property.
        /// </summary>
        private sealed class UserGrid : GridHandler<Row, Pagination>
        {
            public override IEnumerable<object> InitData(Pagination request)
            {
                // The ids are longs although Row.UserID is an int, and IsActive is 1 or 0 rather
                // than a bool, so the mapping must convert types. Bob (7) is the only inactive
                // row.
                return new[] { (5L, "Ann", 1), (7L, "Bob", 0), (9L, "Annette", 1) }.Select(r =>
                {
                    IDictionary<string, object> row = new ExpandoObject();
                    row["xUserID"] = r.Item1;
                    row["xName"] = r.Item2;
                    row["xIsActive"] = r.Item3;
                    // A NULL column arrives as DBNull, and the mapping must accept it.
                    row["xNote"] = DBNull.Value;
                    row["Other"] = "no prefix";
                    return (object)row;
                }).ToList();
            }
        }

        // A grid reads query rows ("x" + property name) into records, keeps those whose filter
        // fields hold the text, counts them, sorts, then pages.
        [Theory]
        [InlineData("", "DESC", null, "9,7,5", 3)]
        [InlineData("ann", "ASC", null, "5,9", 2)]
        [InlineData("", "ASC", 1, "7", 3)]
        public void GridFiltersSortsAndPagesQueryRows(string filter, string direction, int? skip, string ids, int total)
        {
            var grid = new UserGrid();
            // Take is set only when Skip is. The first two cases therefore return every matching
            // row, and the third returns one page of one row.
            var request = new Pagination { Filter = filter, FilterFields = "Name", SortBy = "UserID", Direction = direction, Skip = skip, Take = skip.HasValue ? 1 : (int?)null };

            // "x" is the prefix that the query's column names carry.
            var rows = grid.InitGrid(request, "UserID", "x").ToList();

            // With the filter "ann" on Name, both Ann and Annette match whatever the case, giving
            // 5,9 in ascending order. With no filter, skipping 1 and taking 1 from 5,7,9 leaves 7.
            Assert.Equal(ids, string.Join(",", rows.Select(r => r.UserID)));
            // The total is counted after filtering but before paging: the third case returns one
            // row yet reports 3.
            Assert.Equal(total, grid.Total);
            // IsActive came in as 1 or 0, and only Bob (7) holds 0.
            Assert.All(rows, r => Assert.Equal(r.UserID != 7, r.IsActive));
        }

        // A filter over a field that the rows leave empty (xNote is DBNull) still finds the rows
        // whose other fields hold the text.
        [Fact]
        public void GridFilterOverAnEmptyFieldStillFindsTheRows()
        {
            // Note is DBNull in every row, so the match must come from Name: Ann (5) and Annette
            // (9).
            var request = new Pagination { Filter = "ann", FilterFields = "Note,Name", SortBy = "UserID", Direction = "ASC" };

            var rows = new UserGrid().InitGrid(request, "UserID", "x").ToList();

            Assert.Equal("5,9", string.Join(",", rows.Select(r => r.UserID)));
        }

        // A user whose general settings hold no culture rows keeps the en-US default.
        [Fact]
        public void UserWithoutCultureSettingsGetsTheDefaultCulture()
        {
            // The only setting has nothing to do with culture, so the lookup finds no culture row.
            var settings = new List<FENNOLIN.Entity.Cfg.UserConfig> { new FENNOLIN.Entity.Cfg.UserConfig { UserID = 5, ConfigID = "COMPANY.NAME", ConfigValue = "Acme" } };
            // The fake answers GetGeneralSetting with that list and returns null for any other
            // call.
            var usr = Fake<FENNOLIN.BL.IF.Data.IUsrRetrieval>.Of((m, a) => m == "GetGeneralSetting" ? settings : null);

            // Only the user retrieval is given and the other dependencies are null, so this path
            // must not touch them.
            Assert.Equal("en-US", new ConfigureDomain.AddrBookQueryHandler(null, null, null, usr).GetUserCulture(5).Name);
        }

        // A mail the SMTP server does not take (nothing listens on its port) fails the send, so
        // the caller can tell the user instead of reporting the mail as sent.
        [Fact]
        public async Task MailTheServerDoesNotTakeFailsTheSend()
        {
            // Binding to port 0 lets the OS pick a free port. Stopping the listener again leaves
            // nothing listening there, so a connection to it is expected to be refused.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var service = new FENNOLIN.SL.Services.Email.EmailService();
            // The SMTP settings field is private, so reflection replaces it with a section that
            // points at the closed port.
            typeof(FENNOLIN.SL.Services.Email.EmailService).GetField("_smtp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(service,
                new FENNOLIN.SL.Account.SmtpSection { Basic = new FENNOLIN.SL.Account.Smtp.BasicConfigElement { Server = "127.0.0.1", Port = port, From = "noreply@example.test", DefaultCredentials = true } });

            // The test passes only if SendAsync surfaces the failure as an exception instead of
            // completing.
            await Assert.ThrowsAnyAsync<Exception>(() => service.SendAsync(new Microsoft.AspNet.Identity.IdentityMessage { Destination = "ann@example.test", Subject = "Reset Password", Body = "<p>Reset</p>" }));
        }

        // The lenient conversions request values and settings go through.
        [Theory]
        [InlineData(" 42 ", 42L, true)]
        [InlineData("abc", 0L, false)]
        [InlineData(null, 0L, false)]
        [InlineData("1", 1L, true)]
        [InlineData("True", 0L, true)]
        [InlineData("no", 0L, false)]
        public void RequestValuesConvertLeniently(string value, long number, bool flag)
        {
            // " 42 " is trimmed to 42, while "abc" and null give 0. ToBoolean accepts "1" and
            // "True" but not "no", and "1" also converts to the number 1.
            Assert.Equal(number, value.ConvertToLong());
            Assert.Equal(flag, value.ToBoolean());
            // Null becomes the empty string, and other values come back unchanged, surrounding
            // spaces included.
            Assert.Equal(value ?? "", value.ConvertToString());
        }

        [Theory]
        [InlineData("tif", ConversionUtils.FormatFile.TIF)]
        [InlineData("PDF", ConversionUtils.FormatFile.PDF)]
        [InlineData("docx", ConversionUtils.FormatFile.PDF)]
        [InlineData(null, ConversionUtils.FormatFile.PDF)]
        public void PreferredFileFormatFallsBackToPdf(string stored, ConversionUtils.FormatFile expected)
        {
            // Matching ignores case ("tif", "PDF"), and an unknown extension or null falls back to
            // PDF.
            Assert.Equal(expected, stored.EnumFileFormat());
        }

        /// <summary>
        /// Stands in for the signed-in user that the export handler reads: id 7, name ann, the
        /// invariant culture, and every permission granted.
        /// </summary>
        private sealed class ExportUser : FENNOLIN.SL.Context.IAuthUserContext
        {
            public string UserId => "7";
            public string Username => "ann";
            public string this[string index] => index == "USER.NAME" ? "ann" : "7";
            public System.Globalization.CultureInfo CurrentCulture => System.Globalization.CultureInfo.InvariantCulture;
            public void AddClaim(System.Security.Claims.Claim claim) { }
            public void AddClaims(IEnumerable<System.Security.Claims.Claim> claims) { }
            public bool HasPermission(IEnumerable<object> domainId) => true;
            public bool IsDomainOwner() => false;
        }

        // Server export of a grid: the chosen columns of the rows, under a header row, written as
        // the asked format and handed back as a data URI.
        [Theory]
        [InlineData(".xlsx")]
        [InlineData(".csv")]
        [InlineData(".pdf")]
        public async Task ServerExportWritesTheGridRows(string ext)
        {
            // Each data cell carries its field name and value, with the column's position placed
            // in Hidden as text.
            ExcelColumnModel Cell(string field, string value, string column) => new ExcelColumnModel { Field = field, Value = value, Hidden = column };
            // Only two columns are asked for, so the third cell ("secret") must not appear. "Bob,
            // Jr" holds a comma to test CSV quoting.
            var query = new ServerExport.ExportQuery
            {
                FileName = "faxes", FileExt = ext, IsReturnFile = true, DateRange = "2026-12-01|2026-12-13",
                Column = new[] { new ExcelColumnModel { Title = "Name", Field = "Name" }, new ExcelColumnModel { Title = "Fax", Field = "Fax", Width = "90" } },
                Data = new[]
                {
                    new[] { Cell("name", "Ann", "0"), Cell("fax", "+4420 7946 0000", "1"), Cell("secret", "x", "2") },
                    new[] { Cell("name", "Bob, Jr", "0"), Cell("fax", "555-0100", "1"), Cell("secret", "y", "2") }
                }
            };

            // With IsReturnFile set, the file comes back as the result's data URI, which the rest
            // of the test decodes.
            var result = await new ServerExport.ExportHandler(new ExportUser(), null, null).Handle(query, default);

            Assert.Equal("Success", result.Status);
            // Everything after the first comma of the data URI is the Base64 payload.
            var bytes = Convert.FromBase64String(result.Data.DataUri.Substring(result.Data.DataUri.IndexOf(',') + 1));
            var expected = new[] { new[] { "Name", "Fax" }, new[] { "Ann", "+4420 7946 0000" }, new[] { "Bob, Jr", "555-0100" } };
            // CSV uses CRLF line ends and quotes only the field that holds a comma. A leading
            // byte-order mark, if one is written, is stripped before comparing.
            if (ext == ".csv")
                Assert.Equal("Name,Fax\r\nAnn,+4420 7946 0000\r\n\"Bob, Jr\",555-0100\r\n", new System.Text.UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'));
            else if (ext == ".xlsx")
                using (var doc = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(new System.IO.MemoryStream(bytes), false))
                {
                    // The shared string table part is optional, so it is read with a null check.
                    var shared = doc.WorkbookPart.SharedStringTablePart?.SharedStringTable.Elements<OX.SharedStringItem>().Select(i => i.InnerText).ToList();
                    // A shared-string cell holds an index into that table; "0", for example, names
                    // its first entry. Any other cell holds its text directly.
                    string Text(OX.Cell c) => c.DataType?.Value == OX.CellValues.SharedString ? shared[int.Parse(c.CellValue.Text)] : c.InnerText;
                    var rows = doc.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<OX.Row>()
                        .Select(r => r.Elements<OX.Cell>().Select(Text).ToArray()).ToArray();
                    // Comparing the whole grid shows that the header row comes first and that the
                    // secret column is absent.
                    Assert.Equal(expected, rows);
                }
            else
                using (var pdf = PdfSharp.Pdf.IO.PdfReader.Open(new System.IO.MemoryStream(bytes), PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
                    Assert.Equal(1, pdf.PageCount);
        }

        // A checkbox or format posted by a page, as a parser's file format and as a stored flag.
        [Theory]
        [InlineData("true", "PDF", "1")]
        [InlineData("False", "TIF", "0")]
        [InlineData("tif", "TIF", "0")]
        [InlineData("", "PDF", "0")]
        public void PostedFormatsAndFlagsAsStored(string value, string format, string flag)
        {
            // "true" gives PDF and "1", and "False" gives TIF and "0". A format name such as "tif"
            // is also read, and "" gives PDF and "0".
            Assert.Equal(format, value.FileFormat());
            Assert.Equal(flag, value.StringToBoolInt());
        }

        // Addresses are shown with their passwords masked; notices ","-separated.
        [Fact]
        public void ShownAddressesHidePasswords()
        {
            // Only the value after pwd= is replaced, by four asterisks whatever its length, and
            // the user name stays visible.
            Assert.Equal("ftp://h/usr=ann;pwd=****", "ftp://h/usr=ann;pwd=s3cret".FormatDisplayAddr());
            // Semicolon-separated addresses become comma-separated, with the spaces dropped.
            Assert.Equal("a@b.test,c@d.test", "a@b.test; c@d.test".FormatNotiAddr());
        }
    }
}
