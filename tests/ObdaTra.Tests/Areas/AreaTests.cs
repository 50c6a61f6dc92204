using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dependencies;
using System.Web.Http.Dispatcher;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using Autofac;
using FENNOLIN.BP.Identity;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.SL.Admin.GlobalSettings;
using FENNOLIN.SL.Admin.Support;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.PrinterApp;
using FluentValidation;
using MediatR;
using Newtonsoft.Json;
using ObdaTra.Areas.API.Controllers;
using ObdaTra.Attributes;
using ObdaTra.Installers;
using WelsaRix.Web.Localization.Global;
using Xunit;
using IDependencyResolver = System.Web.Http.Dependencies.IDependencyResolver;

namespace Backend.Tests.P008
{
    // The areas' controllers as the site runs them: the container built by the site's installers,
    // with the signed-in user and the rows the database would give standing in for the server.
    // One class: CustomFluentValidation reads MVC's global DependencyResolver.
    public class AreaTests
    {
        // Answers an interface's calls by method name (get_Item for an indexer).
        class Answers : RealProxy
        {
            readonly Func<string, object[], object> _answer;
            Answers(Type type, Func<string, object[], object> answer) : base(type) { _answer = answer; }
            public static T For<T>(Func<string, object[], object> answer) => (T)new Answers(typeof(T), answer).GetTransparentProxy();
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(_answer(call.MethodName, call.Args), null, 0, call.LogicalCallContext, call);
            }
        }

        class Session : HttpSessionStateBase
        {
            readonly Dictionary<string, object> _items = new Dictionary<string, object>();
            public override object this[string name] { get { _items.TryGetValue(name, out var v); return v; } set { _items[name] = value; } }
        }

        class Request : HttpRequestBase
        {
            readonly NameValueCollection _headers = new NameValueCollection { ["X-Requested-With"] = "XMLHttpRequest" };
            public override NameValueCollection Headers => _headers;
            public override string this[string key] => _headers[key];
        }

        class Response : HttpResponseBase
        {
            public override int StatusCode { get; set; }
            public override bool TrySkipIisCustomErrors { get; set; }
        }

        // An ajax request of a signed-in user.
        class Page : HttpContextBase
        {
            readonly Session _session = new Session();
            readonly Request _request = new Request();
            readonly Response _response = new Response();
            public override HttpSessionStateBase Session => _session;
            public override HttpRequestBase Request => _request;
            public override HttpResponseBase Response => _response;
            public override IPrincipal User { get; set; } = new GenericPrincipal(new GenericIdentity("jane"), new[] { "SYSTEM ADMIN" });
            public override IDictionary Items { get; } = new Hashtable();
        }

        static readonly Dictionary<string, string> Claims = new Dictionary<string, string>
        {
            ["FxUserID"] = "2001", ["DomainConfigID"] = "3", ["DomainID"] = "3", ["USER.DEFAULT.GRID.PAGE.SIZE"] = "50",
        };

