/*
 * Administrator-only, read-only endpoint for fax agent monitoring. Admin/FaxAgentMonitor/Read
 * binds the FaxAgentMonitor query, sends it through MediatR and returns the handler's result as
 * JSON, which JsonRequestBehavior.AllowGet permits on a GET.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentMonitor;
using MediatR;

namespace ObdaTra.Areas.Admin.Api.Network {
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin")]
    [RoutePrefix("FaxAgentMonitor")]
    [Route("{action}")]
    public class FaxAgentMonitorController : Controller {
        private readonly IMediator _mediator;

        public FaxAgentMonitorController(IMediator mediator) {
            _mediator = mediator;            
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(Query querymodel) {
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }
    }
}
