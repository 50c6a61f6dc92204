using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using Autofac;
using Autofac.Integration.Mvc;
using FENNOLIN.BP.Identity;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Identity;
using FENNOLIN.SL.Admin.DomainManagement.Manage;
using FENNOLIN.SL.Admin.DomainSettings;
using FENNOLIN.SL.Admin.NetworkSettings;
using FENNOLIN.SL.Admin.NetworkSettings.Fax;
using FENNOLIN.SL.User.AddressBook;
using FluentValidation;
using FluentValidation.Mvc;
using MediatR;
using Microsoft.AspNet.Identity;
using ObdaTra.Installers;
using Xunit;

namespace Backend.Tests.P008
{
    // The site on this host: lists read from Common/Xml, validators built in the request's
    // scope, empty fields answered by their validators, the messages the validators name.
    public partial class AreaTests
    {
        // A request as the site's host (fastcgi-mono-server4) gives it: a virtual path is mapped
        // under the site's folder as written, backslashes and all.
        class SiteRequest : SimpleWorkerRequest
        {
            static string Folder([CallerFilePath] string file = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "../../../008_ObdaTra"));
            public readonly List<string> Mapped = new List<string>();
            public SiteRequest() : base("/", Folder(), "", "", TextWriter.Null) { }
            public override string MapPath(string path)
            {
                Mapped.Add(Path.Combine(Folder(), path.TrimStart('/')));
                return Mapped.Last();
            }
        }

