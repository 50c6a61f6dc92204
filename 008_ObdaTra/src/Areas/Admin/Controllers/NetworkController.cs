/*
 * Serves the network pages of the Admin area for the SYSTEM ADMIN role. FaxAgent renders an empty
 * model without using the mediator. Queue and Schedule both send the same message-queue query type
 * and differ only in that Queue sets its Re property first.
 */
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentIndex;
using static FENNOLIN.SL.Admin.NetworkSettings.MessageQueue;
using FENNOLIN.SL.Context;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

namespace ObdaTra.Areas.Admin.Controllers
{
    [RouteArea("Admin")]
    [RoutePrefix("Network"), Route("{action}")]
    [Authorize(Roles = "SYSTEM ADMIN")]
    public class NetworkController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public NetworkController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        #region Fax Agent
        [HttpGet]
        [Route("FaxAgent", Name = "NetworkGetFaxAgent")]
        public async Task<ActionResult> FaxAgent()
        {
            Session["LinkID"] = "NetworkGetFaxAgent";
            // A new, empty model is rendered, and nothing is read through the mediator.
            return View(new FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentIndex.Model());
        }
        #endregion
        #region Queue
        [Route("Queue", Name = "NetworkGetQueue")]
        public async Task<ActionResult> Queue(FENNOLIN.SL.Admin.NetworkSettings.MessageQueue.Query query)
        {
            Session["LinkID"] = "NetworkGetQueue";
            // Re is forced to "queue", replacing any bound value, whereas Schedule leaves Re as
            // bound, so its handler receives whatever the request supplied.
            query.Re = "queue";
            var model = await _mediator.Send(query);
            return View(model);
        }
        #endregion
        #region Schedule
        [Route("Schedule", Name = "NetworkGetSchedule")]
        public async Task<ActionResult> Schedule(FENNOLIN.SL.Admin.NetworkSettings.MessageQueue.Query query)
        {
            Session["LinkID"] = "NetworkGetSchedule";
            var model = await _mediator.Send(query);
            return View(model);
        }
        #endregion
    }
}
