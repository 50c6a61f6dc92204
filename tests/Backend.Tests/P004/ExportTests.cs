using System;
using System.Reflection;
using System.Text;
using System.Threading;
using FENNOLIN.SL.Admin.Utilities;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using WelsaRix.Report.Api.Model;
using WelsaRix.Reporting.Api.Controllers;
using Xunit;

namespace Backend.Tests.P004
{
    public class ExportTests
    {
        // A report's server export hands its rows (field/value per column) back to the web site, whose
        // report export (008 Admin ReportController.ServerExport) writes them in the format asked for.
        [Theory]
        [InlineData(".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "PK")]
        [InlineData(".csv", "text/csv", "Name,Col1")]
        [InlineData(".pdf", "application/pdf", "%PDF")]
        public void ReportRows_ExportToEachFormat(string ext, string contentType, string start)
        {
            var report = new TestReport(new TestReport.Query { TestDataSize = 3, FileData = new FileData { IsServerExport = true } });
            var query = new Report.ExportQuery
            {
                FileName = "Activity", FileExt = ext, IsReturnFile = true, DateRange = "2024-01-01|2024-01-31",
                Column = new[] { new ExcelColumnModel { Field = "Name", Title = "Name", Width = "120px", Hidden = "false" },
                                 new ExcelColumnModel { Field = "Col1", Title = "Col1", Width = "120px", Hidden = "false" } },
                Data = report.ExecuteAsync().Result.FileData.Data
            };

            var response = new Report.ExportHandler(Fake<IAuthUserContext>.Of((m, a) => m == "get_Item" ? "1" : null), null, null).Handle(query, CancellationToken.None).Result;

            Assert.Equal("Success", response.Status);
            Assert.StartsWith("data:" + contentType + ";base64,", response.Data.DataUri);
            var file = Encoding.UTF8.GetString(Convert.FromBase64String(response.Data.DataUri.Substring(response.Data.DataUri.IndexOf(',') + 1))).TrimStart('\uFEFF');
            Assert.StartsWith(start, file);
            if (ext == ".csv")
                Assert.Equal(new[] { "Name,Col1", "0,0", "1,1", "2,2" }, file.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries));
        }

        // Runs what is posted to it at once and keeps the exception a posted callback throws.
        class Catching : SynchronizationContext
        {
            public Exception Error;
            public override void Post(SendOrPostCallback d, object state) { try { d(state); } catch (Exception e) { Error = e; } }
        }

        // The server export's background work logs data that is not base64 instead of throwing it
        // out of the method, where on the thread pool it would end the service.
        [Fact]
        public void ServerExport_DataNotBase64_IsLoggedNotThrown()
        {
            var previous = SynchronizationContext.Current;
            var context = new Catching();
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                typeof(ExportController).GetMethod("ProcessData", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(new ExportController(), new object[] { new FileData { Base64 = "not base64", FileName = "Activity", FileExt = ".xlsx" } });
            }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }

            Assert.Null(context.Error);
        }
    }
}
