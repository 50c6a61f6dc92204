/*
 * Serves the admin error log through three actions: a grid read, a delete and a details lookup.
 * Each forwards its bound model to the mediator. Every action is gated by PermissionAuthorize on
 * the same access id, with the reads requiring CanRead and the delete requiring CanWrite.
 */
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using FENNOLIN.SL.Context;
using MediatR;
using System;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

namespace ObdaTra.Areas.Admin.Api.Support
{
    [RouteArea("Admin"), RoutePrefix("ErrorLogging")]
    [Route("{action}")]
    public class ErrorLoggingController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public ErrorLoggingController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }


        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AHE26", CanRead = true)]
        public async Task<JsonResult> Read(FENNOLIN.SL.Admin.Support.ErrorLoggingGrid.Query errorQuery)
        {
            var model = await _mediator.Send(errorQuery);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Delete returns no body, so the caller learns of a handler failure only through the error
        /// status of the response.
        /// </summary>
        [HttpPost]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AHE26", CanWrite = true)]
        public async Task Delete(FENNOLIN.SL.Admin.Support.ErrorLoggingDelete.Model model)
        {
            await _mediator.Send(model);
        }


        /// <summary>
        /// Details are fetched by POST but are guarded with CanRead like the grid read, so an admin
        /// with read-only access can still open them.
        /// </summary>
        [HttpPost]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AHE26", CanRead = true)]
        public async Task<JsonResult> ShowDetails(FENNOLIN.SL.Admin.Support.ErrorLoggingDetails.Model model)
        {
            var result = await _mediator.Send(model);
            return Json(result, JsonRequestBehavior.AllowGet);
        }
    }
}
