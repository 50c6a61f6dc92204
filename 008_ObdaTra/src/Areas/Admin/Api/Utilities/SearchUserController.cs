/*
 * Returns user search results as JSON for system and domain admins. The bound query goes to the
 * mediator unchanged after RequestPropertyActionFilter has processed its DomainID property.
 */
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.Utilities.SearchUser;
using FENNOLIN.SL.Context;
using MediatR;

using System;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace ObdaTra.Areas.Admin.Api.Utilities
{
    [RouteArea("Admin"), RoutePrefix("SearchUser")]
    [Route("{action}")]
    public class SearchUserController : Controller
    {
        private readonly IMediator _mediator;
        public SearchUserController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Domains = "DomainID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUS20", CanRead = true)]
        public async Task<JsonResult> Read(Query querymodel)
        {
            var data = await _mediator.Send(querymodel);
            // This is a GET, so AllowGet is required for MVC to serialize the handler's result.
            return Json(data, JsonRequestBehavior.AllowGet);
        }
    }
}
