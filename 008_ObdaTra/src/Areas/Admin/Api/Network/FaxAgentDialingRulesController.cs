/*
 * Administrator-only endpoints for fax agent dialing rules and the list of custom dial rules:
 * reading, saving, adding, toggling checkboxes, importing, exporting, deleting and moving rules.
 * Each action only binds its request object and sends it through MediatR, so the behavior of every
 * operation lives in the handler for that request type. The using static imports bring several
 * nested Query and Model types into scope, which is why the parameters spell out full type names.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentDialingRules;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialRule;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialSave;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialUpdateCheckbox;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialImport;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialExport;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialMove;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialDelete;
using MediatR;

namespace ObdaTra.Areas.Admin.Api.Network {

    /// <summary>
    /// Each action's own Route attribute overrides the class-level Route("{action}"), so URLs take
    /// the form Admin/FaxAgentDialingRules/ plus the route name, for example
    /// Admin/FaxAgentDialingRules/SaveNewRule.
    /// </summary>
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin")]
    [RoutePrefix("FaxAgentDialingRules")]
    [Route("{action}")]
    public class FaxAgentDialingRulesController : Controller {

        private readonly IMediator _mediator;

        public FaxAgentDialingRulesController(IMediator mediator) {
            _mediator = mediator;
        }

        [HttpGet]
        [Route("ReloadDial")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> ReloadDial(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentDialingRules.Query querymodel) {
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [Route("CustomDialRules")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> CustomDialRules(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialRule.Query querymodel) {
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("SaveDial")]
        public async Task SaveDial(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentDialingRules.Model model) {
            // POST actions return a bare Task, so the client gets an empty response on success.
            // Any exception thrown by the handler propagates out of the action.
            await _mediator.Send(model);
        }

        [HttpPost]
        [Route("SaveNewRule")]
        public async Task SaveNewRule(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialSave.Model model) {
            await _mediator.Send(model);
        }

        [HttpPost]
        [Route("UpdateCheckBox")]
        public async Task UpdateCheckBox(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialUpdateCheckbox.Model model) {
            await _mediator.Send(model);
        }

        [HttpPost]
        [Route("ImportCustomDial")]
        public async Task ImportCustomDial(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialImport.Model model) {
            await _mediator.Send(model);
        }

        [HttpGet]
        [Route("ExportCustomDial")]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Domains = "Did")]
        public async Task<FileResult> ExportCustomDial(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialExport.Query querymodel) {
            var result = await _mediator.Send(querymodel);
            // The handler's result supplies the bytes, MIME type and download name. File sends
            // them as an attachment under that name.
            return File(result.FileContents, result.ContentType, result.FileDownloadName);
        }

        [HttpPost]
        [Route("DeleteDial")]
        public async Task DeleteDial(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialDelete.Model model) {
            await _mediator.Send(model);
        }

        [HttpPost]
        [Route("MoveDial")]
        public async Task MoveDial(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialMove.Model model) {
            await _mediator.Send(model);
        }
    }
}
