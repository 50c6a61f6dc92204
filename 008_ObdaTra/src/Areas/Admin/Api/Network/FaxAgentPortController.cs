/*
 * Administrator-only endpoints for fax agent ports: a grid read and save, and a per-port
 * configuration read and save. All four send their bound request through MediatR, and only GetPort
 * adds data of its own.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentPorts;
using MediatR;

namespace ObdaTra.Areas.Admin.Api.Network {
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin")]
    [RoutePrefix("FaxAgentPort")]
    [Route("{action}")]
    public class FaxAgentPortController : Controller {
        private readonly IMediator _mediator;

        public FaxAgentPortController(IMediator mediator) {
            _mediator = mediator;
        }

        [Route("Read")]
        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(Query querymodel) {
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [Route("GetPort")]
        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> GetPort(ConfigurationQuery querymodel) {
            // Any bound XmlDefaultFilePath is replaced by the server's physical path for
            // ~/Common/Xml, the same folder the port reload in FaxAgentController uses.
            querymodel.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");

            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task Save(Grid model) {
            await _mediator.Send(model);
        }

        [HttpPost]
        public async Task SaveConfiguration(Configuration model) {
            await _mediator.Send(model);
        }
    }
}
