/*
 * Serves the message viewer's HTTP endpoints under the Common area and the MessageViewer prefix.
 * Each action takes a request model built by MVC model binding, sends it through MediatR to its
 * handler, and wraps the handler's reply as JSON, a partial view or a JPEG file. The only state
 * the actions share is the injected mediator, so they can be called in any order. Only
 * SaveTracking and PerformMsgAction add an access attribute listing roles with CanWrite = true.
 */
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.User.Messages.MessageViewer;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.Routing;

namespace ObdaTra.Controllers
{
    [Authorize]
    [RouteArea("Common")]
    [RoutePrefix("MessageViewer")]
    [Route("{action}")]
    public class MessageViewerController : Controller
    {
        /// <summary>
        /// Set once by the constructor, so every action dispatches through the same mediator
        /// instance.
        /// </summary>
        private readonly IMediator _mediator;


        public MessageViewerController(IMediator mediator)
        {
            _mediator = mediator;
        }

        #region Common

        [HttpGet]
        [Route("GetPageTransRecords")]
        [RequestPropertyActionFilter(Messages = "MessageId")]
        public async Task<JsonResult> MessageTransactionPage(FENNOLIN.SL.User.Messages.MessageViewerTransactionPage.Query query)
        {
            // The handler is resolved from the query's type, so this action and any other using
            // the same query type reach the same handler.
            var response = await _mediator.Send(query);
            
            // MVC refuses to return JSON to a GET request unless AllowGet is passed, so removing
            // it breaks this endpoint.
            return Json(response, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("GetDetailView")]
        [RequestPropertyActionFilter(Messages = "MsgID")]
        public async Task<PartialViewResult> _MsgViewer_Details(QueryMessageInfo query)
        {
            var response = await _mediator.Send(query);
            // With no view name given, MVC looks up the partial view by the action name, here
            // _MsgViewer_Details, so renaming the method also changes which view is rendered.
            return PartialView(response);
        }
        [HttpGet]
        [Route("GetDelegateeHistory")]
        [RequestPropertyActionFilter(Messages = "MessageId")]
        public async Task<JsonResult> GetDelegateeHistory(FENNOLIN.SL.User.Messages.DelegateeHistory.Query query)
        {
            var response = await _mediator.Send(query);

            return Json(response, JsonRequestBehavior.AllowGet);
        }
        [HttpPost]
        [Route("GetAttemptView")]
        public async Task<PartialViewResult> _MsgViewer_Attempt(FENNOLIN.SL.User.Messages.Attempt.Query query)
        {
            var response = await _mediator.Send(query);
            // Renders the partial view named _MsgViewer_Attempt.
            return PartialView(response);
        }

        [HttpPost]
        [Route("GetNotificationView")]
        [RequestPropertyActionFilter(Messages = "MessageID")]
        public async Task<PartialViewResult> _MsgViewer_Notification(FENNOLIN.SL.User.Messages.Notification.Query query)
        {
            var response = await _mediator.Send(query);
            return PartialView(response);
        }
        [HttpGet]
        [Route("GetNotificationViewItems")]
        [RequestPropertyActionFilter(Messages = "MessageID")]
        public async Task<PartialViewResult> MsgViewer_Notification_Item(FENNOLIN.SL.User.Messages.MessageViewerNotificationPage.Query query)
        {
            var response = await _mediator.Send(query);
            // This GET action renders a partial view, not JSON, and the view is found through the
            // action name MsgViewer_Notification_Item.
            return PartialView(response);
        }
        [HttpPost]
        [Route("GetHistoryView")]
        [RequestPropertyActionFilter(Messages = "MsgID")]
        public async Task<PartialViewResult> _MsgViewer_History(FENNOLIN.SL.User.Messages.History.Query query)
        {
            var response = await _mediator.Send(query);
            return PartialView(response);
        }

        [HttpPost]
        [Route("GetTrackingView")]
        [RequestPropertyActionFilter(Messages = "ID")]
        public async Task<PartialViewResult> _MsgViewer_Tracking(FENNOLIN.SL.User.Messages.Tracking.Query query)
        {
            var response = await _mediator.Send(query);
            return PartialView(response);
        }

        [HttpPost]
        [Route("SaveTracking")]
        [RequestPropertyActionFilter(Messages = "ID")]
        [AccessMsgViewerAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN, SUPER USER, STANDARD USER", CanWrite = true, AccessId = "AUS19")]
        public async Task SaveTracking(FENNOLIN.SL.User.Messages.Tracking.SaveModel model)
        {
             // The action returns no value, so the client receives an empty response once the
             // handler finishes.
             await _mediator.Send(model);
        }

        [HttpPost]
        [Route("GetApprovalView")]
        [RequestPropertyActionFilter(Messages = "ID")]
        public async Task<PartialViewResult> _MsgViewer_Approval(FENNOLIN.SL.User.Messages.Approval.Query query)
        {
            var response = await _mediator.Send(query);

            // Renders the partial view named _MsgViewer_Approval.
            return PartialView(response);
        }
        [HttpPost]
        [Route("PerformMsgAction")]
        [RequestPropertyActionFilter(Messages = "ID")]
        [AccessMsgViewerAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN, SUPER USER, STANDARD USER", CanWrite = true, AccessId = "AUS19")]
        public async Task<JsonResult> PerformMsgAction(FENNOLIN.SL.User.Messages.MessageViewerPerformMsgAction.Model querymodel)
        {
            // The model is sent as a command, and the handler's reply is returned to the caller as
            // JSON.
            var response = await _mediator.Send(querymodel);

            return Json(response, JsonRequestBehavior.AllowGet);
        }
        #endregion Common

        #region Image
        [HttpGet]
        [Route("RetrieveImage")]
        [RequestPropertyActionFilter(Messages = "MessageId")]
        public async Task<FileResult> RetrieveImage(FENNOLIN.SL.User.Messages.RetrieveImage.Query query)
        {
            var response = await _mediator.Send(query);
            // The content type is always image/jpeg, whatever format the handler's stream actually
            // holds.
            return File(response.ImageStream, "image/jpeg");
        }
        [HttpGet]
        [Route("GetFrameCount")]
        [RequestPropertyActionFilter(Messages = "MessageId")]
        public async Task<JsonResult> GetFrameCount(FENNOLIN.SL.User.Messages.RetrieveImage.QueryFrameCount query)
        {
            var response = await _mediator.Send(query);
            // Returns the handler's frame-count reply as JSON.
            return Json(response, JsonRequestBehavior.AllowGet);
        }
        #endregion
    }
}
