/*
 * Manages the global DIDPool list and its settings for SYSTEM ADMIN users, forwarding each bound
 * model to MediatR. Grid reads, imports and settings reads return the handler's reply as JSON.
 * Save, Delete and SaveSettings complete with an empty response.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using MediatR;
using FENNOLIN.SL.Admin.GlobalSettings.DIDPool;
using FENNOLIN.SL.Context;

namespace ObdaTra.Areas.Admin.Api.Global
{    
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin"), RoutePrefix("DIDPool")]
    [Route("{action}")]
    public class DIDPoolController : Controller
    {
        private readonly IMediator _mediator;
        readonly IAuthUserContext _authUserContext;

        public DIDPoolController(IMediator mediator, IAuthUserContext authUserContext)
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

        /// <summary>
        /// The validation filters run by Order, with custom fluent validation first and
        /// AjaxValidation second; Id is passed as the property AjaxValidation ignores.
        /// </summary>
        [HttpPost, CustomFluentValidation(Order = 1), AjaxValidation(Ignore = "Id", Order = 2)]
        public async Task Save(Detail model)
        {
            await _mediator.Send(model);
        }

        [HttpPost]
        public async Task Delete(DeleteRecords model)
        {
            await _mediator.Send(model);
        }

        /// <summary>
        /// ValidateInput(false) turns off MVC request validation for this action. Posted import
        /// content containing markup-like characters such as '&lt;' therefore reaches the model
        /// binder instead of being rejected.
        /// </summary>
        [HttpPost, ValidateInput(false)]
        public async Task<JsonResult> Import(Import model)
        {
            var result = await _mediator.Send(model);
            return Json(result, JsonRequestBehavior.AllowGet);                      
        }

        /// <summary>
        /// Although it only queries settings, this action is bound to POST, so clients must post
        /// the query model.
        /// </summary>
        [HttpPost, AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> ReadSettings(FENNOLIN.SL.Admin.GlobalSettings.DIDPoolSetting.Query model)
        {                    
            var result = await _mediator.Send(model);
            return Json(result, JsonRequestBehavior.AllowGet);                      
        }

        /// <summary>
        /// SaveSettings also disables request validation, letting markup-like characters in setting
        /// values through to the handler.
        /// </summary>
        [HttpPost, ValidateInput(false)]
        public async Task SaveSettings(FENNOLIN.SL.Admin.GlobalSettings.DIDPoolSetting.SaveQuery model)
        {            
            await _mediator.Send(model);                                                              
        }
    }
}
