/*
 * Lists, fetches, saves and deletes global DocStore entries for SYSTEM ADMIN users by forwarding
 * each bound model to MediatR. Read returns the grid and GetDoc a single detail, both as JSON.
 * Save and Delete return an empty result after the handler finishes. Unlike its sibling
 * controllers, it takes only the mediator and no user context.
 */
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.GlobalSettings.DocStore;

namespace ObdaTra.Areas.Admin.Api.Global
{    
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin"), RoutePrefix("DocStore")]
    [Route("{action}")]
    public class DocStoreController : Controller
    {
        private readonly IMediator _mediator;

        public DocStoreController(IMediator mediator)
        {
            _mediator = mediator;
        }

        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> GetDoc(DetailQuery querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task Save(Detail model)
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
