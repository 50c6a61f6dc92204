/*
 * Routes PrinterApp message requests to MediatR handlers and shapes the replies as JSON, a JPEG
 * file stream, or a redirect to a success view. Most actions overwrite the bound UserId with the
 * FxUserID value from the authenticated user context before sending, replacing any value the
 * request carried. A second controller in the same namespace handles file upload and delete
 * through a static helper. It has no Authorize attribute, and both of its actions opt out of the
 * antiforgery check.
 */
using Boilerplate.Web.Mvc.Filters;
using System.Web;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using static FENNOLIN.SL.PrinterApp.RetrieveImage;
using static FENNOLIN.SL.PrinterApp.SendMessage;
using static FENNOLIN.SL.PrinterApp.RetrieveImageFameCount;
using static FENNOLIN.SL.PrinterApp.Tracking;
using MediatR;
using System;
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;

namespace ObdaTra.Areas.PrinterApp.Api
{

    [Authorize]
    [RouteArea("PrinterApp")]
    [RoutePrefix("Message")]
    [Route("{action}")]
    [NoLowercaseQueryString]
    public class MessageController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public MessageController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [Route("GetTrackingInfo")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> GetTrackingInfo(FENNOLIN.SL.PrinterApp.Tracking.Query querymodel)
        {
            // The id is set after model binding, so the handler sees the signed-in user's id
            // whatever the query string held.
            querymodel.UserId = _authUserContext["FxUserID"];
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [Route("RetrieveImage")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> RetrieveImage(FENNOLIN.SL.PrinterApp.RetrieveImage.Query query)
        {
            query.UserId = _authUserContext["FxUserID"];
            var result = await _mediator.Send(query);
            var returnResult = Json(result, JsonRequestBehavior.AllowGet);
            // Image payloads can pass the default JSON length limit, which would make
            // serialization throw. Raising MaxJsonLength to Int32.MaxValue lets large results
            // through.
            returnResult.MaxJsonLength = Int32.MaxValue;
            return returnResult;
        }

        [HttpGet]
        [Route("RetrieveImageSrc")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<FileResult> RetrieveImageSrc(FENNOLIN.SL.PrinterApp.RetrieveImage.Query query)
        {
            query.UserId = _authUserContext["FxUserID"];
            var result = await _mediator.Send(query);
            // Returns the handler's ImageStream directly with a fixed image/jpeg content type, so
            // the same query can back an img src instead of JSON.
            return File(result.ImageStream, "image/jpeg");
        }

        [HttpPost]
        [Route("RetrieveImageFrameCount")]
        public async Task<JsonResult> RetrieveImageFrameCount(FENNOLIN.SL.PrinterApp.RetrieveImageFameCount.Query query)
        {
            // Unlike the other actions here, UserId is not overwritten, so the query reaches the
            // handler exactly as bound.
            var result = await _mediator.Send(query);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("SendMessage")]
        public async Task<JsonResult> SendMessage(FENNOLIN.SL.PrinterApp.SendMessage.Model querymodel)
        {
            querymodel.UserId = _authUserContext["FxUserID"];
            var result = await _mediator.Send(querymodel);
            // When the handler returns a non-empty MsgNo, the client gets only a JSON redirect URL
            // to Success with MsgNo as the message parameter. For example, MsgNo "abc" yields a
            // URL ending Success?message=abc. Otherwise the whole result object is returned.
            if (!string.IsNullOrEmpty(result.MsgNo))
            {
                return Json(new
                {
                    redirect = Url.Action("Success", new { message = result.MsgNo })
                });
            }
            else
            {
                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        [Route("Success")]
        [AllowGetValidateAntiforgeryToken]
        public ActionResult Success(string message)
        {
            // The cast to object selects View(string, object); a bare string would bind to
            // View(viewName, masterName) and be taken as a master page name.
            string result = ConversionUtils.UppercaseFirst(message);
            return View("Success", (System.Object)result);
        }
    }

}

namespace ObdaTra.Areas.PrinterApp.Api
{

    [RouteArea("PrinterApp")]
    [RoutePrefix("Public")]
    [Route("{action}")]
    public class PublicController : Controller
    {
        public PublicController()
        {
        }

        [HttpPost]
        [Route("UploadFile")]
        [ExcludeAntiForgeryToken]
        public async Task<string> UploadFile()
        {
            var returnResult = string.Empty;
            var httpRequest = System.Web.HttpContext.Current.Request;
            // With no posted files, the action skips the helper and returns an empty string.
            if (httpRequest.Files.Count > 0)
            {
                returnResult = FENNOLIN.SL.API.Public.PubAPIHelper.FileUpload(httpRequest.Files, "");
            }
            return returnResult;
        }

        [HttpPost]
        [Route("DeleteFile")]
        [ExcludeAntiForgeryToken]
        public async Task<bool> DeleteFile()
        {
            // Request.Params merges the query string, form, cookies and server variables, so
            // encryptedFile may come from any of them. The helper's bool is returned as is.
            return FENNOLIN.SL.API.Public.PubAPIHelper.FileDelete(System.Web.HttpContext.Current.Request.Params["encryptedFile"]);
        }
    }

}
