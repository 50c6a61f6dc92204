/*
 * Drives contact import into address books for system and domain admins. Default and the two
 * Populate lookups fill in the caller's user and domain from the authenticated user context before
 * querying. Upload attaches the posted files, and Save and SaveUser forward their bound models
 * unchanged. Every action returns the handler's result as JSON. All actions share one access id:
 * lookups need read permission and writes need write permission.
 */
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.Utilities.ImportContact;
using FENNOLIN.SL.Context;
using MediatR;

using System;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace ObdaTra.Areas.Admin.Api.Utilities
{
    [RouteArea("Admin"), RoutePrefix("Common/ImportContact")]
    [Route("{action}")]
    public class ImportContactController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public ImportContactController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [RequestPropertyActionFilter(Domains = "DomainID", Users = "UserID")]

        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUI17", CanRead = true)]
        public async Task<JsonResult> Default(ImportContactDefaultQuery Default)
        {
            // Both values overwrite whatever the client bound, so the defaults always reflect the
            // signed-in user and their configured domain.
            Default.UserID = _authUserContext["FxUserID"]; Default.DomainID = _authUserContext["DomainConfigID"];
            var model = await _mediator.Send(Default);
            return Json(model, JsonRequestBehavior.AllowGet);
        }


        [HttpGet]
        [Route("PopulateAddrBook")]
        [RequestPropertyActionFilter(Domains = "DomainID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUI17", CanRead = true)]
        public async Task<JsonResult> Populate(PopulateAddrBookQueryModel request)
        {
            // A client-supplied domain wins, and only a null or empty DomainID falls back to the
            // caller's own. For example, "" becomes the context's DomainConfigID while "7" stays
            // "7".
            request.DomainID = string.IsNullOrEmpty(request.DomainID) ? _authUserContext["DomainConfigID"] : request.DomainID;
            var model = await _mediator.Send(request);
            return Json(model, JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// Shares the Populate name with the address-book lookup, and each overload is reached
        /// through its own explicit route.
        /// </summary>
        [HttpGet]
        [Route("PopulateContactGrp")]
        [RequestPropertyActionFilter(Domains = "DomainID", Users = "UserID", AddressBooks = "AddrBookID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUI17", CanRead = true)]
        public async Task<JsonResult> Populate(PopulateContactGrpQueryModel request)
        {
            // UserID is always replaced with the caller's, while DomainID keeps the same
            // empty-value fallback as the address-book lookup.
            request.UserID = _authUserContext["FxUserID"]; request.DomainID = string.IsNullOrEmpty(request.DomainID) ? _authUserContext["DomainConfigID"] : request.DomainID;
            var model = await _mediator.Send(request);
            return Json(model, JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// Save and SaveUser pass their bound models to the mediator untouched, so any user or
        /// domain values come from the client after RequestPropertyActionFilter has processed
        /// AddrBookID.
        /// </summary>
        [HttpPost]
        [RequestPropertyActionFilter(AddressBooks = "AddrBookID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUI17", CanWrite = true)]
        public async Task<JsonResult> Save(QueryModel querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }


        [HttpPost]
        [RequestPropertyActionFilter(AddressBooks = "AddrBookID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUI17", CanWrite = true)]
        public async Task<JsonResult> SaveUser(QueryModelUser querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }



        /// <summary>
        /// ValidateInput(false) turns off ASP.NET request validation, so uploaded content or fields
        /// containing markup-like text are not rejected before reaching the handler.
        /// </summary>
        [HttpPost, ValidateInput(false)]
        [Route("UploadAccess")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUI17", CanWrite = true)]
        public async Task<JsonResult> Upload(UploadQueryModel querymodel)
        {
            // The files come from Request.Files and are placed on the model so the handler can
            // read them together with the bound fields.
            querymodel.Files = Request.Files;
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }
    }
}
