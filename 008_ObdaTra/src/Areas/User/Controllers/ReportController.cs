/*
 * Renders the User area report page. Index stores its route name in the session and builds a
 * DefaultQuery for the RENDER.PAGE.TYPE setting in the signed-in user's domain. It sends that
 * query through MediatR and shows the returned model.
 */
using MediatR;
using System.Web.Mvc;
using System.Threading.Tasks;
using FENNOLIN.SL;
using static FENNOLIN.SL.Common.TransactionReport;
using FENNOLIN.SL.Extension;
using System;

namespace ObdaTra.Areas.User.Controllers
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("Report")]
    [Route("{action}")]
    public class ReportController: Controller
    {
        private readonly IMediator _mediator;

        public ReportController(IMediator mediator)
        {
            _mediator = mediator;
        }

        [Route(Name = "ReportGetReport")]
        public async Task<ActionResult> Index()
        {
            Session["LinkID"] = "ReportGetReport";

            var configId = "RENDER.PAGE.TYPE";
            // Reads the DomainID value from the current user through the Get extension, so the
            // setting is looked up for that user's domain.
            var domainId = User.Get("DomainID");

            var queryModel = new DefaultQuery { DomainId = domainId, ConfigId = configId };
            var viewModel = await _mediator.Send(queryModel);
            return View(viewModel);
        }
    }
}
