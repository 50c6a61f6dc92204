/*
 * Manages permission profiles, their access items and the users assigned to them under
 * Admin/Permissions. Three GET actions read through MediatR and return JSON. Two POST actions save
 * or delete an entry and return an empty response. The class-level attribute authorizes by role
 * with IsOwner rather than an access id, and it covers all five actions.
 */
using System.Threading.Tasks;
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using FENNOLIN.SL.Admin.DomainSettings.Permissions;
using MediatR;
using System.Web.Mvc;

namespace ObdaTra.Areas.Admin.Api.Domain
{
    [RouteArea("Admin")]
    [RoutePrefix("Permissions")]
    [Route("{action}")]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", IsOwner = true)]
    public class PermissionsController : Controller
    {
        private readonly IMediator _mediator;
        public PermissionsController(IMediator mediator)
        {
            _mediator = mediator;
        }

        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> ReadProfiles(ProfileRequest request)
        {
            var result = await _mediator.Send(request);
            // AllowGet is needed for these GET reads; the default DenyGet would reject them at
            // serialization.
            return Json(result, JsonRequestBehavior.AllowGet);
        }
        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> ReadProfileItems(AccessUrlRequest request)
        {
            var result = await _mediator.Send(request);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task SaveEntry(SaveEntryRequest request)
        {
            // No result is returned, so the client learns only whether the request succeeded or
            // failed.
            await _mediator.Send(request);
        }

        [HttpPost]
        public async Task DeleteEntry(DeleteEntryRequest request)
        {
            await _mediator.Send(request);
        }

        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> ReadProfileUsers(ProfileUserRequest request)
        {
            var result = await _mediator.Send(request);
            return Json(result, JsonRequestBehavior.AllowGet);           
        }
    }
}
