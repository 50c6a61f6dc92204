/*
 * Serves the message folder pages of the user area. Index copies folder and delegation details
 * from the request into the view model and stores a navigation key in session. Viewer only sets a
 * title, while Search and SendFax store their own route names as that key.
 */
using ObdaTra.Attributes;
using MediatR;
using System.Web.Mvc;
using FENNOLIN.SL.Extension;
using static FENNOLIN.SL.User.Messages.Messages;
using FENNOLIN.SL.Context;
using SL = FENNOLIN.SL;
using FENNOLIN.SL.Common;

namespace ObdaTra.Areas.User.Controllers
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("Msg")]
    [Route("{action}")]
    public class MsgController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;
        public MsgController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;

        }


        [HttpGet]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [Route("", Name = "MsgGetMsgFolder")]
        public async System.Threading.Tasks.Task<ActionResult> Index(SL.User.Messages.Messages.Query querymodel, string id, string name, string delegatorID, string delgProID, string delegatorName, string linkID)
        {

            // An empty linkID falls back to the folder name, so linkID "" with name "Inbox" stores
            // "Inbox" as the session link.
            Session["LinkID"] = ConversionUtils.ConvertToString(linkID).Length > 0 ? linkID : name;
            var viewName = "Index";

            var responseModel = new Model();
            responseModel.FolderId = ConversionUtils.ConvertToInt(id);
            responseModel.FolderName = name;
            responseModel.DelegatorID = delegatorID;
            responseModel.DelgProID = delgProID;
            responseModel.DelegatorName = delegatorName;
            // The view receives an empty NewMessageModel alongside the folder and delegator
            // details.
            responseModel.NewMessageModel = new NewMessageModel();

            return View(viewName, responseModel);
        }

        [HttpGet]
        [Route("Viewer", Name = "MsgGetMsgViewer")]
        public ActionResult Viewer(string id)
        {
            // For id "42" the title becomes "Message : 42"; the id is used only for this title.
            ViewBag.Title = string.Format("Message : {0}", id);

            return View();
        }

        [Route("Search", Name = "MsgGetSearch")]
        public ActionResult Search()
        {
            // The stored key is this page's own route name, as SendFax does below.
            Session["LinkID"] = "MsgGetSearch";
            return View();
        }

        [Route("SendFax", Name = "MsgGetSendFax")]
        public ActionResult SendFax()
        {
            Session["LinkID"] = "MsgGetSendFax";
            return View();
        }
    }
}
