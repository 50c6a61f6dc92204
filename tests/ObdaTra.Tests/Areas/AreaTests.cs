/*
 * Exercises the site's area controllers, validators and public API against an Autofac container
 * built from the site's own installer modules, with fakes for the signed-in user's claims and for
 * the data sources. Site takes one delegate that answers retrieval, grid, SDK, admin and
 * delegation calls by member name and arguments; tests either return canned rows from it or record
 * each call to check which manager call an action reached. On gives a controller a fake ajax
 * HttpContext with a session and a system-admin principal, and Form builds settings forms whose
 * ConfigType properties are all present. Site also replaces MVC's global DependencyResolver, so
 * each test builds its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http;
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
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.SL.Admin.GlobalSettings;
using FENNOLIN.SL.Admin.Support;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Managers;
using FENNOLIN.SL.Providers;
using FENNOLIN.SL.PrinterApp;
using FluentValidation;
using MediatR;
using Microsoft.AspNet.Identity;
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
    public partial class AreaTests
    {
        /// <summary>
        /// Session state kept in a plain dictionary, so an action can store values such as LinkID
        /// and the test can read them back through controller.Session.
        /// </summary>
        class Session : HttpSessionStateBase
        {
            readonly Dictionary<string, object> _items = new Dictionary<string, object>();
            /// <summary>
            /// TryGetValue leaves v at null for a missing key, so reading an unset name gives null
            /// rather than throwing.
            /// </summary>
            public override object this[string name] { get { _items.TryGetValue(name, out var v); return v; } set { _items[name] = value; } }
        }

        /// <summary>
        /// MVC's IsAjaxRequest looks for X-Requested-With through the request indexer or the
        /// headers, so both are answered from the one collection.
        /// </summary>
        class Request : HttpRequestBase
        {
            /// <summary>
            /// The only header is the ajax marker; any other key read through the indexer gives
            /// null.
            /// </summary>
            readonly NameValueCollection _headers = new NameValueCollection { ["X-Requested-With"] = "XMLHttpRequest" };
            public override NameValueCollection Headers => _headers;
            public override string this[string key] => _headers[key];
        }

        /// <summary>
        /// HttpResponseBase throws for members that are not overridden, so the two a filter sets on
        /// a refusal are plain settable properties the test can read back.
        /// </summary>
        class Response : HttpResponseBase
        {
            public override int StatusCode { get; set; }
            public override bool TrySkipIisCustomErrors { get; set; }
        }

        // An ajax request of a signed-in user.
        class Page : HttpContextBase
        {
            /// <summary>
            /// Each Page creates its own session, request and response, so what an action writes
            /// through HttpContext stays visible to the test for as long as the controller holds
            /// this Page.
            /// </summary>
            readonly Session _session = new Session();
            readonly Request _request = new Request();
            readonly Response _response = new Response();
            public override HttpSessionStateBase Session => _session;
            public override HttpRequestBase Request => _request;
            public override HttpResponseBase Response => _response;
            /// <summary>
            /// The default principal is a system admin named jane; tests that need claims replace
            /// User with a ClaimsPrincipal after On.
            /// </summary>
            public override IPrincipal User { get; set; } = new GenericPrincipal(new GenericIdentity("jane"), new[] { "SYSTEM ADMIN" });
            /// <summary>
            /// A real Hashtable, since HttpContextBase's own Items throws when not overridden.
            /// </summary>
            public override IDictionary Items { get; } = new Hashtable();
        }

        /// <summary>
        /// The claim values the fake IAuthUserContext gives out by key; any other key reads as
        /// null. FxUserID 2001 is the UserId the product info page must show, and DomainID 3 is the
        /// domain the admin user search is held to.
        /// </summary>
        static readonly Dictionary<string, string> Claims = new Dictionary<string, string>
        {
            ["FxUserID"] = "2001", ["DomainConfigID"] = "3", ["DomainID"] = "3", ["USER.DEFAULT.GRID.PAGE.SIZE"] = "50",
        };

        /// <summary>
        /// Builds the container from the site's three installer modules, then registers the fakes
        /// after them; with Autofac's last-registration-wins rule they take the place of any
        /// registration the modules make for the same services.
        /// </summary>
        static IContainer Site(Func<string, object[], object> database)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<ApplicationServiceModuleInstaller>();
            builder.RegisterModule<BusinessProcessInstaller>();
            builder.RegisterModule<DomainServiceModuleInstaller>();
            // Only the indexer (get_Item) answers, from Claims; any other member, or a key Claims
            // lacks, gets null from the delegate.
            builder.RegisterInstance(Fake<IAuthUserContext>.Of((m, a) => m == "get_Item" && Claims.TryGetValue((string)a[0], out var v) ? v : null)).As<IAuthUserContext>();
            // The same database delegate backs the object, grid, SDK, admin and delegation fakes,
            // so one lambda can answer or record calls to any of them by member name alone.
            builder.RegisterInstance(Fake<IObjRetrieval>.Of(database)).As<IObjRetrieval>();
            builder.RegisterInstance(Fake<IGridRetrieval>.Of(database)).As<IGridRetrieval>();
            // The identity collaborator answers null to every call; tests that need its checks
            // build validators through Validators with their own fake.
            builder.RegisterInstance(Fake<IIdentityCollaborator>.Of((m, a) => null)).As<IIdentityCollaborator>();
            builder.RegisterInstance(Fake<ISDKManager>.Of(database)).As<ISDKManager>();
            builder.RegisterInstance(Fake<FENNOLIN.BP.IF.Dir.IAdminManager>.Of(database)).As<FENNOLIN.BP.IF.Dir.IAdminManager>();
            builder.RegisterInstance(Fake<FENNOLIN.BL.IF.Data.IDelgRetrieval>.Of(database)).As<FENNOLIN.BL.IF.Data.IDelgRetrieval>();
            var container = builder.Build();
            // ResolveOptional gives null for an unregistered type, which MVC takes as "use the
            // default", and GetServices resolves IEnumerable<T>, which Autofac fills with every
            // registration of T or leaves empty; each Site call replaces the previous global
            // resolver.
            DependencyResolver.SetResolver(t => container.ResolveOptional(t), t => (IEnumerable<object>)container.Resolve(typeof(IEnumerable<>).MakeGenericType(t)));
            return container;
        }

        /// <summary>
        /// Gives the controller a new Page and empty route data, so Session, Request and User work
        /// inside actions; each call makes its own Page, so session values never pass between
        /// controllers.
        /// </summary>
        static T On<T>(T controller) where T : Controller
        {
            controller.ControllerContext = new ControllerContext(new Page(), new RouteData(), controller);
            return controller;
        }

        // A posted settings form: every setting present, none chosen.
        static T Form<T>() where T : new()
        {
            var form = new T();
            // Only properties whose type is a closed ConfigType<,> are filled, each with a
            // default-constructed instance, so a test can write form.CompanyName.Value directly;
            // every other property keeps its default.
            foreach (var p in typeof(T).GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(ConfigType<,>)))
                p.SetValue(form, Activator.CreateInstance(p.PropertyType));
            return form;
        }

        // PrinterApp: the printer's send-fax page adds a typed recipient behind the ones already in its grid.
        [Fact]
        public async Task PrinterAppAddsTheTypedRecipientBehindTheGrid()
        {
            using (var site = Site((m, a) => null))
            {
                // The grid arrives as JSON, as the page posts it; its one row has Seq 1, so the
                // typed recipient should take Seq 2.
                var grid = JsonConvert.SerializeObject(new[] { new OBRecipientVM { Name = "Ken Ito", DisplayAddr = "+81 3 5555 0199", AddressType = 2, Seq = 1 } });
                // The printer app's controller takes only the mediator, so the user context is
                // never asked for here.
                var controller = new ObdaTra.Areas.PrinterApp.Api.AddressBookController(site.Resolve<IMediator>());

                var result = await controller.AddRecp(new AddRecp.Model
                {
                    RecpGridData = grid,
                    RecepientModel = new AddRecp.RecepientModel { RecipientName = "Jane Doe", RecipientFaxNumber = "+1 212 555 0100" }
                });

                // Data holds an AddRecp.Response; its list keeps the grid's rows first and the new
                // recipient last.
                var recipients = ((AddRecp.Response)result.Data).RecpList;
                Assert.Equal(new[] { "Ken Ito", "Jane Doe" }, recipients.Select(r => r.Name));
                // Seq continues from the grid's highest value, 1 → 2.
                Assert.Equal(2, recipients[1].Seq);
                // The typed fax recipient gets the same address type, 2, as the grid's fax row.
                Assert.Equal(2, recipients[1].AddressType);
                // Only that some canonical form of the number is filled in is checked, not its
                // exact text.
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
                // The factory is the container's own, so this checks the validator registrations
                // as well as the rules behind them.
                var factory = site.Resolve<IValidatorFactory>();

                // An empty grid and an empty fax number; the user page's model also names a
                // delivery, the printer app's model has none.
                var user = factory.GetValidator<FENNOLIN.SL.User.New.AdHocUser.Model>().Validate(new FENNOLIN.SL.User.New.AdHocUser.Model
                {
                    RecpGridData = "[]",
                    RecepientModel = new FENNOLIN.SL.User.New.AdHocUser.RecepientModel { RecipientName = "Jane Doe", RecipientDelivery = "2", RecipientFaxNumber = "" }
                });
                var printer = factory.GetValidator<AddRecp.Model>().Validate(new AddRecp.Model { RecpGridData = "[]", RecepientModel = new AddRecp.RecepientModel { RecipientName = "Jane Doe", RecipientFaxNumber = "" } });

                // The two validators report the same gap differently: the user page under its form
                // field id with the localized required message, the printer app under Address with
                // literal text.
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
            // Address book rows are "id||name" strings; the open book is posted as " AB1 " against
            // the stored "ab1", so it is left out only if ids are compared trimmed and without
            // regard to case.
            using (var site = Site((m, a) => m == "GetAddressBookList" ? new[] { "ab1||Personal", "7||Clients", "9||Suppliers" } : null))
            {
                var controller = On(new ObdaTra.Areas.User.Api.AddressBook.AddressBookController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));

                // AddressBook "personal" names the kind of book open; AddressBookId carries its id
                // with spaces and upper case.
                var result = await controller.List(new FENNOLIN.SL.User.AddressBook.DomainAddressBook.AddressBookListQueryModel { AddressBook = "personal", AddressBookId = " AB1 " });

                var books = (List<ObdaTra.Areas.User.Models.AddressBookModel>)result.Data;
                Assert.Equal(new[] { "Clients", "Suppliers" }, books.Select(b => b.Name));
            }
        }

        // Admin: the product information page shows what each part reports, through MediatR.
        [Fact]
        public async Task AdminProductInfoPageShowsThePartsVersions()
        {
            // Every Get…VersionInfo call gives 4.8.1 and GetMigrationVersion gives the database
            // version; any other call gets null.
            using (var site = Site((m, a) => m == "GetMigrationVersion" ? "2026.12" : m.StartsWith("Get") && m.EndsWith("VersionInfo") ? "4.8.1" : null))
            {
                var controller = On(new ObdaTra.Areas.Admin.Controllers.SupportController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));

                var view = (ViewResult)await controller.ProductInfo(new ProductInfo.Query());

                var model = (ProductInfo.Model)view.Model;
                // UserId comes from the FxUserID claim in Claims (2001), not from the principal's
                // name.
                Assert.Equal("2001", model.UserId);
                // TxtDBVersion is the migration version; TxtFXCBLVersion is one of the VersionInfo
                // answers.
                Assert.Equal("2026.12", model.TxtDBVersion);
                Assert.Equal("4.8.1", model.TxtFXCBLVersion);
                // The action records its link id in the session, kept by the Page's dictionary for
                // the test to read.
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
                // The action is found by reflection so the filters get the same kind of descriptor
                // MVC builds for Save.
                var save = typeof(ObdaTra.Areas.Admin.Api.Global.EmailIntegrationController).GetMethod("Save");
                // The posted model goes in as the action argument named model; ExtDomain is empty
                // while the other fields are filled.
                var context = new ActionExecutingContext(controller.ControllerContext,
                    new ReflectedActionDescriptor(save, "Save", new ReflectedControllerDescriptor(save.DeclaringType)),
                    new Dictionary<string, object> { ["model"] = new EmailMappingSetting.Model { ExtDomain = "", DomainIDX = "3", IsAllowAnonymousUser = false } });

                // The validation filter runs first and the ajax filter, told to ignore Id, second,
                // in the order the action declares them.
                new CustomFluentValidationAttribute().OnActionExecuting(context);
                new AjaxValidationAttribute { Ignore = "Id" }.OnActionExecuting(context);

                // The refusal sets 400 on the fake Response and leaves a JsonResult wrapping an
                // AjaxResponse of ValidationError[].
                Assert.Equal(400, controller.HttpContext.Response.StatusCode);
                var errors = ((AjaxResponse<ValidationError[]>)((JsonResult)context.Result).Data).Data;
                var error = Assert.Single(errors);
                // Exactly one error, keyed by the empty field, with the required-field message.
                Assert.Equal("ExtDomain", error.Key);
                Assert.Equal(ErrorMessage.RequiredField, error.Message);
            }
        }
        // Admin Domain: the domain settings form is saved (1) or applied to all users (2), any other action
        // is refused; the 2FA provider is stored as the authenticator's name or else as e-mail 2FA.
        [Theory]
        [InlineData(1, "GoogleTwoFactorAuthenticator", "SaveSetting", "googletwofactorauthenticator")]
        [InlineData(2, "sms", "ApplyToAll", "emailtwofactor")]
        [InlineData(0, "sms", null, null)]
        public async Task AdminDomainSettingsAreSavedOrAppliedToAll(int action, string provider, string call, string stored)
        {
            // Every call on any fake is recorded with its arguments and answered null, so the test
            // sees exactly which manager calls the action made.
            var calls = new List<(string Method, object[] Args)>();
            using (var site = Site((m, a) => { calls.Add((m, a)); return null; }))
            {
                var controller = On(new ObdaTra.Areas.Admin.Controllers.DomainController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));
                var form = Form<FENNOLIN.SL.Admin.DomainSettings.DomainSettings.Model>();
                // Form already created every ConfigType, so only the values under test are set;
                // DomainId 3 must reach every stored row.
                form.DomainId = "3"; form.Action = action; form.Enforce2FAProvider.Value = provider; form.CompanyName.Value = "Acme";

                if (call == null)
                {
                    // An action that is neither 1 nor 2 throws GARTEVIOException with error code
                    // 986 before any manager call, so nothing is stored.
                    Assert.Equal(986, (await Assert.ThrowsAsync<FENNOLIN.GARTEVIOException>(() => controller.DomainSetting(form))).ErrorCode);
                    Assert.Empty(calls);
                    return;
                }
                await controller.DomainSetting(form);

                // Exactly one manager call, SaveSetting or ApplyToAll; its second argument is the
                // list of DomainConfig rows.
                var saved = Assert.Single(calls);
                Assert.Equal(call, saved.Method);
                var rows = (List<FENNOLIN.Entity.Cfg.DomainConfig>)saved.Args[1];
                // Trace: "GoogleTwoFactorAuthenticator" is stored lower-cased as
                // googletwofactorauthenticator, while "sms" falls back to emailtwofactor.
                Assert.Equal(stored, rows.Single(r => r.ConfigID == "DOMAIN.ENFORCE2FA.PROVIDER").ConfigValue);
                Assert.Equal("Acme", rows.Single(r => r.ConfigID == "COMPANY.NAME").ConfigValue);
                // The string DomainId "3" is stored on each row as the number 3.
                Assert.All(rows, r => Assert.Equal(3, r.DomainID));
            }
        }

        // Admin Global: the domain permissions page stores each checkbox as "1"/"0" under its setting id.
        [Fact]
        public async Task AdminGlobalDomainPermissionsAreStoredAsFlags()
        {
            var calls = new List<(string Method, object[] Args)>();
            using (var site = Site((m, a) => { calls.Add((m, a)); return null; }))
            {
                var controller = On(new ObdaTra.Areas.Admin.Controllers.GlobalController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));
                var form = Form<FENNOLIN.SL.Admin.GlobalSettings.DomainPermission.Model>();
                // Only SendFax is chosen, with Source and IsSet both true; every other checkbox
                // stays at its ConfigType default.
                form.DomainId = "3"; form.Action = 1; form.SendFax.Source = true; form.SendFax.IsSet = true;

                await controller.DomainPermission(form);

                // Other calls may happen, but exactly one must be SaveSetting; its second argument
                // holds the rows.
                var rows = (List<FENNOLIN.Entity.Cfg.DomainConfig>)Assert.Single(calls, c => c.Method == "SaveSetting").Args[1];
                var fax = rows.Single(r => r.ConfigID == "SEND.CTRL.DOMAIN_2");
                // The chosen checkbox is stored under SEND.CTRL.DOMAIN_2 as "1", with IsSet 1.
                Assert.Equal(("1", (byte?)1), (fax.ConfigValue, fax.IsSet));
                // A setting left unchosen, SEND.CTRL.DOMAIN_1, is stored as "0".
                Assert.Equal("0", rows.Single(r => r.ConfigID == "SEND.CTRL.DOMAIN_1").ConfigValue);
            }
        }

        // Admin Manage (Api): deleting folders and deleting documents reach their own manager calls.
        [Theory]
        [InlineData("DeleteFolder", "DeleteDocFolderList", typeof(List<int>))]
        [InlineData("DeleteDocument", "DeleteDocList", typeof(List<long>))]
        public async Task AdminManageDeletesFoldersOrDocuments(string action, string call, Type ids)
        {
            var calls = new List<(string Method, object[] Args)>();
            using (var site = Site((m, a) => { calls.Add((m, a)); return null; }))
            {
                var controller = On(new ObdaTra.Areas.Admin.Api.Manage.DocumentController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));

                // The action is picked by name from the theory data and invoked by reflection;
                // both take DeleteRecords and return a Task, which is awaited.
                await (Task)typeof(ObdaTra.Areas.Admin.Api.Manage.DocumentController).GetMethod(action)
                    .Invoke(controller, new object[] { new FENNOLIN.SL.Admin.DomainManagement.Document.DeleteRecords { Ids = new[] { "4", "7" } } });

                var deleted = Assert.Single(calls);
                Assert.Equal(call, deleted.Method);
                // The posted strings are parsed to the manager's id type: List<int> for folders,
                // List<long> for documents.
                Assert.IsType(ids, deleted.Args[0]);
                // Comparing through ToString checks the values 4 and 7 whatever their numeric
                // type.
                Assert.Equal(new[] { "4", "7" }, ((IEnumerable)deleted.Args[0]).Cast<object>().Select(i => i.ToString()));
            }
        }

        // Admin Utilities (Api): a basic user search looks in the admin's own domain and its subdomains,
        // whatever domain is posted, and hides passwords in the users' addresses.
        [Fact]
        public async Task AdminUtilitiesBasicUserSearchStaysInTheAdminsDomain()
        {
            // args captures SearchUserDt's arguments; the assignment inside the conditional stores
            // them and, being non-null, always selects row.
            object[] args = null;
            // A dictionary stands for the database row, with columns the test does not check set
            // to null.
            var row = new[] { "xRoleName", "xIsExternalAuth", "xIsSync", "xDomainName", "xDisplayName", "xFirstName", "xMiddleName", "xLastName", "xCompanyName" }
                .ToDictionary(k => k, k => (object)null);
            // The preferred address holds a password after pwd=, which the result must mask.
            row["xUserID"] = 15; row["xUserName"] = "ken"; row["xIsUserActive"] = true; row["xPreferAddress"] = "ftp://ken@files;pwd=hunter2";
            using (var site = Site((m, a) => m == "SearchUserDt" ? new List<object> { (args = a) == null ? null : row } : null))
            {
                var controller = On(new ObdaTra.Areas.Admin.Api.Utilities.SearchUserController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));

                var result = await controller.Read(new FENNOLIN.SL.Admin.Utilities.SearchUser.Query { IsBasicSearch = true, DomainID = "9", SubDomain = false, Username = "ken" });

                // Arguments 4 and 5 are the domain and the subdomain flag: 3 from the DomainID
                // claim and true, although 9 and false were posted.
                Assert.Equal((3L, true), ((long)args[4], (bool)args[5]));
                var user = Assert.Single(((FENNOLIN.SL.Admin.Utilities.SearchUser.Model)result.Data).Records);
                Assert.Equal(("15", "ken", true), (user.Id, user.Username, user.IsUserActive));
                // Only the password is masked, as ****; the rest of the address is kept.
                Assert.Equal("ftp://ken@files;pwd=****", user.PreferredAddress);
            }
        }

        // User Msg (Api): the unread count is the user's own unless the folder is of one of the user's delegators.
        [Theory]
        [InlineData("77", 77L)]
        [InlineData("88", 0L)]
        [InlineData(null, 0L)]
        public async Task UserMsgUnreadCountIsOfADelegatorOnlyWhenDelegated(string delegator, long owner)
        {
            // counted captures GetNewMsgCount's arguments; the conditional assignment always
            // answers 5. The user's one delegator is 77.
            object[] counted = null;
            using (var site = Site((m, a) => m == "GetDelegatorList" ? new List<FENNOLIN.Entity.Dir.DelgAssign> { new FENNOLIN.Entity.Dir.DelgAssign { Delegator = 77 } }
                                         : m == "GetNewMsgCount" ? (counted = a) == null ? 0 : 5 : (object)null))
            {
                var controller = On(new ObdaTra.Areas.User.Api.Messages.IndexController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));

                var result = await controller.GetTotalUnread(new FENNOLIN.SL.User.Messages.GetTotalUnread.Query { FolderId = 1, DelegatorID = delegator });

                Assert.Equal(5, result.Data);
                // Trace: "77" is in the delegator list, so the count is asked for folder 1 of
                // owner 77; "88" is not and null names none, so both pass owner 0.
                Assert.Equal(new object[] { 1, owner }, counted);
            }
        }

        // User Doc: the document folder page opens the asked folder, with uploading as the user's setting allows.
        [Theory]
        [InlineData("1", true)]
        [InlineData("0", false)]
        public void UserDocFolderAllowsUploadAsTheUserSettingSays(string allow, bool expected)
        {
            // DocController takes only the user context, so no Site is needed;
            // DOC.CTRL.USER.UPLOAD.ALLOW "1" allows uploads and "0" does not.
            var controller = On(new ObdaTra.Areas.User.Controllers.DocController(Fake<IAuthUserContext>.Of((m, a) => m == "get_Item" && (string)a[0] == "DOC.CTRL.USER.UPLOAD.ALLOW" ? allow : null)));

            // Index takes the folder id, folder name and link id, and puts the link id in the
            // session.
            var view = (ViewResult)controller.Index("12", "Contracts", "DocGetDocFolder");

            var model = (FENNOLIN.SL.User.Documents.UDoc.Model)view.Model;
            Assert.Equal(("12", "Contracts", expected), (model.FolderId, model.FolderName, model.AllowDocUpload));
            Assert.Equal("DocGetDocFolder", controller.Session["LinkID"]);
        }

        // Admin Network (Api): a queue action on the selected messages reaches its manager call; reschedule
        // and reset act on the queue from the queue view, on the schedule elsewhere; the "remove" variants
        // always on the queue, removing.
        [Theory]
        [InlineData(115, "queue", "RescheduleQMessage", false)]
        [InlineData(115, "schedule", "RescheduleSchMessage", null)]
        [InlineData(118, "schedule", "ResetQMessage", true)]
        [InlineData(112, "queue", "PauseMessage", null)]
        public async Task AdminNetworkQueueActionsReachTheirManagerCalls(int action, string view, string call, bool? remove)
        {
            var calls = new List<(string Method, object[] Args)>();
            using (var site = Site((m, a) => { calls.Add((m, a)); return null; }))
            {
                var controller = On(new ObdaTra.Areas.Admin.Api.Network.MessageQueueController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));

                // Ids arrive as strings with address type 2; the action type together with the
                // view picks the manager call.
                await controller.Execute(new FENNOLIN.SL.Admin.NetworkSettings.MessageQueue.SelectedRecords { Ids = new[] { "5", "6" }, Re = view, AddrTypeId = 2, ActionType = action });

                var done = Assert.Single(calls);
                Assert.Equal(call, done.Method);
                // Ids are parsed to long and passed as a List<long>.
                Assert.Equal(new long[] { 5, 6 }, (List<long>)done.Args[0]);
                Assert.Equal(2, done.Args[1]);
                // A third argument, when there is one, is the remove flag: false for reschedule on
                // the queue view, true for reset; RescheduleSchMessage and PauseMessage get only
                // two.
                Assert.Equal(remove, done.Args.Length > 2 ? (bool?)done.Args[2] : null);
            }
        }

        // User Search (Api): the user picker offers the domain's active users whose name holds the typed
        // text, any case, leaving out those already chosen.
        [Fact]
        public async Task UserSearchUserPickerFiltersByNameAndLeavesOutTheChosen()
        {
            var users = new List<FENNOLIN.Entity.Dir.User>
            {
                new FENNOLIN.Entity.Dir.User { UserID = 1, Name = "Ann Lee" }, new FENNOLIN.Entity.Dir.User { UserID = 2, Name = "Dan Ito" },
                new FENNOLIN.Entity.Dir.User { UserID = 3, Name = "Ken Sato" },
            };
            // Active users are given only for domain 3, the posted DomainId, read as a long; any
            // other domain reads null.
            using (var site = Site((m, a) => m == "GetActiveUsrListByDomain" && (long)a[0] == 3 ? users : null))
            {
                var controller = On(new ObdaTra.Areas.User.Api.Search.IndexController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));

                // Trace for "AN": Ann Lee and Dan Ito hold "an" in some case, Ken Sato does not;
                // Dan Ito (2) is already a group member, which leaves Ann Lee.
                var result = await controller.Read(new FENNOLIN.SL.User.Search.Search.FormActiveUserQuery { DomainId = "3", SearchText = "AN", GroupMember = new[] { "2" }, ResetField = false });

                // Offered users are list items with the name as Text and the user id as Value.
                var offered = ((FENNOLIN.SL.User.Search.Search.ViewModel)result.Data).ActiveUserModel.ActiveUserList.Source;
                Assert.Equal(new[] { ("Ann Lee", "1") }, offered.Select(u => (u.Text, u.Value)));
            }
        }

        // User Report: the report page renders as the signed-in user's domain sets RENDER.PAGE.TYPE.
        [Fact]
        public async Task UserReportPageTakesTheDomainsRenderSetting()
        {
            // A4 is given only for RENDER.PAGE.TYPE of domain 7, so the page must take the domain
            // from the principal's claim; the DomainID in Claims is 3.
            using (var site = Site((m, a) => m == "GetConfigValue" && (long)a[0] == 7 && (string)a[1] == "RENDER.PAGE.TYPE" ? "A4" : null))
            {
                var controller = On(new ObdaTra.Areas.User.Controllers.ReportController(site.Resolve<IMediator>()));
                // The principal carries DomainID 7, the domain the fake answers for.
                controller.HttpContext.User = new System.Security.Claims.ClaimsPrincipal(new System.Security.Claims.ClaimsIdentity(new[] { new System.Security.Claims.Claim("DomainID", "7") }));

                var view = (ViewResult)await controller.Index();

                Assert.Equal("A4", ((FENNOLIN.SL.Common.TransactionReport.DefaultResult)view.Model).PaperSize);
                // The report page records its link id in the session as the other pages do.
                Assert.Equal("ReportGetReport", controller.Session["LinkID"]);
            }
        }

        // User Setting: an e-mail address added to the profile must be given and well formed.
        [Theory]
        [InlineData("", true)]
        [InlineData("jane.example.com", true)]
        [InlineData("jane@example.com", false)]
        public void UserSettingAddressMustBeAValidEmail(string email, bool refused)
        {
            using (var site = Site((m, a) => null))
            {
                // Address type 1 with the e-mail text under test; no database call is made.
                var query = new FENNOLIN.SL.User.Settings.UserProfile.AddAddressQuery { PersonalAddress = new FENNOLIN.SL.User.Settings.UserProfile.PersonalAddress { AddressTypeID = 1, TxtEmail = email } };

                var errors = site.Resolve<IValidatorFactory>().GetValidator<FENNOLIN.SL.User.Settings.UserProfile.AddAddressQuery>().Validate(query).Errors;

                // An invalid or empty address is refused under the dialog's field id,
                // AddressDialog_Email, and a well-formed one passes.
                Assert.Equal(refused, errors.Any());
                Assert.All(errors, e => Assert.Equal("AddressDialog_Email", e.PropertyName));
                // Only the empty case pins the message, the localized required text, as exactly
                // one error.
                if (email == "") Assert.Equal(Message.ValRequiredMsg, errors.Single().ErrorMessage);
            }
        }

        // User Billing: the subscription comes only from the user's record in the database (none here), never
        // from a default: the page stops there, showing nothing of a subscription (the billing service's
        // state, unpaid, is asked by the browser); the plans partial comes with no plan chosen.
        [Fact]
        public async Task UserBillingShowsNoSubscriptionWithoutItsRecord()
        {
            using (var site = Site((m, a) => null))
            {
                var controller = On(new ObdaTra.Areas.User.Controllers.BillingController(site.Resolve<IMediator>(), site.Resolve<IAuthUserContext>()));

                // The exception must come from DbUtil's own method, the one that reached for the
                // database, not from earlier code in the action.
                Assert.Equal(typeof(FENNOLIN.DL.DC.DbUtil), Assert.ThrowsAny<Exception>(() => controller.Index()).TargetSite.DeclaringType);
                // Nothing was put in ViewBag before that read, so no subscription or plan id from
                // a default shows.
                Assert.Null(controller.ViewBag.SubscriptionId);
                Assert.Null(controller.ViewBag.PlanId);

                var prices = await controller.Prices();
                // Prices answers the second prices partial with a null model, so no plan is
                // chosen.
                Assert.Equal(("_PricesContent2", null), (prices.ViewName, prices.Model));
            }
        }

        // The signed-in user alone, as the user store gives it.
        class OneUser : IUserEmailStore<UserIdentity, string>, IUserTwoFactorStore<UserIdentity, string>, IUserSecurityStampStore<UserIdentity, string>, IUserStore<UserIdentity>
        {
            /// <summary>
            /// The one user the store knows: FindByIdAsync and FindByEmailAsync match it,
            /// FindByNameAsync never finds anyone.
            /// </summary>
            public UserIdentity User;
            /// <summary>
            /// Writes are accepted and dropped; the manager's changes land on the User object
            /// itself through the setters below.
            /// </summary>
            public Task CreateAsync(UserIdentity user) => Task.CompletedTask;
            public Task UpdateAsync(UserIdentity user) => Task.CompletedTask;
            public Task DeleteAsync(UserIdentity user) => Task.CompletedTask;
            public Task<UserIdentity> FindByIdAsync(string id) => Task.FromResult(id == User.Id ? User : null);
            public Task<UserIdentity> FindByNameAsync(string name) => Task.FromResult<UserIdentity>(null);
            public Task<UserIdentity> FindByEmailAsync(string email) => Task.FromResult(email == User.Email ? User : null);
            public Task<string> GetEmailAsync(UserIdentity user) => Task.FromResult(user.Email);
            /// <summary>
            /// The e-mail always reads as confirmed.
            /// </summary>
            public Task<bool> GetEmailConfirmedAsync(UserIdentity user) => Task.FromResult(true);
            public Task SetEmailConfirmedAsync(UserIdentity user, bool confirmed) => Task.CompletedTask;
            /// <summary>
            /// Two-factor state is kept on the user object, so the test can read TwoFactorEnabled
            /// after the manager changes it.
            /// </summary>
            public Task SetTwoFactorEnabledAsync(UserIdentity user, bool enabled) { user.TwoFactorEnabled = enabled; return Task.CompletedTask; }
            public Task<bool> GetTwoFactorEnabledAsync(UserIdentity user) => Task.FromResult(user.TwoFactorEnabled);
            /// <summary>
            /// The security stamp is kept on the user too, since UserManager renews it when
            /// two-factor changes.
            /// </summary>
            public Task SetSecurityStampAsync(UserIdentity user, string stamp) { user.SecurityStamp = stamp; return Task.CompletedTask; }
            public Task<string> GetSecurityStampAsync(UserIdentity user) => Task.FromResult(user.SecurityStamp);
            public void Dispose() { }
        }

        // User Settings (Api): two-factor sign-in is turned off only with a current code of the user's provider.
        [Fact]
        public async Task UserTwoFactorIsTurnedOffOnlyWithTheUsersCode()
        {
            // The raw secret bytes; the user stores them Base32-encoded as the authenticator key,
            // and the test computes codes from the same bytes.
            var secret = System.Text.Encoding.ASCII.GetBytes("12345678901234567890");
            var user = new UserIdentity { Id = "42", UserName = "jane", Email = "jane@example.com", TwoFactorEnabled = true,
                TwoFactorProvider = "googletwofactorauthenticator", GoogleAuthSecretKey = OtpNet.Base32Encoding.ToString(secret) };
            // Built on the store alone, as UserManager builds it: its own constructor reads settings that System.Web's
            // configuration hides once a test has made an HttpContext.
            var manager = (GartevioAppUserManager)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(GartevioAppUserManager));
            // Runs UserManager's store-only constructor on the uninitialized instance, so the
            // manager has its store and default services.
            typeof(UserManager<UserIdentity>).GetConstructor(new[] { typeof(IUserStore<UserIdentity>) }).Invoke(manager, new object[] { new OneUser { User = user } });
            // Registers the authenticator token provider under the user's provider name, so codes
            // for that provider are checked by it.
            manager.RegisterTwoFactorProvider(user.TwoFactorProvider, new GoogleAuthenticatorTokenProvider());
            // Only the user manager is given; the other constructor arguments are null, so the
            // action under test works through the manager alone.
            var controller = On(new ObdaTra.Areas.User.Api.Settings.UserProfileController(null, null, null, manager));
            // User id 42 comes from the NameIdentifier claim, matching OneUser's FindByIdAsync.
            controller.HttpContext.User = new System.Security.Claims.ClaimsPrincipal(new System.Security.Claims.ClaimsIdentity(new[] { new System.Security.Claims.Claim(System.Security.Claims.ClaimTypes.NameIdentifier, "42") }));
            // The action runs with an HttpContext and an app virtual path in place; both are
            // cleared in finally.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            HttpContext.Current = new HttpContext(new SiteRequest());
            try
            {
                // No code given: the result is "false" and two-factor stays on.
                var refused = await controller.DisabledTwoFactor(new VerifyCodeViewModel());
                Assert.Equal(("false", true), (((FENNOLIN.SL.User.Settings.UserProfile.AuthenticationModel)refused.Data).Result, user.TwoFactorEnabled));

                // A current TOTP from the same secret turns two-factor off and clears the user's
                // provider.
                var done = await controller.DisabledTwoFactor(new VerifyCodeViewModel { Code = new OtpNet.Totp(secret).ComputeTotp() });
                Assert.Equal(("true", false, null), (((FENNOLIN.SL.User.Settings.UserProfile.AuthenticationModel)done.Data).Result, user.TwoFactorEnabled, user.TwoFactorProvider));
            }
            finally
            {
                // Cleared so later tests do not see this HttpContext or virtual path.
                HttpContext.Current = null;
                AppDomain.CurrentDomain.SetData(".appVPath", null);
            }
        }

            // The public API (Web API, attribute routes) with the site's MediatR behind PubApiController only.
        class PubApi : IHttpControllerTypeResolver, IDependencyResolver
        {
            /// <summary>
            /// The site's container; only its mediator is resolved, and only when PubApiController
            /// is built.
            /// </summary>
            readonly IContainer _site;
            public PubApi(IContainer site) { _site = site; }
            /// <summary>
            /// Only PubApiController is offered, so attribute routing finds just its routes.
            /// </summary>
            public ICollection<Type> GetControllerTypes(IAssembliesResolver assembliesResolver) => new[] { typeof(PubApiController) };
            /// <summary>
            /// Any other service gives null, which makes Web API fall back to its default for that
            /// service.
            /// </summary>
            public object GetService(Type serviceType) => serviceType == typeof(PubApiController) ? new PubApiController(_site.Resolve<IMediator>()) : null;
            public IEnumerable<object> GetServices(Type serviceType) => new object[0];
            /// <summary>
            /// BeginScope returns itself, so there is no per-request scope and nothing to dispose.
            /// </summary>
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
                // An anonymous call gets a GenericIdentity with an empty name, which reports
                // itself as not authenticated.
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
                // A private configuration and in-memory server, so no port is opened and the
                // site's own Web API setup is not used.
                var config = new HttpConfiguration();
                var api = new PubApi(site);
                // The resolver is set before attribute routes are mapped, so route discovery sees
                // only PubApiController.
                config.Services.Replace(typeof(IHttpControllerTypeResolver), api);
                config.DependencyResolver = api;
                config.MapHttpAttributeRoutes();
                // The token handler runs before routing and the controller, as the bearer check
                // would.
                config.MessageHandlers.Add(new Token(role == null ? null : new GenericPrincipal(new GenericIdentity("jane"), new[] { role })));
                using (var server = new HttpServer(config))
                using (var client = new HttpClient(server))
                {
                    // GetDomainList answers default and sales for this call.
                    var response = await client.GetAsync("http://localhost/api/domain");

                    Assert.Equal(expected, response.StatusCode);
                    // A refusal carries the API's own reason phrase; an admin's answer wraps the
                    // list in a ResponseModel's Data.
                    if (expected == HttpStatusCode.Unauthorized)
                        Assert.Equal("Unauthorized user to access this API.", response.ReasonPhrase);
                    else
                        Assert.Equal(new[] { "default", "sales" }, (await response.Content.ReadAsAsync<ResponseModel<string[]>>()).Data);
                }
            }
        }
    }
}
