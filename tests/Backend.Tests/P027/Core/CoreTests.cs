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
            var secret = System.Text.Encoding.ASCII.GetBytes("12345678901234567890");
            var user = new UserIdentity { GoogleAuthSecretKey = OtpNet.Base32Encoding.ToString(secret) };
            var code = new OtpNet.Totp(secret).ComputeTotp(DateTime.UtcNow.AddSeconds(30 * steps));

            Assert.Equal(accepted, await new GoogleAuthenticatorTokenProvider().ValidateAsync("TwoFactor", code, null, user));
        }

        public class Row
        {
            public int UserID { get; set; }
            public string Name { get; set; }
            public bool IsActive { get; set; }
        }

        private sealed class UserGrid : GridHandler<Row, Pagination>
        {
            public override IEnumerable<object> InitData(Pagination request)
            {
                return new[] { (5L, "Ann", 1), (7L, "Bob", 0), (9L, "Annette", 1) }.Select(r =>
                {
                    IDictionary<string, object> row = new ExpandoObject();
                    row["xUserID"] = r.Item1;
                    row["xName"] = r.Item2;
                    row["xIsActive"] = r.Item3;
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
            var request = new Pagination { Filter = filter, FilterFields = "Name", SortBy = "UserID", Direction = direction, Skip = skip, Take = skip.HasValue ? 1 : (int?)null };

            var rows = grid.InitGrid(request, "UserID", "x").ToList();

            Assert.Equal(ids, string.Join(",", rows.Select(r => r.UserID)));
            Assert.Equal(total, grid.Total);
            Assert.All(rows, r => Assert.Equal(r.UserID != 7, r.IsActive));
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
            Assert.Equal(number, value.ConvertToLong());
            Assert.Equal(flag, value.ToBoolean());
            Assert.Equal(value ?? "", value.ConvertToString());
        }

        [Theory]
        [InlineData("tif", ConversionUtils.FormatFile.TIF)]
        [InlineData("PDF", ConversionUtils.FormatFile.PDF)]
        [InlineData("docx", ConversionUtils.FormatFile.PDF)]
        [InlineData(null, ConversionUtils.FormatFile.PDF)]
        public void PreferredFileFormatFallsBackToPdf(string stored, ConversionUtils.FormatFile expected)
        {
            Assert.Equal(expected, stored.EnumFileFormat());
        }
    }
}
