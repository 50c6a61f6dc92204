/*
 * Handles a domain's fax settings and its custom dial rules under Admin/FaxSetting, each action
 * forwarding its bound model to MediatR. Most actions carry an explicit Route equal to the method
 * name, so their URLs match what the class's {action} template would give. Reads are GETs with
 * read access and return JSON or a file; changes are POSTs with write access and return an empty
 * response. Every action shares access id ADF04. The DomainId request-property filter sits on
 * Save, CustomDialRulesSave, SaveNewRule and ImportCustomDial, but not on UpdateCheckBox,
 * DeleteDial or MoveDial.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.DomainSettings.CustomDialRules;
using static FENNOLIN.SL.Admin.DomainSettings.CustomDialRules_Delete;
using static FENNOLIN.SL.Admin.DomainSettings.CustomDialRules_Import;
using static FENNOLIN.SL.Admin.DomainSettings.CustomDialRules_Move;
using static FENNOLIN.SL.Admin.DomainSettings.CustomDialRules_New;
using static FENNOLIN.SL.Admin.DomainSettings.CustomDialRules_UpdateCheckBox;
using MediatR;
using static FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialExport;


namespace ObdaTra.Areas.Admin.Api.Domain
{
    [RouteArea("Admin")]
    [RoutePrefix("FaxSetting")]
    [Route("{action}")]
    public class FaxSettingController : Controller
    {
        private readonly IMediator _mediator;


        public FaxSettingController(IMediator mediator)
        {
            _mediator = mediator;
        }

        [HttpPost]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADF04",CanWrite = true)]
        public async Task Save(FENNOLIN.SL.Admin.DomainSettings.FaxSetting.Model viewmodel)
        {
            // Sends the fax settings model as posted; the handler's outcome is not returned to the
            // client, only success or failure of the request.
            await _mediator.Send(viewmodel);
        }




        [HttpGet]
        [Route("CustomDialRules")]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADF04",CanRead = true)]
        public async Task<JsonResult> CustomDialRules(FENNOLIN.SL.Admin.DomainSettings.CustomDialRules.Query querymodel)
        {
            var result = await _mediator.Send(querymodel);
            // Json with AllowGet is required because this is a GET action; without it MVC refuses
            // to serialize the result.
            return Json(result, JsonRequestBehavior.AllowGet);
        }





        [HttpPost]
        [Route("CustomDialRulesSave")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADF04",CanWrite = true)]
        public async Task CustomDialRulesSave(SaveModel model )
        {
                // Saves the edited rule set as posted, while creating a single rule goes through
                // SaveNewRule with its own model.
                await _mediator.Send(model);
        }

        [HttpPost]
        [Route("UpdateCheckBox")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADF04",CanWrite = true)]
        public async Task UpdateCheckBox(FENNOLIN.SL.Admin.DomainSettings.CustomDialRules_UpdateCheckBox.Model model)
        {
            await _mediator.Send(model);
        }


        [HttpPost]
        [Route("SaveNewRule")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADF04",CanWrite = true)]
        public async Task SaveNewRule(FENNOLIN.SL.Admin.DomainSettings.CustomDialRules_New.Model model)
        {
            await _mediator.Send(model);
        }

        [HttpPost]
        [Route("ImportCustomDial")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADF04",CanWrite = true)]
        public async Task ImportCustomDial(FENNOLIN.SL.Admin.DomainSettings.CustomDialRules_Import.Model model)
        {
            await _mediator.Send(model);
        }

        /// <summary>
        /// Export is a GET that returns a file rather than JSON, and its request-property filter
        /// names the Did property instead of DomainId.
        /// </summary>
        [HttpGet]
        [Route("ExportCustomDial")]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Domains = "Did")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADF04",CanRead = true)]
        public async Task<FileResult> ExportCustomDial(FENNOLIN.SL.Admin.NetworkSettings.Fax.FaxAgentCustomDialExport.Query querymodel)
        {
            var result = await _mediator.Send(querymodel);
            // The handler's result supplies the bytes, MIME type and download name; passing a file
            // name makes MVC send it as an attachment download rather than inline.
            return File(result.FileContents, result.ContentType, result.FileDownloadName);
        }
               

        [HttpPost]
        [Route("DeleteDial")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADF04",CanWrite = true)]
        public async Task DeleteDial(FENNOLIN.SL.Admin.DomainSettings.CustomDialRules_Delete.Model model)
        {
            await _mediator.Send(model);
        }

        [HttpPost]
        [Route("MoveDial")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADF04",CanWrite = true)]
        public async Task MoveDial(FENNOLIN.SL.Admin.DomainSettings.CustomDialRules_Move.Model model)
        {
            // Sends the move model unchanged, as DeleteDial and UpdateCheckBox do; whatever
            // reordering it describes is carried out by its handler.
            await _mediator.Send(model);
        }

    }
}
