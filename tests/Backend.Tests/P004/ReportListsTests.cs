using System.Linq;
using WelsaRix.Reporting.Api.Controllers;
using Xunit;

namespace Backend.Tests.P004
{
    public class ReportListsTests
    {
        // The report menu comes from Model/Json/ReportGroupList.json in the program's folder; a filter
        // keeps only the groups with a matching report title, and only those reports.
        [Fact]
        public void GroupList_Filter_KeepsOnlyMatchingReports()
        {
            var all = new DefaultController().GroupList().Result.Data.ToList();
            var filtered = new DefaultController().GroupList("SENDERS").Result.Data.ToList();

            Assert.True(all.Count > 1);
            var group = Assert.Single(filtered);
            Assert.Equal("Top 10", group.Title);
            var report = Assert.Single(group.Urls);
            Assert.Equal("api/report/top10report/sender", report.Url);
        }

        // The select lists come from the five Model/Json/Ddl*.json files, as option elements whose
        // values are the ones the report requests take.
        [Fact]
        public void DdlData_ReadsTheFiveLists()
        {
            var options = new DefaultController().DdlData().Result.Data;

            Assert.Contains("<option value=\"1\">Outbound</option>", options.DdlDirection);
            Assert.Contains("<option value=\"1\">Exclude notifications</option>", options.DdlNotification);
            Assert.StartsWith("<option value=", options.DdlReportSelection);
            Assert.Contains("<option value=\"1\">Failed</option>", options.DdlStatus);
            Assert.Contains("<option value=\"2\">Top 10 recipients</option>", options.DdlTop10ReportSelection);
        }
    }
}
