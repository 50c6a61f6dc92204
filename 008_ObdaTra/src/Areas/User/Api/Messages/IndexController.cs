/*
 * Serves the message inbox as JSON endpoints under the User area and MsgIndex prefix for
 * authenticated users. Unlike the document controller, each action binds its own request type and
 * MediatR picks the handler from that type, so no command field is needed to route them. Several
 * actions enrich the bound request before sending it: the physical path of ~/Common/Xml, the user
 * id from the auth context, and, for two of them, an InitType that selects the operation within a
 * shared Messages model or query.
 */
using ObdaTra.Attributes;
using FENNOLIN.SL.Context;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace ObdaTra.Areas.User.Api.Messages
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("MsgIndex")]
    [Route("{action}")]
    public class IndexController : Controller
    {
        #region Private Variables
        private readonly IMediator _mediator;
        /// <summary>
        /// Read with the key FxUserID to stamp the user id onto the requests that need it.
        /// </summary>
        private readonly IAuthUserContext _authUserContext;
        #endregion Private Variables

        #region Constructors
        public IndexController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }
        #endregion Constructors

        #region Action Methods
        [HttpGet]
        [Route("GetGridMessages")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<ActionResult> GetGridMessages(FENNOLIN.SL.User.Messages.GetGridMessages.Query querymodel)
        {

            // The query is sent exactly as bound, with no server-side values added.
            var model =  await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [Route("GetColumnData")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> GetColumnData(FENNOLIN.SL.User.Messages.GetColumnData.Query querymodel)
        {
            // MapPath turns the app-relative ~/Common/Xml into a physical folder path on the
            // server, which the handler receives as XmlDefaultFilePath.
            querymodel.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [Route("GetTotalUnread")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> GetTotalUnread(FENNOLIN.SL.User.Messages.GetTotalUnread.Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("PerformMsgAction")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task<JsonResult> PerformMsgAction(FENNOLIN.SL.User.Messages.Messages.Model querymodel)
        {
            // Messages.Model is shared with PrintNetwork, so InitType is set here to mark this
            // call as PerformMsgAction.
            querymodel.InitType = FENNOLIN.SL.Common.MsgInitType.PerformMsgAction;
            // Assigned after binding, so a UserId posted by the client is replaced with the value
            // held under FxUserID.
            querymodel.UserId = _authUserContext["FxUserID"];
            querymodel.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [Route("GetNetworkPrinterDataSource")]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task<JsonResult> GetNetworkPrinterDataSource(FENNOLIN.SL.User.Messages.Messages.Query querymodel)
        {
            // InitType picks the network-printer data-source operation for the shared
            // Messages.Query type.
            querymodel.InitType = FENNOLIN.SL.Common.MsgInitType.GetNetworkPrinterDataSource;
            querymodel.UserId = _authUserContext["FxUserID"];
            querymodel.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("PrintNetwork")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task<JsonResult> PrintNetwork(FENNOLIN.SL.User.Messages.Messages.Model querymodel)
        {
            // InitType is not assigned here, so the handler sees whatever value model binding left
            // on it.
            querymodel.UserId = _authUserContext["FxUserID"];
            querymodel.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// The URL segment is Split while the method is SplitMessage. The explicit Route overrides
        /// the controller's {action} template.
        /// </summary>
        [HttpPost]
        [Route("Split")]
        public async Task<JsonResult> SplitMessage(FENNOLIN.SL.User.Messages.Split.SplitRequestModel request)
        {
            var model = await _mediator.Send(request);
            return Json(model, JsonRequestBehavior.AllowGet);
        }
        #endregion Action Methods
    }
}
