/*
 * Exposes fax agent configuration to system admins as two JSON endpoints, and each hands its bound
 * model to the mediator. Read returns whatever the query handler produces. Save posts a model and
 * returns no body.
 */
using FENNOLIN.Entity.Api;
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentConfiguration;
using MediatR;
using System;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace ObdaTra.Areas.Admin.Api.Network
{
    [Authorize(Roles = "SYSTEM ADMIN"), RouteArea("Admin"), RoutePrefix("FaxAgentConfiguration")]
    [Route("{action}")]
    public class FaxAgentConfigurationController : Controller
    {
        private readonly IMediator _mediator;
        public FaxAgentConfigurationController(IMediator mediator)
        {
            _mediator = mediator;
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            // Read is a GET, so JsonRequestBehavior.AllowGet is required for MVC to serialize the
            // result instead of refusing it.
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task Save(Model model)
        {
            await _mediator.Send(model);
        }
    }
}
