/*
 * Supplies the partial views and JSON endpoints that fill shared parts of user pages: address
 * books, folder panels, action buttons, folder trees, context menu actions, barcodes and network
 * printing. Each action builds a request, most of them stamped with the current user's FxUserID,
 * sends it through MediatR, and passes the response to a partial view or returns it as JSON. The
 * address book child actions flatten their results into Id and Name pairs in ViewBag. The folder
 * panels differ only in the InitType they set on the same messages query.
 */
using FENNOLIN.SL.Context;
using static FENNOLIN.SL.User.AddressBook.DomainAddressBook;
using static FENNOLIN.SL.User.AddressBook.PersonalAddressBook;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.User.Messages.MessageApproval;
using static FENNOLIN.SL.User.Messages.Messages;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Mvc;
using SL = FENNOLIN.SL;

namespace ObdaTra.Areas.User.Controllers
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("UserCommon")]
    [Route("{action}")]
    public class UserCommonController : Controller
    {
        private readonly IAuthUserContext _authUserContext;
        private IMediator _mediator;

        public UserCommonController(IAuthUserContext authUserContext, IMediator mediator)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        /// <summary>
        /// This is a child action, so it can be rendered from inside another view but not requested
        /// by URL. It leaves the personal folders in ViewBag.AddressBook and an empty list in
        /// ViewBag.PersonalFolder.
        /// </summary>
        [HttpGet]
        [ChildActionOnly]
        public async Task<ActionResult> PersonalAddressBook()
        {
            ViewBag.PersonalFolder = new List<object>();

            var addressBookResponse = await _mediator.Send(new SL.User.AddressBook.PersonalAddressBook.Query { });

            List<object> PersonalFolder = new List<object>();

            foreach (SL.User.AddressBook.PersonalAddressBook.Model row in addressBookResponse)
            {
                // Each row becomes an anonymous object that holds only Id and Name, so a response
                // of three entries gives three such pairs.
                var listItem = new { Id = row.Id, Name = row.Name };
                PersonalFolder.Add(listItem);

            }

            ViewBag.AddressBook = PersonalFolder;

            return PartialView();
        }
        /// <summary>
        /// Uses the same flattening as the personal address book, but with the domain address book
        /// query, and stores the pairs in ViewBag.DomainAddressBook.
        /// </summary>
        [HttpGet]
        [ChildActionOnly]
        public async Task<ActionResult> DomainAddressBook()
        {

            var addressBookResponse = await _mediator.Send(new SL.User.AddressBook.DomainAddressBook.Query { });

            List<object> PersonalFolder = new List<object>();

            foreach (SL.User.AddressBook.DomainAddressBook.Model row in addressBookResponse)
            {
                var listItem = new { Id = row.Id, Name = row.Name };
                PersonalFolder.Add(listItem);

            }

            ViewBag.DomainAddressBook = PersonalFolder;

            return PartialView();
        }

        /// <summary>
        /// Renders its partial view with no model and no ViewBag data.
        /// </summary>
        [HttpGet]
        [ChildActionOnly]
        public async Task<ActionResult> ExchangeAddressBook()
        {
            return PartialView();
        }

        [HttpGet]
        [Route("ActionButton")]
        public async Task<ActionResult> ActionButton(string folderId, string delegatorID, string delgProID, string folderName)
        {
    
            // The ActionAccess query carries the folder and delegation context and the server's
            // physical path for ~/Common/Xml. The returned model drives the ActionButton partial.
            var query = new SL.User.Messages.Messages.Query
            {
                InitType = MsgInitType.ActionAccess,
                XmlDefaultFilePath = Server.MapPath("~/Common/Xml"),
                UserId = _authUserContext["FxUserID"],
                FolderId = ConversionUtils.ConvertToInt(folderId),
                DelegatorID = delegatorID,
                DelgProID = delgProID,
                FolderName = folderName
            };
            var ResModel = await _mediator.Send(query);

            return PartialView("ActionButton", ResModel);
        }

        [HttpGet]
        [Route("ApprovalFolder")]
        public async Task<ActionResult> ApprovalFolder()
        {
            // The approval query needs only the user id, and the response goes unchanged to the
            // ApprovalFolder partial.
            var query = new SL.User.Messages.MessageApproval.Query
            {
                UserId = _authUserContext["FxUserID"],
            };
            var ResModel = await _mediator.Send(query);

            return PartialView("ApprovalFolder", ResModel);
        }

        [HttpGet]
        [Route("PersonalFolder")]
        public async Task<ActionResult> PersonalFolder()
        {
            // PersonalFolder, DelgFolder and DocFolder send the same query type and differ only in
            // InitType and in the partial they render.
            var query = new SL.User.Messages.Messages.Query
            {
                InitType = MsgInitType.PersonalFolder,
                UserId = _authUserContext["FxUserID"],
            };
            var ResModel = await _mediator.Send(query);

            return PartialView("PersonalFolder", ResModel);
        }

        [HttpGet]
        [Route("DelgFolder")]
        public async Task<ActionResult> DelgFolder()
        {
            var query = new SL.User.Messages.Messages.Query
            {
                InitType = MsgInitType.DelgFolder,
                UserId = _authUserContext["FxUserID"],
            };
            var ResModel = await _mediator.Send(query);

            return PartialView("DelgFolder", ResModel);
        }

        [HttpGet]
        [Route("DocFolder")]
        public async Task<ActionResult> DocFolder()
        {
            var query = new SL.User.Messages.Messages.Query
            {
                InitType = MsgInitType.DocFolder,
                UserId = _authUserContext["FxUserID"],
            };
            var ResModel = await _mediator.Send(query);

            return PartialView("DocFolder", ResModel);
        }

        [HttpGet]
        [Route("DocFolderTree")]
        public async Task<JsonResult> DocFolderTree(string delegatorID)
        {
            var query = new SL.User.Messages.Messages.Query
            {
                InitType = MsgInitType.DocFolderTree,
                UserId = _authUserContext["FxUserID"],
                DelegatorID = delegatorID
            };
            // Only the DocTree part of the response is serialized. AllowGet is needed because MVC
            // refuses to return JSON to a GET request without it.
            var ResModel = await _mediator.Send(query);

            return Json(ResModel.DocTree, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("ContextMenuAction")]
        public async Task<JsonResult> ContextMenuAction(SL.Common.ContextMenuAction.Query querymodel)
        {
            // The parent route is set on the server after model binding, so any value posted for
            // it is replaced with the user home index route.
            querymodel.ParentRouteName = "UserHomeGetUserIndex";
            var result = await _mediator.Send(querymodel);

            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [Route("GenerateBarcode")]
        public async Task<ActionResult> GenerateBarcode(string bd, string bs)
        {
            var query = new SL.Common.Barcode.Query
            {
                Bd = bd,
                Bs = bs
            };
            var result = await _mediator.Send(query);

            // The handler's ImageByte is returned as a PNG file response.
            return File(result.ImageByte, "image/png");
        }

        [HttpGet]
        [Route("GenerateBarcodeBase64")]
        public async Task<JsonResult> GenerateBarcodeBase64(string bd, string bs)
        {
            var query = new SL.Common.Barcode.Query
            {
                Bd = bd,
                Bs = bs
            };
            var result = await _mediator.Send(query);

            // Sends the same query as GenerateBarcode but returns the whole result object as JSON
            // instead of a file.
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("PrintNetwork")]
        public async Task<JsonResult> PrintNetwork(SL.Common.PrintNetworkAction.Model querymodel)
        {
            // The posted model is itself the request sent to MediatR, and the handler's result is
            // returned as JSON.
            var result = await _mediator.Send(querymodel);

            return Json(result, JsonRequestBehavior.AllowGet);
        }
    }
}
