/*
 * Exposes two POST endpoints in the PrinterApp area, each of which forwards its bound request
 * model to MediatR and returns the handler's result as JSON. Neither action changes the model, so
 * all behaviour lives in the handler registered for that model type.
 */
using static FENNOLIN.SL.PrinterApp.AddRecp;
using static FENNOLIN.SL.PrinterApp.AddRecpFromAddrBook;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace ObdaTra.Areas.PrinterApp.Api
{
    [Authorize]
    [RouteArea("PrinterApp")]
    [RoutePrefix("AddressBook")]
    [Route("{action}")]
    public class AddressBookController : Controller
    {
        private readonly IMediator _mediator;

        public AddressBookController(IMediator mediator)
        {
           _mediator = mediator;
        }

        [HttpPost]
        [Route("AddRecp")]
        public async Task<JsonResult> AddRecp(FENNOLIN.SL.PrinterApp.AddRecp.Model querymodel)
        {
            var result = await _mediator.Send(querymodel);
            // AllowGet changes nothing here, because both actions accept only POST.
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("AddRecpFromAddrBook")]
        public async Task<JsonResult> AddRecpFromAddrBook(FENNOLIN.SL.PrinterApp.AddRecpFromAddrBook.Model querymodel)
        {
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }
    }
}
