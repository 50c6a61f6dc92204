using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using Autofac;
using FENNOLIN.BP.IF.Fax;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Job;
using FENNOLIN.SL.API.Configs;
using MediatR;
using Xunit;

namespace Backend.Tests.P027
{
    /// <summary>
    /// The API handlers reached through MediatR, with the handlers registered as the internal API's
    /// MediatorInstaller does (every type of the SL assembly under its interfaces) and the business
    /// process managers replaced by recording fakes.
    /// </summary>
    public class ApiHandlerTests
    {
        // Records each call (method name and arguments) and answers from a table by method name.
        class Fake : RealProxy
        {
            public readonly List<Tuple<string, object[]>> Calls = new List<Tuple<string, object[]>>();
            public readonly Dictionary<string, object> Returns = new Dictionary<string, object>();
            public readonly Type Type;
            public Fake(Type type) : base(type) { Type = type; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(Tuple.Create(call.MethodName, call.Args));
                var returnType = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                if (!Returns.TryGetValue(call.MethodName, out var ret) && returnType.IsValueType && returnType != typeof(void))
                    ret = Activator.CreateInstance(returnType);
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
        }

        class Fake<T> : Fake
        {
            public Fake() : base(typeof(T)) { }
            public T Object => (T)GetTransparentProxy();
        }

        class AutofacProvider : IServiceProvider
        {
            readonly IComponentContext _c;
            public AutofacProvider(IComponentContext c) { _c = c; }
            public object GetService(Type t) => _c.ResolveOptional(t);
        }

        readonly Fake<IFAManager> _fa = new Fake<IFAManager>();
        readonly Fake<IMsgManager> _msg = new Fake<IMsgManager>();

        IMediator Mediator(params Fake[] more)
        {
            var builder = new ContainerBuilder();
            builder.RegisterAssemblyTypes(typeof(FENNOLIN.SL.API.FaxAgent.GetMessageQueue).Assembly).AsImplementedInterfaces();
            builder.RegisterInstance(_fa.Object).As<IFAManager>();
            builder.RegisterInstance(_msg.Object).As<IMsgManager>();
            foreach (var fake in more)
                builder.RegisterInstance(fake.GetTransparentProxy()).As(fake.Type);
            return new Mediator(new AutofacProvider(builder.Build()));
        }

        [Fact]
        public async Task Dispatch_EmailQueue_ReturnsTheNextJob()
        {
            var job = new QJob();
            _msg.Returns["GetEmailQueue"] = job;

            var response = await Mediator().Send(new EmailQueueRequestModel());

            Assert.Same(job, response.Data);
            Assert.Equal("Success", response.Status);
        }

        [Fact]
        public async Task FaxAgent_QueueCountAndMessage_PassTheAgentsChannel()
        {
            _fa.Returns["GetQueueCount"] = 7;
            var mediator = Mediator();

            var count = await mediator.Send(new GetQueueCountRequestModel { AgentID = "3", Channel = "M1,2" });
            await mediator.Send(new GetQueueMessageRequestModel { AgentId = 3, Module = "1", Port = 2 });

            Assert.Equal(7, count.Data);
            Assert.Equal(new object[] { "3", "M1,2" }, _fa.Calls[0].Item2);
            Assert.Equal(new object[] { 3, "1", 2 }, _fa.Calls[1].Item2);
        }

        [Fact]
        public async Task FaxAgent_ChannelStatus_ReachesTheManagerAsAgentAndChannel()
        {
            await Mediator().Send(new UpdateFAChannelStatusRequestModel
            {
                AgentId = 4, Module = "M1", Port = 2, State = "Sending", RemoteId = "CSID",
                FaActiveChans = 3, FaUtilization = 50, FaIsStarted = true, IsActive = true
            });

            var call = Assert.Single(_fa.Calls);
            Assert.Equal("UpdateChannel", call.Item1);
            var agent = (FENNOLIN.Entity.Fax.FaxAgent)call.Item2[0];
            var channel = (FENNOLIN.Entity.Fax.FaxChannel)call.Item2[1];
            Assert.Equal(new object[] { 4, 3, 50 }, new object[] { agent.AgentID, agent.ActiveChannels, agent.Utilization });
            Assert.Equal(new object[] { "M1", 2, "Sending", "CSID" }, new object[] { channel.ModuleNo, channel.PortNo, channel.PortStatus, channel.RemoteCSID });
            Assert.True((bool)call.Item2[2]);
        }

