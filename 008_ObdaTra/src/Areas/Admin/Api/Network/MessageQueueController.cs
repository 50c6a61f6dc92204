/*
 * Administrator-only endpoints for the message queue: a grid read and an action run on selected
 * records, both passed to MediatR.
 */
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.NetworkSettings.MessageQueueGrid;
using static FENNOLIN.SL.Admin.NetworkSettings.MessageQueue;
using FENNOLIN.SL.Context;

namespace ObdaTra.Areas.Admin.Api.Network {
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin")]
    [RoutePrefix("MessageQueue")]
    [Route("{action}")]
    public class MessageQueueController : Controller {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public MessageQueueController(IMediator mediator, IAuthUserContext authUserContext) {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(FENNOLIN.SL.Admin.NetworkSettings.MessageQueueGrid.Query querymodel) {
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("ExecuteAction")]
        public async Task Execute(FENNOLIN.SL.Admin.NetworkSettings.MessageQueue.SelectedRecords model) {
            await _mediator.Send(model);
        }
    }
}
