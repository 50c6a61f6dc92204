/*
 * Offers two POST endpoints under Admin/DomainSetting that forward a domain-wide apply request to
 * MediatR and return no body. The handler does all the work, and an exception it throws surfaces
 * as a failed request.
 */
using System.Threading.Tasks;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.DomainSettings.DomainSettings;
using MediatR;
using System.Web.Mvc;
using System.Web.Routing;

namespace ObdaTra.Areas.Admin.Api.Domain
{
    [RouteArea("Admin")]
    [RoutePrefix("DomainSetting")]
    [Route("{action}")]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADG01", CanWrite = true)]
    public class DomainSettingController : Controller
    {
          private readonly IMediator _mediator;

        public DomainSettingController(IMediator mediator)
        {
            _mediator = mediator;
        }
        [HttpPost]
        public async Task ApplyAllContact(ModelApplyAllContact querymodel)
        {
              // The action returns a plain Task, so MVC sends an empty response once the handler
              // finishes.
              await _mediator.Send(querymodel);
        }


        [HttpPost]
        public async Task ApplyAllUserEnforce2FA(ModelApplyAllUserEnforce2FA querymodel)
        {
             await _mediator.Send(querymodel);
        }



    }
}
