/*
 * Exposes delegation settings as endpoints under the User area and DelegationSetting prefix for
 * authenticated users. Each action is a thin pass-through that sends the bound request to MediatR.
 * Reads return the handler's result as JSON, while Delete, GetDelegationDelegateeDelete and
 * AssignDelegatee await the handler and return no body, so callers learn only whether the request
 * succeeded. No user id or path is added here, so each request carries only what model binding
 * produced.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using MediatR;
using System;

namespace ObdaTra.Areas.User.Api.Settings
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("DelegationSetting")]
    [Route("{action}")]
    public class DelegationSettingController : Controller
    {
        private readonly IMediator _mediator;

        public DelegationSettingController(IMediator mediator)
        {
            _mediator = mediator;
        }

        [HttpGet]
        [Route("Read")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(FENNOLIN.SL.User.Settings.DelegationSetting.Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Returning a bare Task makes MVC send an empty response once the handler finishes. An
        /// exception from the handler propagates out of the action.
        /// </summary>
        [HttpPost]
        [Route("Delete")]
        public async Task Delete(FENNOLIN.SL.User.Settings.DelegationSetting.DeleteRecords model)
        {
            await _mediator.Send(model);
        }

        /// <summary>
        /// The profile lookup binds a query type from the admin domain-management namespace, so it
        /// reaches that handler even though the route sits under the User area.
        /// </summary>
        [HttpGet]
        [Route("GetDelegationProfile")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> GetDelegationProfile(FENNOLIN.SL.Admin.DomainManagement.Manage.ManageUserDelegationProfile.Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [Route("GetDelegationDelegatee")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> GetDelegationDelegatee(FENNOLIN.SL.User.Settings.DelegationSettingDelegatee.Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Despite the Get prefix, this is a POST that deletes delegatee records and returns no
        /// body.
        /// </summary>
        [HttpPost]
        [Route("GetDelegationDelegateeDelete")]
        public async Task GetDelegationDelegateeDelete(FENNOLIN.SL.User.Settings.DelegationSettingDelegatee.DeleteRecords model)
        {
            await _mediator.Send(model);
        }

        [HttpPost]
        [Route("SaveDelegationProfile")]
        public async Task<JsonResult> SaveDelegationProfile(FENNOLIN.SL.User.Settings.DelegationProfile.Model model)
        {
            // Unlike the other write actions here, the handler's result is sent back as JSON.
            var data = await _mediator.Send(model);
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("AssignDelegatee")]
        public async Task AssignDelegatee(FENNOLIN.SL.User.Settings.DelegationAssignDelegatee.Model model)
        {
            await _mediator.Send(model);
        }

    }
}
