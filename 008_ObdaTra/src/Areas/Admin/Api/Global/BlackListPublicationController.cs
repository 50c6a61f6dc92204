/*
 * Serves the global blacklist publication grid and its entry grid, plus saves and deletes,
 * restricted to SYSTEM ADMIN by the class-level Authorize. Every action forwards its bound model
 * to MediatR. The reads and Save serialize the handler's reply as JSON, while Delete returns an
 * empty result.
 */
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.GlobalSettings.BlackListPublication;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using FENNOLIN.SL.Context;

namespace ObdaTra.Areas.Admin.Api.Global
{    
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin"), RoutePrefix("BlackListPublication")]
    [Route("{action}")]
    public class BlackListPublicationController : Controller
    {
        private readonly IMediator _mediator;
        readonly IAuthUserContext _authUserContext;
        public BlackListPublicationController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        /// <summary>
        /// Both Read overloads share an action name, so each carries its own Route template to get
        /// a distinct URL. The class-level {action} route applies only to actions without a Route
        /// of their own.
        /// </summary>
        [HttpGet, Route("ReadBlackListPubGrid"), AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(BLPQuery querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }
        [Route("ReadBlackListEntryGrid"), AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(BLEQuery querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task<JsonResult> Save(BLPubRecords model)
        {
            var response = await _mediator.Send(model);
            return Json(response, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task Delete(DeleteRecords model)
        {
            await _mediator.Send(model);
        }
    }
}
