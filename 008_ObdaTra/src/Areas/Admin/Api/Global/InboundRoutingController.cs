/*
 * Provides grid, detail, save and delete endpoints for global inbound routing, limited to SYSTEM
 * ADMIN. Each action sends its bound model through MediatR. Read and GetIBRoute return JSON, while
 * Save and Delete finish with an empty response.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using MediatR;
using static FENNOLIN.SL.Admin.GlobalSettings.InboundRouting;
using FENNOLIN.SL.Context;

namespace ObdaTra.Areas.Admin.Api.Global
{    
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin"), RoutePrefix("InboundRouting")]
    [Route("{action}")]
    public class InboundRoutingController : Controller
    {
        private readonly IMediator _mediator;       
        readonly IAuthUserContext _authUserContext;

        public InboundRoutingController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }
                
        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }


        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> GetIBRoute(DetailQuery querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// Filter Order makes CustomFluentValidation run before AjaxValidation, and AjaxValidation
        /// is told to ignore Id. Both filters run before the action body sends the Record to the
        /// handler.
        /// </summary>
        [HttpPost]
        [CustomFluentValidation(Order = 1), AjaxValidation(Ignore = "Id", Order = 2)]
        public async Task Save(Record model)
        {
            await _mediator.Send(model);
        }

        [HttpPost]
        public async Task Delete(DeleteRecords model)
        {
            await _mediator.Send(model);
        }
    }
}
