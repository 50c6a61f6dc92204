/*
 * Administrator-only read and save for fax agent license ports, using the Query and Model types
 * imported from FaxAgentLicensePorts and dispatched through MediatR. Read returns the handler's
 * result as JSON to GET requests, while Save sends the posted model and returns no body.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentLicensePorts;
using MediatR;

namespace ObdaTra.Areas.Admin.Api.Network {
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin")]
    [RoutePrefix("FaxAgentLicensePorts")]
    [Route("{action}")]
    public class FaxAgentLicensePortsController : Controller {
        private readonly IMediator _mediator;

        public FaxAgentLicensePortsController(IMediator mediator) {
            _mediator = mediator;
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(Query querymodel) {
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task Save(Model model) {
            await _mediator.Send(model);
        }
    }
}
