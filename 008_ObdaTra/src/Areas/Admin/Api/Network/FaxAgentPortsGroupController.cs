/*
 * Administrator-only endpoints for fax agent port groups: a grid read, a list read, a save and a
 * delete. Each uses its own request class (FaxAgentPortsGroupGrid, FaxAgentListPortsGroup,
 * FaxAgentPortsGroupSave, FaxAgentPortsGroupDelete). Because these classes all nest types named
 * Query or Model, the parameters use full type names to stay unambiguous.
 */
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentPortsGroupGrid;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentPortsGroupSave;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentListPortsGroup;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentPortsGroupDelete;

namespace ObdaTra.Areas.Admin.Api.Network {
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin")]
    [RoutePrefix("FaxAgentPortsGroup")]
    [Route("{action}")]
    public class FaxAgentPortsGroupController : Controller {
        private readonly IMediator _mediator;

        public FaxAgentPortsGroupController(IMediator mediator) {
            _mediator = mediator;
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentPortsGroupGrid.Query querymodel) {
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> ReadList(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentListPortsGroup.Query querymodel) {
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task Save(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentPortsGroupSave.Model model) {
            await _mediator.Send(model);
        }

        [HttpPost]
        public async Task Delete(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentPortsGroupDelete.Model model) {
            await _mediator.Send(model);
        }
    }
}
