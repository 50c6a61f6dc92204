/*
 * Reads email integration records and their mapping settings, and saves or deletes them, for
 * SYSTEM ADMIN users by passing each bound model to MediatR. The two GET actions return the
 * handler's reply as JSON. Save and Delete return an empty result.
 */
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.GlobalSettings.EmailIntegration;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using FENNOLIN.SL.Context;

namespace ObdaTra.Areas.Admin.Api.Global
{    
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin"), RoutePrefix("EmailIntegration")]
    [Route("{action}")]
    public class EmailIntegrationController : Controller
    {
        private readonly IMediator _mediator;
        readonly IAuthUserContext _authUserContext;
        
        public EmailIntegrationController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> GetEmailMapSetting(FENNOLIN.SL.Admin.GlobalSettings.EmailMappingSetting.Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Save runs custom fluent validation before AjaxValidation, which ignores Id, and also
        /// applies RequestPropertyActionFilter on DomainIDX. It binds an EmailMappingSetting model
        /// rather than a type from the EmailIntegration import.
        /// </summary>
        [HttpPost, CustomFluentValidation(Order = 1), AjaxValidation(Ignore = "Id", Order = 2)
         ,RequestPropertyActionFilter(Domains= "DomainIDX") ]
        public async Task Save(FENNOLIN.SL.Admin.GlobalSettings.EmailMappingSetting.Model model)
        {
            await _mediator.Send(model);
        }


        [HttpPost]
        public async Task Delete(DeleteRecords model)
        {
            await _mediator.Send(model);
        }
    }
}
