/*
 * Renders the User area message search page. Index receives the bound FormQuery and sets the
 * physical paths of four XML files: message types, message states, action buttons and refresh
 * intervals. It then sends the query through MediatR and renders the returned view model.
 */
using MediatR;
using System.Web.Mvc;
using System.Threading.Tasks;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using static FENNOLIN.SL.User.Search.Search;

namespace ObdaTra.Areas.User.Controllers
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("Search")]
    [Route("{action}")]
    public class SearchController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public SearchController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [Route(Name = "UtilitiesGetSearch")]
        public async Task<ActionResult> Index(FormQuery querymodel)
        {
            Session["LinkID"] = "UtilitiesGetSearch";

            // Each app-relative path is resolved to a physical file path. All four are set before
            // Send, so the request reaches its handler with every file location filled in.
            querymodel.MsgTypeXMLPath = Server.MapPath("~/Common/Xml/MsgType.xml");
            querymodel.MsgStateXMLPath = Server.MapPath("~/Common/Xml/MsgState.xml");
            querymodel.ActionMsgXMLPath = Server.MapPath("~/Common/Xml/UserSearchActionButtonModel.xml");
            querymodel.IntervalActionMsgXMLPath = Server.MapPath("~/Common/Xml/RefreshInterval.xml");

            var viewModel = await _mediator.Send(querymodel);
            return View(viewModel);
        }
    }
}