        static IContainer Site(Func<string, object[], object> database)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<ApplicationServiceModuleInstaller>();
            builder.RegisterModule<BusinessProcessInstaller>();
            builder.RegisterModule<DomainServiceModuleInstaller>();
            builder.RegisterInstance(Answers.For<IAuthUserContext>((m, a) => m == "get_Item" && Claims.TryGetValue((string)a[0], out var v) ? v : null)).As<IAuthUserContext>();
            builder.RegisterInstance(Answers.For<IObjRetrieval>(database)).As<IObjRetrieval>();
            builder.RegisterInstance(Answers.For<IGridRetrieval>(database)).As<IGridRetrieval>();
            builder.RegisterInstance(Answers.For<IIdentityCollaborator>((m, a) => null)).As<IIdentityCollaborator>();
            builder.RegisterInstance(Answers.For<ISDKManager>(database)).As<ISDKManager>();
            var container = builder.Build();
            DependencyResolver.SetResolver(t => container.ResolveOptional(t), t => (IEnumerable<object>)container.Resolve(typeof(IEnumerable<>).MakeGenericType(t)));
            return container;
        }

        static T On<T>(T controller) where T : Controller
        {
            controller.ControllerContext = new ControllerContext(new Page(), new RouteData(), controller);
            return controller;
        }

        // PrinterApp: the printer's send-fax page adds a typed recipient behind the ones already in its grid.
        [Fact]
        public async Task PrinterAppAddsTheTypedRecipientBehindTheGrid()
        {
            using (var site = Site((m, a) => null))
            {
                var grid = JsonConvert.SerializeObject(new[] { new OBRecipientVM { Name = "Ken Ito", DisplayAddr = "+81 3 5555 0199", AddressType = 2, Seq = 1 } });
                var controller = new ObdaTra.Areas.PrinterApp.Api.AddressBookController(site.Resolve<IMediator>());

                var result = await controller.AddRecp(new AddRecp.Model
                {
                    RecpGridData = grid,
                    RecepientModel = new AddRecp.RecepientModel { RecipientName = "Jane Doe", RecipientFaxNumber = "+1 212 555 0100" }
                });

                var recipients = ((AddRecp.Response)result.Data).RecpList;
                Assert.Equal(new[] { "Ken Ito", "Jane Doe" }, recipients.Select(r => r.Name));
                Assert.Equal(2, recipients[1].Seq);
                Assert.Equal(2, recipients[1].AddressType);
                Assert.False(string.IsNullOrEmpty(recipients[1].CanonicalAddr));
            }
        }

        // A new fax with no recipient: the site's validator factory finds the new-fax page's recipient
        // validator (User AdHocUser; the printer app's AddRecp), which refuses a fax recipient without a number.
        [Fact]
        public void NewFaxWithNoRecipientIsRefused()
        {
            using (var site = Site((m, a) => null))
            {
                var factory = site.Resolve<IValidatorFactory>();

                var user = factory.GetValidator<FENNOLIN.SL.User.New.AdHocUser.Model>().Validate(new FENNOLIN.SL.User.New.AdHocUser.Model
                {
                    RecpGridData = "[]",
                    RecepientModel = new FENNOLIN.SL.User.New.AdHocUser.RecepientModel { RecipientName = "Jane Doe", RecipientDelivery = "2", RecipientFaxNumber = "" }
                });
                var printer = factory.GetValidator<AddRecp.Model>().Validate(new AddRecp.Model { RecpGridData = "[]", RecepientModel = new AddRecp.RecepientModel { RecipientName = "Jane Doe", RecipientFaxNumber = "" } });

                var error = Assert.Single(user.Errors);
                Assert.Equal("recipient_faxNumber", error.PropertyName);
                Assert.Equal(WelsaRix.Web.Localization.Global.Message.ValRequiredMsg, error.ErrorMessage);
                error = Assert.Single(printer.Errors);
                Assert.Equal("Address", error.PropertyName);
                Assert.Equal("This field is required.", error.ErrorMessage);
            }
        }

        // User: the address book list offers the user's other books, not the one open (ids compared trimmed, any case).
        [Fact]
        public async Task UserAddressBookListLeavesOutTheOpenBook()
        {
            using (var site = Site((m, a) => m == "GetAddressBookList" ? new[] { "ab1||Personal", "7||Clients", "9||Suppliers" } : null))
            {
                var controller = On(new ObdaTra.Areas.User.Api.AddressBook.AddressBookController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));

                var result = await controller.List(new FENNOLIN.SL.User.AddressBook.DomainAddressBook.AddressBookListQueryModel { AddressBook = "personal", AddressBookId = " AB1 " });

                var books = (List<ObdaTra.Areas.User.Models.AddressBookModel>)result.Data;
                Assert.Equal(new[] { "Clients", "Suppliers" }, books.Select(b => b.Name));
            }
        }

        // Admin: the product information page shows what each part reports, through MediatR.
        [Fact]
        public async Task AdminProductInfoPageShowsThePartsVersions()
        {
            using (var site = Site((m, a) => m == "GetMigrationVersion" ? "2026.12" : m.StartsWith("Get") && m.EndsWith("VersionInfo") ? "4.8.1" : null))
            {
                var controller = On(new ObdaTra.Areas.Admin.Controllers.SupportController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));

                var view = (ViewResult)await controller.ProductInfo(new ProductInfo.Query());

                var model = (ProductInfo.Model)view.Model;
                Assert.Equal("2001", model.UserId);
                Assert.Equal("2026.12", model.TxtDBVersion);
                Assert.Equal("4.8.1", model.TxtFXCBLVersion);
                Assert.Equal("SupportGetProductInfo", controller.Session["LinkID"]);
            }
        }

        // Admin: the e-mail integration form posted with its required domain empty is refused with the
        // validator's message (CustomFluentValidation, then AjaxValidation, as the action orders them).
        [Fact]
        public void AdminEmailIntegrationWithoutDomainIsRefused()
        {
            using (var site = Site((m, a) => null))
            {
                var controller = On(new ObdaTra.Areas.Admin.Api.Global.EmailIntegrationController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));
                var save = typeof(ObdaTra.Areas.Admin.Api.Global.EmailIntegrationController).GetMethod("Save");
                var context = new ActionExecutingContext(controller.ControllerContext,
                    new ReflectedActionDescriptor(save, "Save", new ReflectedControllerDescriptor(save.DeclaringType)),
                    new Dictionary<string, object> { ["model"] = new EmailMappingSetting.Model { ExtDomain = "", DomainIDX = "3", IsAllowAnonymousUser = false } });

                new CustomFluentValidationAttribute().OnActionExecuting(context);
                new AjaxValidationAttribute { Ignore = "Id" }.OnActionExecuting(context);

                Assert.Equal(400, controller.HttpContext.Response.StatusCode);
                var errors = ((AjaxResponse<ValidationError[]>)((JsonResult)context.Result).Data).Data;
                var error = Assert.Single(errors);
                Assert.Equal("ExtDomain", error.Key);
                Assert.Equal(ErrorMessage.RequiredField, error.Message);
            }
        }
            // The public API (Web API, attribute routes) with the site's MediatR behind PubApiController only.
        class PubApi : IHttpControllerTypeResolver, IDependencyResolver
        {
            readonly IContainer _site;
            public PubApi(IContainer site) { _site = site; }
            public ICollection<Type> GetControllerTypes(IAssembliesResolver assembliesResolver) => new[] { typeof(PubApiController) };
            public object GetService(Type serviceType) => serviceType == typeof(PubApiController) ? new PubApiController(_site.Resolve<IMediator>()) : null;
            public IEnumerable<object> GetServices(Type serviceType) => new object[0];
            public IDependencyScope BeginScope() => this;
            public void Dispose() { }
        }

        // Sets the request's principal as the bearer-token check would; null leaves the call anonymous.
        class Token : DelegatingHandler
        {
            readonly IPrincipal _user;
            public Token(IPrincipal user) { _user = user; }
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                request.GetRequestContext().Principal = _user ?? new GenericPrincipal(new GenericIdentity(""), new string[0]);
                return base.SendAsync(request, cancellationToken);
            }
        }

        // API: a call without a token, or with one of none of the action's roles, is refused with 401 and
        // the API's reason; an admin's call lists the domains.
        [Theory]
        [InlineData(null, HttpStatusCode.Unauthorized)]
        [InlineData("STANDARD USER", HttpStatusCode.Unauthorized)]
        [InlineData("DOMAIN ADMIN", HttpStatusCode.OK)]
        public async Task PublicApiRefusesACallWithoutATokenOfTheActionsRoles(string role, HttpStatusCode expected)
        {
            using (var site = Site((m, a) => m == "GetDomainList" ? new[] { "default", "sales" } : null))
            {
                var config = new HttpConfiguration();
                var api = new PubApi(site);
                config.Services.Replace(typeof(IHttpControllerTypeResolver), api);
                config.DependencyResolver = api;
                config.MapHttpAttributeRoutes();
                config.MessageHandlers.Add(new Token(role == null ? null : new GenericPrincipal(new GenericIdentity("jane"), new[] { role })));
                using (var server = new HttpServer(config))
                using (var client = new HttpClient(server))
                {
                    var response = await client.GetAsync("http://localhost/api/domain");

                    Assert.Equal(expected, response.StatusCode);
                    if (expected == HttpStatusCode.Unauthorized)
                        Assert.Equal("Unauthorized user to access this API.", response.ReasonPhrase);
                    else
                        Assert.Equal(new[] { "default", "sales" }, (await response.Content.ReadAsAsync<ResponseModel<string[]>>()).Data);
                }
            }
        }
    }
}
