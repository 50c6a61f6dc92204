/*
 * Manages global printer settings for SYSTEM ADMIN users: grid reads, saves, deletes, a test print
 * and a settings lookup. Each action forwards its bound model to MediatR. Read and
 * GetPrinterSetting return the reply as JSON, while Save, Delete and TestPrint complete with an
 * empty response.
 */
using ObdaTra.Attributes;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using static FENNOLIN.SL.Admin.GlobalSettings.PrinterSetting;
using FENNOLIN.SL.Context;

namespace ObdaTra.Areas.Admin.Api.Global
{    
    [Authorize(Roles = "SYSTEM ADMIN")]
    [RouteArea("Admin"), RoutePrefix("PrinterSetting")]
    [Route("{action}")]
    public class PrinterSettingController : Controller
    {
        private readonly IMediator _mediator;
        readonly IAuthUserContext _authUserContext;

        public PrinterSettingController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }
        
        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Read(FENNOLIN.SL.Admin.GlobalSettings.PrinterSettingGrid.Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// CustomFluentValidation runs first by Order, then AjaxValidation ignoring Id, before the
        /// Record is sent to the handler.
        /// </summary>
        [HttpPost, CustomFluentValidation(Order = 1), AjaxValidation(Ignore = "Id", Order = 2)]
        public async Task Save(Record model)
        {
            await _mediator.Send(model);
        }

        [HttpPost]
        public async Task Delete(DeleteRecords model)
        {
            await _mediator.Send(model);
        }


        /// <summary>
        /// TestPrint returns nothing to the client, so its only outcome visible over HTTP is an
        /// empty success or a propagated handler exception.
        /// </summary>
        [HttpPost]
        public async Task TestPrint(FENNOLIN.SL.Admin.GlobalSettings.PrinterSettingTestPrint.Model model)
        {
            await _mediator.Send(model);
        }

        /// <summary>
        /// GetPrinterSetting sends a PrinterSettingPassword query yet is POST-only, so clients must
        /// post the query model.
        /// </summary>
        [HttpPost]
        public async Task<JsonResult> GetPrinterSetting(FENNOLIN.SL.Admin.GlobalSettings.PrinterSettingPassword.Query querymodel)
        {
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

    }
}
