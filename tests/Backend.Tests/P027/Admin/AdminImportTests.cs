using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using FENNOLIN.BP.Identity;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Network.IO;
using FENNOLIN.SL.Admin.Utilities;
using ImportContact = FENNOLIN.SL.Admin.Utilities.ImportContact;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using Newtonsoft.Json;
using Xunit;

namespace Backend.Tests.P027
{
    /// <summary>
    /// The Admin handlers that work on input alone: the user grid exported by Report and read back by
    /// ImportUsers, the contact CSV import, and the import's password rule. The business process
    /// managers (database) are recording fakes.
    /// </summary>
    public class AdminImportTests
    {
        static IAuthUserContext Context() => Fake<IAuthUserContext>.Of((m, a) => m == "get_Item" ? "1" : null);

        static ExcelColumnModel Cell(string field, string value) => new ExcelColumnModel { Field = field, Value = value };

        [Fact]
        public void UserGridExportedAsCsvIsImportedBackRowForRow()
        {
            var users = new[] { new[] { "alice", "Alice Ames", "alice@example.test" }, new[] { "bob", "Bob, Jr.", "bob@example.test" } };
            var export = new Report.ExportQuery
            {
                FileName = "users", FileExt = ".csv", IsReturnFile = true, DateRange = "2026-01-01|2026-01-31",
                Column = new[] { "UserName", "DisplayName", "Email" }.Select(f => new ExcelColumnModel { Field = f, Title = f, Width = "120px", Hidden = "false" }).ToList(),
                Data = users.Select(u => (IEnumerable<ExcelColumnModel>)new[] { Cell("UserName", u[0]), Cell("DisplayName", u[1]), Cell("Email", u[2]) }).ToList(),
            };
            var exported = new Report.ExportHandler(Context(), Fake<IIdentityCollaborator>.Of((m, a) => null), null)
                .Handle(export, CancellationToken.None).Result;
            Assert.Equal("Success", exported.Status);
            var csv = Convert.FromBase64String(exported.Data.DataUri.Substring(exported.Data.DataUri.IndexOf(",") + 1));

            // ImportUsers reads the upload back from the application's temp folder by its file name.
            var path = new AppServer().MapTempPath("p027-users.csv");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, csv);

            FENNOLIN.Entity.Uti.ImportUser imported = null;
            var admin = Fake<IAdminManager>.Of((m, a) => { if (m == "ImportUser") { imported = (FENNOLIN.Entity.Uti.ImportUser)a[0]; return imported.DataTable.Rows.Count; } return null; });
            var header = new[] { "1_UserName", "2_DisplayName", "3_Email" }.Select((n, i) => new ImportUsers.FormModel { Name = n, Value = (i + 1).ToString() });
            var result = new ImportUsers.ImportUserHandler(null, Context(), null, admin, Fake<IIdentityCollaborator>.Of((m, a) => null)).Handle(new ImportUsers.ImportUserQuery
            {
                UserID = "1", DomainID = "1", FormColumnHeaderData = JsonConvert.SerializeObject(header), FileType = "1", HeaderFormat = "1",
                FileSelected = new ImportUsers.FileModel { name = "users.csv", Path = "p027-users.csv", FileData = "", FullFile = "[]" },
                DelimiterFormat = "CSVDelimited", HasHeader = "true", UserRole = "3", UserPassword = "P@ssw0rd!", ReceiveNotification = "true",
                SendNotification = "false", FileAttachmentFormat = "true", AddressType = "1", RoutePriority = "0", Authentication = "0", RouteLength = "0",
            }, CancellationToken.None).Result;

            Assert.NotNull(imported);
            Assert.Equal(new[] { "UserName", "DisplayName", "Email" }, imported.DataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(users, imported.DataTable.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(c => c.ToString()).ToArray()));
            Assert.Equal(3, imported.DefaultRole);
            Assert.True(imported.NOR);
            Assert.False(imported.NOS);
            Assert.Equal(string.Format(WelsaRix.Web.Localization.Global.Common.ImportSuccess, 2), result.result);
        }

        static ImportContact.QueryModel ContactImport(string csv, params string[] columns) => new ImportContact.QueryModel
        {
            FormData = JsonConvert.SerializeObject(new Dictionary<string, string>
            {
                ["ImportFileType"] = "CSV", ["ImportContactVisibility"] = "1", ["ImportContactAddressType"] = "2", ["ContactGroup"] = "",
                ["DelimiterFormat"] = "CSVDelimited", ["WelsaRixUsertxt"] = "",
            }.Select(p => new ImportContact.FormModel { Name = p.Key, Value = p.Value })),
            FormColumnHeaderData = JsonConvert.SerializeObject(columns.Select(c => new ImportContact.FormModel { Name = c.Split('=')[0], Value = c.Split('=')[1] })),
            FileSelected = new ImportContact.FileModel { Name = "contacts.csv", DataUrl = "data:text/csv;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes(csv)) },
            AddrBookID = 7, ContactGrpID = -1,
        };

        [Fact]
        public void ContactCsvImportKeepsAShortRowWithBlanksAndDropsEmptyLines()
        {
            FENNOLIN.Entity.Uti.ImportContact imported = null;
            var admin = Fake<IAdminManager>.Of((m, a) => { if (m == "ImportContact") { imported = (FENNOLIN.Entity.Uti.ImportContact)a[0]; return imported.DataTable; } return null; });
            var csv = "Display,Fax,Email\r\nAnn,5551000,ann@example.test\r\nBen\r\n\r\nCy,5551002,cy@example.test\r\n";

            var model = new ImportContact.ImportHandler(admin, Context())
                .Handle(ContactImport(csv, "1_DisplayName=1", "2_Fax=2", "3_Email=3", "4_Phone="), CancellationToken.None).Result;

            Assert.Equal(new[] { "DisplayName", "Fax", "Email" }, imported.DataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(3, imported.DataTable.Rows.Count);
            var bad = imported.DataTable.Rows[1];
            Assert.Equal("Ben", bad["DisplayName"]);
            Assert.Equal(DBNull.Value, bad["Fax"]);
            Assert.Equal("cy@example.test", imported.DataTable.Rows[2]["Email"]);
            Assert.Equal(7, imported.AddrBookID);
            Assert.Equal(0, imported.UserID);
            Assert.Contains("Ben", model.JsonArryExternalSource);
        }

        [Fact]
        public void ContactImportRefusesTwoFieldsOnOneColumn()
        {
            var admin = Fake<IAdminManager>.Of((m, a) => throw new InvalidOperationException("must not import"));
            var ex = Assert.ThrowsAny<Exception>(() => new ImportContact.ImportHandler(admin, Context())
                .Handle(ContactImport("a,b\r\n", "1_DisplayName=1", "2_Fax=1"), CancellationToken.None).Wait());
            Assert.Contains("Column 1_DisplayName duplicated with field 2_Fax.", ex.GetBaseException().Message);
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void ImportedUsersPasswordMustPassTheIdentityRules(bool passwordValid, bool expected)
        {
            var identity = Fake<IIdentityCollaborator>.Of((m, a) => m == "IsPasswordValidAsync" ? System.Threading.Tasks.Task.FromResult(passwordValid) : null);
            var result = new ImportUsers.ImportUserDefaultValidator(identity).ValidateAsync(new ImportUsers.ImportUserQuery { UserPassword = "x" }).Result;
            Assert.Equal(expected, result.IsValid);
        }
    }
}
