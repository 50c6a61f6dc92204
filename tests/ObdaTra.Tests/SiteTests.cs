/*
 * Runs the MVC site's routing, sign-in validation, error pages and ajax validation filter without
 * IIS, using hand-built HTTP context fakes. Request, Response and Context supply only the members
 * these paths read: path, method, the X-Requested-With ajax header, a settable status code and an
 * item table. Routes is built lazily, once, and shared by every routing test, and MVC's controller
 * cache must be filled before RouteConfig runs. The sign-in test resolves the site's validators
 * from an Autofac container and copies their errors into ModelState before calling Login, as MVC's
 * binder would.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.SL.Providers;
using FluentValidation.Mvc;
using ObdaTra;
using ObdaTra.Attributes;
using ObdaTra.Controllers;
using Xunit;

namespace Backend.Tests.P008
{
    public class SiteTests
    {
        /// <summary>
        /// Path, method and headers are fixed at construction, and an ajax request gets
        /// X-Requested-With set to XMLHttpRequest.
        /// </summary>
        private sealed class Request : HttpRequestBase
        {
            private readonly string _path;
            private readonly string _method;
            private readonly NameValueCollection _headers = new NameValueCollection();
            public Request(string path, string method, bool ajax)
            {
                _path = path;
                _method = method;
                if (ajax) _headers["X-Requested-With"] = "XMLHttpRequest";
            }
            public override string AppRelativeCurrentExecutionFilePath => _path;
            public override string PathInfo => "";
            public override string HttpMethod => _method;
            public override NameValueCollection Headers => _headers;
            public override NameValueCollection Form => new NameValueCollection();
            public override NameValueCollection QueryString => new NameValueCollection();
            /// <summary>
            /// The indexer reads only the headers, so request["X-Requested-With"] finds the ajax
            /// marker just as Headers does.
            /// </summary>
            public override string this[string key] => _headers[key];
        }

        private sealed class Response : HttpResponseBase
        {
            /// <summary>
            /// Starts at 200, so any other value after an action runs was set by that action or
            /// filter.
            /// </summary>
            public override int StatusCode { get; set; } = 200;
            public override bool TrySkipIisCustomErrors { get; set; }
        }

        private sealed class Context : HttpContextBase
        {
            private readonly Request _request;
            private readonly Response _response = new Response();
            private readonly Hashtable _items = new Hashtable();
            public Context(string path = "~/", string method = "GET", bool ajax = false) { _request = new Request(path, method, ajax); }
            public override HttpRequestBase Request => _request;
            public override HttpResponseBase Response => _response;
            public override IDictionary Items => _items;
        }

        private static readonly Lazy<RouteCollection> Routes = new Lazy<RouteCollection>(() =>
        {
            // Outside ASP.NET the build manager lists no assemblies: give MVC's controller cache the
            // site's controllers, as the site's bin/ would, before RouteConfig maps the attribute routes.
            var flags = System.Reflection.BindingFlags.NonPublic;
            // Reads the static controller-type cache of DefaultControllerFactory through its
            // private field name.
            var cache = typeof(DefaultControllerFactory).GetField("_staticControllerTypeCache", flags | System.Reflection.BindingFlags.Static).GetValue(null);
            var controllers = typeof(MvcApplication).Assembly.GetTypes().Where(t => typeof(IController).IsAssignableFrom(t) && !t.IsAbstract && t.Name.EndsWith("Controller"));
            // The key is the type name without the suffix, matched case-insensitively, so
            // MsgViewerController is filed under MsgViewer. Each value groups the types of that
            // name by namespace, with an empty string standing for no namespace.
            cache.GetType().GetField("_cache", flags | System.Reflection.BindingFlags.Instance).SetValue(cache, controllers
                .GroupBy(t => t.Name.Substring(0, t.Name.Length - "Controller".Length), StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.ToLookup(t => t.Namespace ?? "", StringComparer.OrdinalIgnoreCase), StringComparer.OrdinalIgnoreCase));
            var routes = new RouteCollection();
            // The attribute routes are mapped only after the cache is filled, so they find the
            // controllers listed above.
            RouteConfig.RegisterRoutes(routes);
            return routes;
        });

        [Theory]
        [InlineData("~/login", typeof(HomeController), "Login")]
        [InlineData("~/", typeof(HomeController), "Index")]
        [InlineData("~/logout", typeof(HomeController), "Logout")]
        [InlineData("~/error/notfound", typeof(ErrorController), "NotFound")]
        [InlineData("~/error/internalservererror", typeof(ErrorController), "InternalServerError")]
        [InlineData("~/recovery", typeof(AccountController), "ForgotPassword")]
        [InlineData("~/verify", typeof(AccountController), "VerifyCode")]
        [InlineData("~/annotation/GetSignatureFolder", typeof(AnnotationController), "GetSignatureFolder")]
        [InlineData("~/Common/ImportContact/PopulateAddrBook", typeof(ImportContactController), "Populate")]
        [InlineData("~/Common/DomainAddrBook/TestConnection", typeof(CommonAddrBookController), "Test")]
        [InlineData("~/message/viewer/42", typeof(MsgViewerController), "MsgViewer")]
        [InlineData("~/Common/MessageViewer/GetDetailView", typeof(MessageViewerController), "_MsgViewer_Details")]
        [InlineData("~/DomainActive", typeof(CommonController), "DomainActive")]
        public void RoutesResolveToTheControllers(string url, Type controller, string action)
        {
            var data = Routes.Value.GetRouteData(new Context(url));
            Assert.NotNull(data);
            // An attribute-route match keeps its candidates under MS_DirectRouteMatches, and the
            // first match's MS_DirectRouteActions token lists the action descriptors it can
            // select.
            var actions = (ActionDescriptor[])((RouteData)((IEnumerable)data.Values["MS_DirectRouteMatches"]).Cast<RouteData>().First()).DataTokens["MS_DirectRouteActions"];
            Assert.All(actions, a => Assert.Equal(controller, a.ControllerDescriptor.ControllerType));
            // The action name need not follow the URL: ~/recovery reaches ForgotPassword.
            Assert.Contains(actions, a => a.ActionName == action);
        }

        [Fact]
        public void UnknownAddressesFallToTheConventionalRoute()
        {
            // No attribute route takes ~/nosuch/page, so the conventional route reads the
            // controller from the first segment.
            var data = Routes.Value.GetRouteData(new Context("~/nosuch/page"));
            Assert.Equal("nosuch", data.Values["controller"]);
            // A route does match the script path, since a null result would throw here, but its
            // handler is not MvcRouteHandler, so no controller gets the file.
            Assert.Null(Routes.Value.GetRouteData(new Context("~/Scripts/site.js")).RouteHandler as MvcRouteHandler);
        }

        /// <summary>The sign-in form bound as MVC binds it: the validator the container gives MVC decides.</summary>
        [Theory]
        [InlineData("", "secret", "Username", "Username is required.")]
        [InlineData("jane", "", "Password", "Password is required.")]
        [InlineData(null, null, "Username", "Username is required.")]
        public async Task SignInWithAnEmptyFieldIsRefused(string username, string password, string field, string message)
        {
            var builder = new ContainerBuilder();
            // Each type in the site's assembly whose name ends in Validator is registered under
            // the interfaces it implements, and the factory looks validators up there.
            builder.RegisterAssemblyTypes(typeof(MvcApplication).Assembly).Where(t => t.Name.EndsWith("Validator")).AsImplementedInterfaces();
            var provider = new FluentValidationModelValidatorProvider(new GartevioValidatorFactory(builder.Build()));

            var model = new LoginViewModel { Username = username, Password = password };
            // Both constructor arguments are null, and the test expects Login to answer an invalid
            // form from ModelState alone.
            var controller = new HomeController(null, null);
            controller.ControllerContext = new ControllerContext(new Context("~/login", "POST"), new RouteData(), controller);
            // The metadata is built over this model instance, so the validators read the submitted
            // values.
            var metadata = ModelMetadataProviders.Current.GetMetadataForType(() => model, typeof(LoginViewModel));
            foreach (var validator in provider.GetValidators(metadata, controller.ControllerContext))
                foreach (var error in validator.Validate(null))
                    controller.ModelState.AddModelError(error.MemberName, error.Message);

            var result = Assert.IsType<ViewResult>(await controller.Login(model));
            // An invalid form comes back as a view over the same model object.
            Assert.Same(model, result.Model);
            Assert.Equal(message, controller.ModelState[field].Errors.First().ErrorMessage);
        }

        [Theory]
        [InlineData("NotFound", 404)]
        [InlineData("BadRequest", 400)]
        [InlineData("Forbidden", 403)]
        [InlineData("InternalServerError", 500)]
        [InlineData("Unauthorized", 401)]
        [InlineData("MethodNotAllowed", 405)]
        public void ErrorPagesCarryTheirStatus(string action, int status)
        {
            // Each action runs once as a plain request and once as an ajax request. Both runs must
            // set the same status and view name, and only the ajax run returns a partial view.
            foreach (var ajax in new[] { false, true })
            {
                var context = new Context("~/error/" + action.ToLower(), "GET", ajax);
                var controller = new ErrorController();
                controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);
                // The action is found by name through reflection and called with no arguments.
                var result = (ViewResultBase)typeof(ErrorController).GetMethod(action).Invoke(controller, null);
                Assert.Equal(status, context.Response.StatusCode);
                Assert.Equal(action, result.ViewName);
                Assert.Equal(ajax, result is PartialViewResult);
            }
        }

        [Fact]
        public void AjaxPostsWithInvalidFieldsGetTheValidationErrors()
        {
            var controller = new HomeController(null, null);
            controller.ModelState.AddModelError("Username", "Username is required.");
            controller.ModelState.AddModelError("Password", "Password is required.");
            var context = new Context("~/login", "POST", ajax: true);
            var executing = new ActionExecutingContext { Controller = controller, HttpContext = context };

            // Ignore names a field left out of the reply, so only the Username error remains.
            new AjaxValidationAttribute { Ignore = "Password" }.OnActionExecuting(executing);

            // An ajax request with errors is answered with 400 and a JsonResult. Setting the
            // result keeps the action from running.
            Assert.Equal(400, context.Response.StatusCode);
            var body = Assert.IsType<AjaxResponse<ValidationError[]>>(((JsonResult)executing.Result).Data);
            Assert.Equal("ValidationErrors", body.TypeName);
            Assert.Equal(new[] { "Username" }, body.Data.Select(e => e.Key));

            // The same invalid ModelState on a request without the ajax header leaves Result null,
            // so the action runs.
            var plain = new ActionExecutingContext { Controller = controller, HttpContext = new Context("~/login", "POST") };
            new AjaxValidationAttribute().OnActionExecuting(plain);
            Assert.Null(plain.Result);
        }
    }
}
