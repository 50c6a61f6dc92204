/*
 * Exposes the user-area document operations as JSON endpoints under the User area and DocIndex
 * prefix, all behind authentication. Every action hands the same Query type to MediatR, which
 * dispatches it to its single registered handler. Because the type never changes, the UDocCommand
 * value stamped on the query just before sending (init, Grid, Edit, Move, Delete, Create, Sort or
 * GetTokenByTokenGroup) is what selects the operation. Most actions take the query straight from
 * model binding, while GetDocGrid assembles one from loose parameters and SaveDoc attaches the
 * uploaded files.
 */
using ObdaTra.Attributes;
using static ObdaTra.Areas.User.Models.PaginationModel;
using FENNOLIN.SL.Context;
using static FENNOLIN.SL.User.Documents.UDoc;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace ObdaTra.Areas.User.Api.Document
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("DocIndex")]
    [Route("{action}")]
    public class DocIndexController : Controller
    {
        #region Private Readonly Variables
        /// <summary>
        /// Every action's result comes from a single Send call through this mediator.
        /// </summary>
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        #endregion Private Readonly Variables

        #region Public Constructors
        public DocIndexController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }
        #endregion Public Constructors

        #region Action Methods
        [HttpGet]
        [Route("GetDocList")]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Documents = "SelectedDocId,SelectedDocIds")]
        public async Task<JsonResult> GetDocList(Query querymodel)
        {
            // Assigned after binding, so any UDocCommand the client sent is overwritten. The same
            // step in each action keeps the operation fixed by the route rather than by request
            // data.
            querymodel.UDocCommand = UDocCommand.init;
            var model = await _mediator.Send(querymodel);
            // AllowGet is needed because MVC refuses to return JSON to a GET request without it.
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// pageSize is a non-nullable int, so a request that omits it fails parameter binding with
        /// an ArgumentException before this body runs.
        /// </summary>
        [HttpGet]
        [Route("GetDocGrid")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<ActionResult> GetDocGrid(Request request, string folderId, string folderName, int pageSize)
        {
            // The query is built here from the pager's fields instead of being bound. For example,
            // page 3 with filter "inv" and pageSize 25 becomes PageNum 3, SearchText "inv" and
            // PageSize 25, alongside the folder id and name.
            var querymodel = new Query();
            querymodel.FolderId = folderId;
            querymodel.FolderName = folderName;
            querymodel.PageSize = pageSize;
            querymodel.PageNum = request.page;
            querymodel.SearchText = request.filter;
            querymodel.UDocCommand = UDocCommand.Grid;
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [Route("ReadDocument")]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Documents = "SelectedDocId,SelectedDocIds")]
        public async Task<JsonResult> ReadDocument(Query querymodel)
        {
            // The route reads a document, but the command sent is Edit.
            querymodel.UDocCommand = UDocCommand.Edit;
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("MoveDoc")]
        [RequestPropertyActionFilter(Documents = "SelectedDocId,SelectedDocIds")]
        public async Task<JsonResult> MoveDoc(Query querymodel)
        {
            querymodel.UDocCommand = UDocCommand.Move;
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("DeleteDoc")]
        [RequestPropertyActionFilter(Documents = "SelectedDocId,SelectedDocIds")]
        public async Task<JsonResult> DeleteDoc(Query querymodel)
        {
            querymodel.UDocCommand = UDocCommand.Delete;
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// ValidateInput(false) switches off ASP.NET request validation for this action, so posted
        /// fields may carry markup-like text without the request being rejected.
        /// </summary>
        [HttpPost]
        [Route("SaveDoc")]
        [ValidateInput(false)]
        [RequestPropertyActionFilter(Documents = "SelectedDocId,SelectedDocIds")]
        public async Task<JsonResult> SaveDoc(Query querymodel)
        {
            // Uploaded multipart files are not part of the bound model, so they are copied from
            // Request.Files onto the query for the handler. With no uploads the collection is
            // simply empty.
            querymodel.Files = Request.Files;
            querymodel.UDocCommand = UDocCommand.Create;
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("SortDoc")]
        [RequestPropertyActionFilter(Documents = "SelectedDocId,SelectedDocIds")]
        public async Task<JsonResult> SortDoc(Query querymodel)
        {
            querymodel.UDocCommand = UDocCommand.Sort;
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("GetTokenByTokenGroup")]
        [RequestPropertyActionFilter(Documents = "SelectedDocId,SelectedDocIds")]
        public async Task<JsonResult> GetTokenByTokenGroup(Query querymodel)
        {
            // Although it is a lookup, this action is a POST. It sends the GetTokenByTokenGroup
            // command.
            querymodel.UDocCommand = UDocCommand.GetTokenByTokenGroup;
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        #endregion Action Methods
    }
}