        // The validators as the site's installers register them, with the collaborator given.
        static IValidatorFactory Validators(IIdentityCollaborator identity)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<ApplicationServiceModuleInstaller>();
            builder.RegisterInstance(identity).As<IIdentityCollaborator>();
            return builder.Build().Resolve<IValidatorFactory>();
        }

        // Admin Network: the queue page's lists are read through Localize from "~\\Common\\Xml\\…",
        // each path mapped to its file.
        [Fact]
        public async Task AdminQueuePageReadsItsListsFromTheSitesXmlFiles()
        {
            var request = new SiteRequest();
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            HttpContext.Current = new HttpContext(request);
            try
            {
                using (var site = Site((m, a) => null))
                {
                    var model = await site.Resolve<IMediator>().Send(new MessageQueue.Query { Re = "queue" });

                    Assert.Equal(new[] { "Email", "Fax", "Raw fax" }, model.AddrTypeList.Source.Select(i => i.Text));
                    Assert.Equal(8, model.ActionList.Source.Count());
                    var lists = request.Mapped.Where(f => f.Contains("Common")).ToList();
                    Assert.Equal(3, lists.Count);
                    Assert.All(lists, file => Assert.True(File.Exists(file), file));
                }
            }
            finally
            {
                HttpContext.Current = null;
                AppDomain.CurrentDomain.SetData(".appVPath", null);
            }
        }

        // User address book: MVC keeps the validator provider it got in the first request; a later
        // request's contact save still builds its validator in that request's scope, where the
        // per-request services it takes (the signed-in user's retrieval) resolve.
        [Fact]
        public void ContactValidatorIsBuiltInTheRequestsScope()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<ApplicationServiceModuleInstaller>();
            builder.RegisterModule<BusinessProcessInstaller>();
            builder.RegisterModule<DomainServiceModuleInstaller>();
            builder.Register(c => Fake<IObjRetrieval>.Of((m, a) => null)).As<IObjRetrieval>().InstancePerRequest();
            builder.RegisterInstance(Fake<IIdentityCollaborator>.Of((m, a) => null)).As<IIdentityCollaborator>();
            using (var site = builder.Build())
            {
                var contact = new Contact.Detail { DisplayName = "Ken Ito", PreferAddress = 2, FaxNumber = "+1 212 555 0100", Email = "ken@example.com" };
                var metadata = ModelMetadataProviders.Current.GetMetadataForType(() => contact, typeof(Contact.Detail));
                DependencyResolver.SetResolver(new AutofacDependencyResolver(site));
                try
                {
                    HttpContext.Current = new HttpContext(new SiteRequest());
                    var provider = DependencyResolver.Current.GetServices<ModelValidatorProvider>().OfType<FluentValidationModelValidatorProvider>().Single();
                    AutofacDependencyResolver.Current.RequestLifetimeScope.Dispose();
                    HttpContext.Current = new HttpContext(new SiteRequest());

                    Assert.Empty(provider.GetValidators(metadata, new ControllerContext()).SelectMany(v => v.Validate(null)));
                }
                finally
                {
                    HttpContext.Current = null;
                }
            }
        }

        // Admin: an empty password or user name is answered with the message its validator names, where
        // the site's user manager (Identity's PasswordValidator and FindByNameAsync) refuses null.
        [Fact]
        public void EmptyPasswordOrUserNameIsAnsweredByTheValidator()
        {
            var manager = new UserManager<UserIdentity>(Fake<IUserStore<UserIdentity>>.Of((m, a) => Task.FromResult<UserIdentity>(null)));
            var validators = Validators(Fake<IIdentityCollaborator>.Of((m, a) =>
                m == "IsPasswordValidAsync" ? new PasswordValidator { RequiredLength = 6 }.ValidateAsync((string)a[0]).ContinueWith(t => t.Result.Succeeded)
                : m == "IsUserExistAsync" ? manager.FindByNameAsync((string)a[0]).ContinueWith(t => t.Result != null)
                : (object)Task.FromResult(true)));

            var sync = validators.GetValidator<DirectorySync.SaveModel>().Validate(new DirectorySync.SaveModel { DomainId = "3", Server = "ldap.local", Priority = "1", DefaultUserPassword = null });
            var reset = validators.GetValidator<ManageUserIndex.ResetPasswordRecords>().Validate(new ManageUserIndex.ResetPasswordRecords { Ids = new[] { "5" }, Password = null });
            // The binder validates the posted profile by its own type, then the whole form.
            var user = new ManageUserSave.Model { DomainID = "3", UserProfile = new ManageUserProfile.UserProfile { Username = null, PrimaryAddress = "ken@example.com" } };
            var save = validators.GetValidator<ManageUserProfile.UserProfile>().Validate(user.UserProfile).Errors
                .Concat(validators.GetValidator<ManageUserSave.Model>().Validate(user).Errors);

            Assert.Equal(new[] { ("DefaultUserPassword", "Required field.") }, sync.Errors.Select(e => (e.PropertyName, e.ErrorMessage)));
            Assert.Equal(new[] { ("NewPassword", "Invalid password.") }, reset.Errors.Select(e => (e.PropertyName, e.ErrorMessage)));
            Assert.Equal(new[] { ("Username", "Empty username.") }, save.Select(e => (e.PropertyName, e.ErrorMessage)));
        }

        // Admin Network and the public API: the fax agent port's and the new user's messages are built
        // from 007's ErrorMessage.
        [Fact]
        public void ValidatorsNamedMessagesAreBuilt()
        {
            var validators = Validators(Fake<IIdentityCollaborator>.Of((m, a) => Task.FromResult(m == "IsUserExistAsync")));

            var port = validators.GetValidator<FaxAgentPorts.Configuration>().Validate(new FaxAgentPorts.Configuration
            {
                AnswerRings = "two", DialTimeOut = "30", ToneDetectDigits = "1", ToneWaitTimeOut = "5", GreetingType = "WavFile", GreetingWavFile = "hello.mp3"
            });
            var created = validators.GetValidator<CreateUserRequestModel>().Validate(new CreateUserRequestModel { UserName = "ken", Email = "ken@example.com" });

            Assert.Equal(new[] { ("AnswerRings", "Invalid number."), ("GreetingWavFile", "Invalid WAV file path.") }, port.Errors.Select(e => (e.PropertyName, e.ErrorMessage)));
            Assert.Equal(new[] { ("UserName", "Username or email taken."), ("Email", "Username or email taken.") },
                created.Errors.Where(e => e.PropertyName == "UserName" || e.PropertyName == "Email").Select(e => (e.PropertyName, e.ErrorMessage)));
        }
    }
}