        // The render agent polls GET api/renderer/jobq and jobq_failed?jobId=: both reach the message manager.
        [Fact]
        public async Task Renderer_JobQueueAndFailedRenders_ComeFromTheMessageManager()
        {
            var job = new PickAndDropJob { RenderJobID = "9", MessageID = 42 };
            _msg.Returns["PickJob"] = job;
            _msg.Returns["GetFailedRender"] = "R1&&42.tif";
            var mediator = Mediator();

            var picked = await mediator.Send(new RenderJobQueueRequestModel());
            var failed = await mediator.Send(new GetFailedRenderRequestModel { JobId = "9" });

            Assert.Same(job, picked.Data);
            Assert.Equal("R1&&42.tif", failed.Data);
            Assert.Equal(new object[] { 9L }, _msg.Calls.Single(c => c.Item1 == "GetFailedRender").Item2);
        }

        [Fact]
        public async Task Public_MoveMessage_MovesTheMessageTheIdStandsFor()
        {
            // The SDK manager is the handler's first constructor parameter (the business process
            // layer's ISDKManager); the public message id goes through the id transformer.
            var manager = new Fake(typeof(FENNOLIN.SL.API.Public.MoveMessage).GetConstructors()[0].GetParameters()[0].ParameterType);
            var transformer = new Fake(typeof(FENNOLIN.SL.Context.IMessageIdTransformer));
            transformer.Returns["Transform"] = Task.FromResult(42L);

            var response = await Mediator(manager, transformer).Send(new MoveMessageRequestModel { MessageID = "m-42", FolderName = "Archive" });

            Assert.Equal("success", response.Status);
            Assert.Equal(new object[] { 42L, "Archive" }, Assert.Single(manager.Calls, c => c.Item1 == "MoveMessage").Item2);
        }

        [Theory]
        [InlineData(false, "", true)]
        [InlineData(false, "upload/a.pdf", true)]
        [InlineData(true, "", true)]
        [InlineData(true, "upload/a.pdf", false)]   // a cover page (merged document) cannot carry a file
        public void Public_SendMessageValidator_CoverPageTakesNoUpload(bool isMerge, string path, bool valid)
        {
            var message = new PubMessage
            {
                Recipients = new List<PubMessageRecipient> { new PubMessageRecipient { Address = "+6561234567" } },
                Agents = new List<PubMessageAgent>(),
                Trackings = new List<PubMessageTracking>(),
                Documents = new List<PubMessageDocument> { new PubMessageDocument { Name = "a.pdf", Path = path, IsMerge = isMerge } }
            };

            var result = new FENNOLIN.SL.API.Public.SendMessageValidator().Validate(new PubSendMessageRequestModel { Message = message });

            Assert.Equal(valid, result.IsValid);
        }

        [Fact]
        public void Public_SendMessageValidator_RefusesRecipientsWithoutAddress()
        {
            var message = new PubMessage
            {
                Recipients = new List<PubMessageRecipient> { new PubMessageRecipient { Name = "no address" } },
                Agents = new List<PubMessageAgent>(),
                Trackings = new List<PubMessageTracking>()
            };
            var empty = new PubMessage { Recipients = new List<PubMessageRecipient>() };

            var noAddress = new FENNOLIN.SL.API.Public.SendMessageValidator().Validate(new PubSendMessageRequestModel { Message = message });
            var none = new FENNOLIN.SL.API.Public.SendMessageValidator().Validate(new PubSendMessageRequestModel { Message = empty });

            Assert.Contains(noAddress.Errors, e => e.ErrorMessage == "Recipients Address must not be empty or Null");
            Assert.Equal(new[] { "Message.Agents", "Message.Recipients", "Message.Trackings" },
                none.Errors.Select(e => e.PropertyName).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void Configs_OAuthSection_ReadsFromTheConfigFile()
        {
            var file = Path.Combine(Path.GetTempPath(), "p027api-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(file,
                "<?xml version=\"1.0\"?><configuration><configSections>" +
                "<section name=\"googleOAuth\" type=\"FENNOLIN.SL.API.Configs.GoogleOAuth, FENNOLIN.SL\" />" +
                "</configSections><googleOAuth id=\"client-1\" secret=\"s3\" enable=\"true\" /></configuration>");
            try
            {
                var config = ConfigurationManager.OpenMappedExeConfiguration(
                    new ExeConfigurationFileMap { ExeConfigFilename = file }, ConfigurationUserLevel.None);
                var section = (GoogleOAuth)config.GetSection("googleOAuth");

                Assert.Equal("client-1", section.ClientId);
                Assert.Equal("s3", section.SecretKey);
                Assert.True(section.IsEnable);
            }
            finally { File.Delete(file); }
        }
    }
}
