/*
 * Administrator-only read and save of fax agent group settings, each passing the bound
 * FaxAgentGroupTab Query or Model to MediatR. With no action-level Route, both are reached by
 * action name, as Admin/FaxAgentGroup/Read and Admin/FaxAgentGroup/Save.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentGroupTab;
using MediatR;

namespace ObdaTra.Areas.Admin.Api.Network {
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin")]
    [RoutePrefix("FaxAgentGroup")]
    [Route("{action}")]
    public class FaxAgentGroupController : Controller {
        private readonly IMediator _mediator;

        public FaxAgentGroupController(IMediator mediator) {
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
