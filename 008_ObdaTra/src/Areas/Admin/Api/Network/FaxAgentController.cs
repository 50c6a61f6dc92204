/*
 * Exposes administrator-only HTTP endpoints for fax agents and their port settings. Each action
 * binds a request object from the HTTP request and hands it to MediatR, which dispatches it by
 * type to its handler. The port reload and save reuse the fax agent request types with InitType
 * set to the port tab. The reload also passes along the physical path of the shared Xml folder.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentIndex;
using MediatR;
using static FENNOLIN.SL.Admin.NetworkSettings.FaxAgent;
using FENNOLIN.SL.Context;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentDelete;

namespace ObdaTra.Areas.Admin.Api.Network {
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin")]
    [RoutePrefix("FaxAgent")]
    [Route("{action}")]
    public class FaxAgentController : Controller {

        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public FaxAgentController(IMediator mediator, IAuthUserContext authUserContext) {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [Route("ReloadPort")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> ReloadPort(FENNOLIN.SL.Admin.NetworkSettings.FaxAgent.Query querymodel) {
            // The posted InitType is overwritten, so this endpoint always asks for the port tab.
            // Any PortQuery bound from the request is replaced by one built from the top-level
            // AgentID, ChannelId and Type.
            querymodel.InitType = FaxAgentTab.Port;
            querymodel.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            querymodel.PortQuery = new PortQuery();
            querymodel.PortQuery.AgentID = querymodel.AgentID;
            querymodel.PortQuery.ChannelId = querymodel.ChannelId;
            querymodel.PortQuery.Type = querymodel.Type;

            var result = await _mediator.Send(querymodel);
            // AllowGet is required because MVC's Json result otherwise refuses GET requests.
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("SavePort")]
        public async Task SavePort(ViewModel model) {
            // InitType is forced to the port tab whatever the client posted, so this save always
            // targets port settings.
            model.InitType = FaxAgentTab.Port;
            await _mediator.Send(model);
        }

        [HttpGet]
        [Route("FaxAgentList")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> FaxAgent(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentIndex.Query querymodel) {
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }        

        [HttpPost]
        [Route("DeleteFaxAgent")]
        public async Task DeleteFaxAgent(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentDelete.Model model) {
            await _mediator.Send(model);
        }
    }
}
