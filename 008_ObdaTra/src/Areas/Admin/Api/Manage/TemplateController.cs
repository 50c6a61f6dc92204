/*
 * Backs the admin template screens with JSON reads, a JSON-returning save, and move and delete
 * commands, all forwarded through MediatR. Six POST actions, each reached through its own route
 * name such as GetFaxView, render a channel-specific partial view for fax, email, HTTP, FTP, file
 * or print from a handler's result. All actions share the same role list and access code and
 * differ only in the read or write flag.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using MediatR;
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.DomainManagement.Template;
using FENNOLIN.SL.Context;

namespace ObdaTra.Areas.Admin.Api.Manage
{
    [RouteArea("Admin")]
    [RoutePrefix("Template")]
    [Route("{action}")]
    public class TemplateController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public TemplateController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet, AllowGetValidateAntiforgeryToken, RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD13", CanRead = true)]
        public async Task<JsonResult> Read(Query querymodel)
        {
            // Replaces any DomainId the client sent with the caller's configured domain, so the
            // list covers only that domain.
            querymodel.DomainId = _authUserContext["DomainConfigID"];
            var c = await _mediator.Send(querymodel);
            return Json(c, JsonRequestBehavior.AllowGet);
        }

        [HttpGet, AllowGetValidateAntiforgeryToken]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD13", CanRead = true)]
        public async Task<JsonResult> GetData(DetailQuery querymodel)
        {
            // Detail lookups pass the query through unchanged; no domain value is taken from the
            // context here.
            var c = await _mediator.Send(querymodel);
            return Json(c, JsonRequestBehavior.AllowGet);
        }

        [HttpPost, RouteAttribute("GetFaxView"), RequestPropertyActionFilter(Domains = "DomainID", Users = "UserID")]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD13", CanRead = true)]
        public async Task<PartialViewResult> Template_Fax(FENNOLIN.SL.Admin.DomainManagement.Fax.Query query)
        {
            // Only the fax view injects both the domain and the user id from the auth context,
            // overriding the posted values before the handler runs.
            query.DomainID = _authUserContext["DomainConfigID"];
            query.UserID = _authUserContext["FxUserID"];
            var c = await _mediator.Send(query);
            // An explicit app-relative path is used because the view sits under the Manage views
            // folder, not the Template folder that the naming convention would search for this
            // controller.
            return PartialView("~/Areas/Admin/Views/Manage/Template_Fax.cshtml", c);
        }

        [HttpPost, RouteAttribute("GetEmailView")]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD13", CanRead = true)]
        public async Task<PartialViewResult> Template_Email(FENNOLIN.SL.Admin.DomainManagement.Email.Query query)
        {
            // The email, HTTP, FTP, file and print views forward their posted query as bound and
            // render the handler's result into their own partial view.
            var c = await _mediator.Send(query);
            return PartialView("~/Areas/Admin/Views/Manage/Template_Email.cshtml", c);
        }

        [HttpPost, RouteAttribute("GetHttpView")]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD13", CanRead = true)]
        public async Task<PartialViewResult> Template_Http(FENNOLIN.SL.Admin.DomainManagement.Http.Query query)
        {
            var c = await _mediator.Send(query);
            return PartialView("~/Areas/Admin/Views/Manage/Template_Http.cshtml", c);
        }

        [HttpPost, RouteAttribute("GetFtpView")]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD13", CanRead = true)]
        public async Task<PartialViewResult> Template_Ftp(FENNOLIN.SL.Admin.DomainManagement.Ftp.Query query)
        {
            var c = await _mediator.Send(query);
            return PartialView("~/Areas/Admin/Views/Manage/Template_Ftp.cshtml", c);
        }

        [HttpPost, RouteAttribute("GetFileView")]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD13", CanRead = true)]
        public async Task<PartialViewResult> Template_File(FENNOLIN.SL.Admin.DomainManagement.File.Query query)
        {
            var c = await _mediator.Send(query);
            return PartialView("~/Areas/Admin/Views/Manage/Template_File.cshtml", c);
        }

        [HttpPost, RouteAttribute("GetPrintView")]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD13", CanRead = true)]
        public async Task<PartialViewResult> Template_Print(FENNOLIN.SL.Admin.DomainManagement.Print.Query query)
        {
            var c = await _mediator.Send(query);
            return PartialView("~/Areas/Admin/Views/Manage/Template_Print.cshtml", c);
        }

        [HttpPost, RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD13", CanWrite = true)]
        public async Task Move(MoveRecords model)
        {
            // Move requires the write flag and forwards the bound records without changing them.
            await _mediator.Send(model);
        }

        [HttpPost, PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD13", CanWrite = true)]
        public async Task Delete(DeleteRecords model)
        {
            // Unlike Move and Save, Delete has no request-property filter; the command goes to its
            // handler as posted.
            await _mediator.Send(model);
        }

        [HttpPost, RequestPropertyActionFilter(Domains = "DomainID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD13", CanWrite = true)]
        public async Task<JsonResult> Save(FENNOLIN.SL.Admin.DomainManagement.TemplateSave.Model model)
        {
            // Returns the save handler's reply as JSON with GET allowed, even though the action
            // only accepts POST.
            var c = await _mediator.Send(model);
            return Json(c, JsonRequestBehavior.AllowGet);
        }
    }
}
