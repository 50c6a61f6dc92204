/*
 * Administrator-only endpoints for message schedules. Read returns the handler's result for the
 * MessageSchedule query as JSON to a GET, and ExecuteAction runs an action on selected records.
 */
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.NetworkSettings.MessageSchedule;
using static FENNOLIN.SL.Admin.NetworkSettings.MessageQueue;
using FENNOLIN.SL.Context;

namespace ObdaTra.Areas.Admin.Api.Network {
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin")]
    [RoutePrefix("MessageSchedule")]
    [Route("{action}")]
    public class MessageScheduleController : Controller {

        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public MessageScheduleController(IMediator mediator, IAuthUserContext authUserContext) {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(FENNOLIN.SL.Admin.NetworkSettings.MessageSchedule.Query querymodel) {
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
