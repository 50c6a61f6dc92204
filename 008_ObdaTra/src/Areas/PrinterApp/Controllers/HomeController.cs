/*
 * Renders the PrinterApp index view for users holding the SEND.CTRL.USER.ON right. It builds a
 * query from the signed-in user's context values, a raw-fax flag and the server path of the area's
 * XML defaults, then uses the mediator's result as the view model.
 */
using Boilerplate.Web.Mvc.Filters;
using FENNOLIN.SL.Common;
using static FENNOLIN.SL.PrinterApp.PrinterApp;
using FENNOLIN.SL.Context;
using MediatR;
using System.Web.Mvc;

namespace ObdaTra.Areas.PrinterApp.Controllers
{
    [Authorize]
    [RouteArea("PrinterApp")]
    [NoLowercaseQueryString]
    public class HomeController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public HomeController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [Route(Name = "PrinterAppGetPrinterAppIndex")]
        [CustomAuthorize(new string[] { "SEND.CTRL.USER.ON" })]
        public ActionResult Index(bool isRawFax = true)
        {
            // isRawFax is true unless the request supplies it.
            var printerAppQuery = new FENNOLIN.SL.PrinterApp.PrinterApp.Query()
            {
                DomainId = _authUserContext["DomainConfigID"],
                UserId = _authUserContext["FxUserID"],
                DisplayName = _authUserContext["USER.DISPLAY.NAME"].ToString(),
                IsRawFax = isRawFax,
                XmlDefaultFilePath = Server.MapPath("~/Common/Xml/PrinterApp")
            };
            // Send returns a Task, and reading Result blocks the request thread until the handler
            // finishes rather than awaiting it.
            var result = _mediator.Send(printerAppQuery);
            return View("Index", result.Result);
        }
    }
}
