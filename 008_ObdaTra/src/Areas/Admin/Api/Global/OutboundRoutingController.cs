/*
 * Handles outbound routes and their alternative attempts: grids, detail, port lookup, saves,
 * deletes, swapping alternatives and finding a route from a string. Unlike the other global
 * controllers here, its Authorize admits both SYSTEM ADMIN and DOMAIN ADMIN. Each action forwards
 * its bound model to MediatR and either returns the reply as JSON or completes with an empty
 * response.
 */
using ObdaTra.Attributes;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using static FENNOLIN.SL.Admin.GlobalSettings.OutboundRouting;
using FENNOLIN.SL.Context;

namespace ObdaTra.Areas.Admin.Api.Global
{    
    [Authorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
    [RouteArea("Admin"), RoutePrefix("OutboundRouting")]
    [Route("{action}")]
    public class OutboundRoutingController : Controller
    {
        private readonly IMediator _mediator;
        readonly IAuthUserContext _authUserContext;
        public OutboundRoutingController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        /// <summary>
        /// Read, Save and Delete each have two overloads with the same action name, so every
        /// overload carries an explicit Route to get its own URL: ReadOB/ReadAlt,
        /// SaveOB/SaveAlternative and DeleteOB/DeleteAlternative. Actions without a Route, such as
        /// GetOBRoute and Swap, fall back to the class-level {action} template.
        /// </summary>
        [HttpGet, Route("ReadOB"), AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(FENNOLIN.SL.Admin.GlobalSettings.OutboundRoutingGrid.Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> GetOBRoute(FENNOLIN.SL.Admin.GlobalSettings.OutboundRoutingDetail.Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpGet, Route("ReadAlt"), AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(FENNOLIN.SL.Admin.GlobalSettings.OutboundRouteAttemptGrid.Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// GetPort is exposed under the route GetPortNoOrPortGroup, so clients call that name
        /// rather than the method name.
        /// </summary>
        [HttpGet, Route("GetPortNoOrPortGroup"), AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> GetPort(FENNOLIN.SL.Admin.GlobalSettings.OutboundRoutingPort.Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost, Route("SaveOB"), CustomFluentValidation(Order = 1), AjaxValidation(Ignore = "Id", Order = 2)]
        public async Task Save(OBSaveModel model)
        {
            await _mediator.Send(model);
        }

        /// <summary>
        /// As with SaveOB, custom fluent validation runs first and AjaxValidation, ignoring Id,
        /// second.
        /// </summary>
        [HttpPost, Route("SaveAlternative"), CustomFluentValidation(Order = 1), AjaxValidation(Ignore = "Id", Order = 2)]
        public async Task Save(AltSaveModel model)
        {
            await _mediator.Send(model);
        }

        [HttpPost, Route("DeleteOB")]
        public async Task Delete(DeleteRecords model)
        {
            await _mediator.Send(model);
        }

        [HttpPost, Route("DeleteAlternative")]
        public async Task Delete(AlternativeDeleteRecords model)
        {
            await _mediator.Send(model);
        }

        [HttpPost]
        public async Task Swap(AlternativeSwapRecords model)
        {
            await _mediator.Send(model);
        }


        /// <summary>
        /// GetRouteByString is a POST that returns data. Its Route repeats the method name, so the
        /// URL matches what the {action} template would give.
        /// </summary>
        [HttpPost, Route("GetRouteByString")]
        public async Task<JsonResult> GetRouteByString(FENNOLIN.SL.Admin.GlobalSettings.OutboundRoutingCondition.Model querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }
    }
}
