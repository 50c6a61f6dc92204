/*
 * Serves the domain-management pages of the Admin area. Access is checked per action rather than
 * per class: each action carries its own PermissionAuthorize attribute with the SYSTEM ADMIN and
 * DOMAIN ADMIN roles and an access id. Data-backed actions record their route name in
 * Session["LinkID"] and send a query through MediatR, usually after copying domain or user values
 * from the signed-in user's context into it, then render the result. The remaining actions only
 * record the link id and render a view.
 */
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.DomainManagement.DomainInfo;
using static FENNOLIN.SL.Admin.DomainManagement.Document;
using static FENNOLIN.SL.Admin.DomainManagement.InitAddrBook;
using static FENNOLIN.SL.Admin.DomainManagement.ManageUser;
using static FENNOLIN.SL.Admin.DomainManagement.Template;
using FENNOLIN.SL.Context;
using MediatR;
using System;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

namespace ObdaTra.Areas.Admin.Controllers
{
    [RouteArea("Admin")]
    [RoutePrefix("Manage"), Route("{action}")]
    public class ManageController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public ManageController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        #region Domain
        /// <summary>
        /// Reached at Admin/Manage/Domain, and this route name is also the value the action stores
        /// as the session link id.
        /// </summary>
        [Route("Domain", Name = "ManageGetDmn")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD08", CanRead = true)]
        public async Task<ActionResult> Domain(FENNOLIN.SL.Admin.DomainManagement.DomainInfo.Query querymodel)
        {
            Session["LinkID"] = "ManageGetDmn";
            // initType is fixed to "1" on every request, overriding any value bound from the query
            // string, and the domain and user fields below likewise replace request values with
            // the signed-in user's context.
            querymodel.initType = "1";
            querymodel.DomainName = _authUserContext["DomainConfigName"];
            querymodel.DomainId = _authUserContext["DomainConfigID"];
            querymodel.UserId = _authUserContext["FxUserID"];

            var model = await _mediator.Send(querymodel);
            ViewBag.IsAdmin = true;

            return View(model);
        }
        #endregion

        #region User
        [Route("Users", Name = "ManageGetUsers")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADU09", CanRead = true)]
        public async Task<ActionResult> ManageUser()
        {
            Session["LinkID"] = "ManageGetUsers";
            // The query is built here rather than bound, so the only value that reaches the
            // handler is the context's domain id.
            var query = new FENNOLIN.SL.Admin.DomainManagement.ManageUser.Query()
            {
                DomainId = _authUserContext["DomainConfigID"]
            };

            var model = await _mediator.Send(query);

            return View(model);
        }
        #endregion
        #region Group
        [Route("Group", Name = "ManageGetGroup")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD10", CanRead = true)]
        public async Task<ActionResult> Group()
        {
            Session["LinkID"] = "ManageGetGroup";
            // Group and Onboarding render their views without a model, and nothing is sent to the
            // mediator.
            return View();
        }
        #endregion
        #region Address Book
        [Route("AddrBook", Name = "ManageGetAddrBook")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADA11", CanRead = true)]
        public async Task<ActionResult> AddrBook(FENNOLIN.SL.Admin.DomainManagement.InitAddrBook.Query querymodel)
        {
            Session["LinkID"] = "ManageGetAddrBook";
            querymodel.DomainId = _authUserContext["DomainConfigID"];
            querymodel.DomainName = _authUserContext["DomainConfigName"];
            querymodel.UserId = _authUserContext["FxUserID"];
            // UserName comes from the context's Username property, while the other three values
            // use its indexer.
            querymodel.UserName = _authUserContext.Username;
            ViewBag.IsAdmin = true;
            var model = await _mediator.Send(querymodel);
            return View(model);
        }
        #endregion Address Book
        #region Folder
        [Route("Folder", Name = "ManageGetFolder")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD12", CanRead = true)]
        public async Task<ActionResult> Folder(FENNOLIN.SL.Admin.DomainManagement.Document.Query querymodel)
        {
            Session["LinkID"] = "ManageGetFolder";
            // The folder query goes to the mediator exactly as bound, with no context values
            // added.
            var model = await _mediator.Send(querymodel);
            return View(model);
        }
        #endregion Folder
        #region Template
        [Route("Template", Name = "ManageGetTemplate")]
        [RequestPropertyActionFilter(Users = "UserID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD13", CanRead = true)]
        public async Task<ActionResult> Template(BaseQuery querymodel)
        {
            Session["LinkID"] = "ManageGetTemplate";
            // UserID is replaced with the context's user id after binding, so the handler receives
            // that id instead of any request value.
            querymodel.UserID = _authUserContext["FxUserID"];
            var model = await _mediator.Send(querymodel);
            return View(model);
        }
        #endregion Template
        #region Onborading
        [Route("Onboarding", Name = "ManageGetOnboarding")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADO14", CanRead = true)]
        public async Task<ActionResult> Onboarding()
        {
            Session["LinkID"] = "ManageGetOnboarding";
            return View();
        }
        #endregion Onboording

        #region Fax Numbers
        [HttpGet]
        [Route("FaxNumbers", Name = "ManageGetFaxNumbers")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "*")]
        public ActionResult FaxNumbers()
        {
            Session["LinkID"] = "ManageGetFaxNumbers";
            return View();
        }
        #endregion
    }
}
