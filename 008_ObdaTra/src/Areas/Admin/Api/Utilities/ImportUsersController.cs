/*
 * Imports users for system and domain admins through three actions. Default loads starting data
 * for the caller, Upload passes posted files to a handler, and Import sends the import request.
 * Each forwards to the mediator and returns the handler's result as JSON. All share one access id,
 * with read permission for Default and write permission for the other two.
 */
using static FENNOLIN.SL.Admin.Utilities.ImportUsers;
using FENNOLIN.SL.Context;
using MediatR;

using ObdaTra.Attributes;
using System;
using System.Threading.Tasks;
using System.Web.Mvc;
using FENNOLIN.Permissions.Filters;

namespace ObdaTra.Areas.Admin.Api.Utilities
{
    [RouteArea("Admin"), RoutePrefix("ImportUsers")]
    [Route("{action}")]
    public class ImportUsersController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public ImportUsersController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Domains = "DomainID", Users = "UserID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUI18", CanRead = true)]
        public async Task<JsonResult> Default(ImportUserDefaultQuery Default)
        {
            // The caller's user and domain overwrite the bound values. Import differs: it replaces
            // only UserID and keeps the posted DomainID.
            Default.UserID = _authUserContext["FxUserID"]; Default.DomainID = _authUserContext["DomainConfigID"];
            var model = await _mediator.Send(Default);
            return Json(model, JsonRequestBehavior.AllowGet);
        }


        [HttpPost]
        [RequestPropertyActionFilter(Domains = "DomainID", Users = "UserID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUI18", CanWrite = true)]
        public async Task<JsonResult> Import(ImportUserQuery model)
        {
            // Only the acting user is forced from the context, so the import is always attributed
            // to the signed-in admin.
            model.UserID = _authUserContext["FxUserID"];
            var data = await _mediator.Send(model);
            return Json(data, JsonRequestBehavior.AllowGet);
        }




        /// <summary>
        /// Request validation is disabled so uploaded content is not rejected for markup-like text.
        /// The files are then taken from Request.Files and attached to the model.
        /// </summary>
        [HttpPost, ValidateInput(false)]
        [Route("Upload")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUI18", CanWrite = true)]
        public async Task<JsonResult> Upload(UploadQueryModel model)
        {
            model.Files = Request.Files;
            var data = await _mediator.Send(model);
            return Json(data, JsonRequestBehavior.AllowGet);
        }
    }
}
