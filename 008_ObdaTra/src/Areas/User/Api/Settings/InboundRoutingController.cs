/*
 * Supplies the inbound-routing grid data as JSON to authenticated users at
 * User/InboundRouting/Populate. The path comes from the {action} template because the action has
 * no Route of its own.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.User.Settings.InboundRouting;
using MediatR;

namespace ObdaTra.Areas.User.Api.Settings
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("InboundRouting")]
    [Route("{action}")]
    public class InboundRoutingController : Controller
    {
        #region Private Variables
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;
        #endregion Private Variables

        #region Constructors
        public InboundRoutingController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }
        #endregion Constructors

        #region Action Methods
        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Populate(GridQuery gridQuery)
        {
            // The GridQuery is sent unchanged from binding, and AllowGet lets the JSON go back on
            // this GET request.
            var model = await _mediator.Send(gridQuery);
            return Json(model, JsonRequestBehavior.AllowGet);
        }
        #endregion Action Methods
    }
}
