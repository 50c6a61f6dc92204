using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Log;
using FENNOLIN.SL.Admin.DomainManagement;
using log4net;
using log4net.Appender;
using log4net.Config;
using Template = FENNOLIN.Entity.Cfg.Template;
using Xunit;

namespace Backend.Tests.P027
{
    /// <summary>
    /// The template screen's save: TemplateSave → 012 AdminManager.SaveTemplate → 010 TemplateBL.
    /// </summary>
    public class TemplateSaveTests
    {
        private static readonly MemoryAppender Log = new MemoryAppender();

        static TemplateSaveTests()
        {
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(LoggerManager).Assembly), Log);
        }

        // A new template from the screen's request is handed on with every stored component TemplateBL
        // reads (those the screen doesn't send empty) and stops only at the SQL connection (none here).
        [Fact]
        public void NewTemplateHandsOnEveryComponentAndStopsAtTheSqlConnection()
        {
            // The manager of the jobs without a signed-in user (the other constructors read the user from the database).
            var manager = (IAdminManager)Activator.CreateInstance(typeof(AdminManager), BindingFlags.NonPublic | BindingFlags.Instance,
                null, new object[] { "127.0.0.1", new DbConnectionString(true) }, null);
            var admin = new Fake<IAdminManager> { Answer = (m, a) => manager.SaveTemplate((Template)a[0], (List<TemplateHTTPHeader>)a[1]) };
            var grid = new Fake<IGridRetrieval>();
            grid.Returns["GetTemplateDt"] = new List<object>();
            var model = new TemplateSave.Model
            {
                TemplateID = "", TemplateName = "Invoice", Desc = "", DomainID = "7", VisibilityID = "1",
                EmailTab = new Email.Model { TxtEmlFrom = "billing@example.test", TxtEmlSubject = "Invoice", EdEmlBody = "<p>Attached.</p>" },
                FaxTab = new Fax.Model { TxtFaxSubject = "Invoice", TxtFaxAddr = "+15550100" },
                HttpTab = new Http.Model(), FtpTab = new Ftp.Model(), FileTab = new File.Model(), PrintTab = new Print.Model()
            };

            Log.Clear();
            Assert.ThrowsAny<Exception>(() => new TemplateSave.CommandHandler(admin.Object, grid.Object).Handle(model, CancellationToken.None).GetAwaiter().GetResult());

            // What TemplateBL logged before rethrowing: the failed connection, not a component it could not find.
            Assert.StartsWith("DB Connection Error[SQL]", Log.GetEvents().First(e => e.RenderedMessage == "[LogError]").ExceptionObject.Message);

            var components = ((Template)admin.Calls.Single().Item2[0]).ComponentList;
            Assert.Equal(Enum.GetValues(typeof(ComptUsageRef)).Cast<ComptUsageRef>().Where(u => u <= ComptUsageRef.printWith).Select(u => u.ToString()),
                components.Select(c => c.UsageRef));
            Assert.Equal("billing@example.test", components.Single(c => c.UsageRef == "emailFrom").Data);
            Assert.All(new[] { "faxHeader", "faxFooter", "faxDialPrefix", "faxDialSuffix", "faxImageFileName", "httpHeaders", "ftpTriggerFileName", "fileTriggerFileName" },
                u => Assert.Equal("", components.Single(c => c.UsageRef == u).Data));
        }

        [Fact]
        public void EmptyTemplateNameIsRefusedWithTheRequiredFieldMessage()
        {
            var error = Assert.Single(new TemplateSave.ModelValidator().Validate(new TemplateSave.Model { TemplateName = "" }).Errors);
            Assert.Equal("TemplateName", error.PropertyName);
            Assert.Equal(WelsaRix.Web.Localization.Global.ErrorMessage.RequiredField, error.ErrorMessage);
        }
    }
}
