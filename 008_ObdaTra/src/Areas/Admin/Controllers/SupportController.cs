/*
 * Admin-area MVC controller for the support pages: product info, license, error log, error details
 * and help. Every action first stores its own route name in Session["LinkID"]. The two async
 * actions fill their query objects with values from the current user context and the server, send
 * them through MediatR and render the returned view model. The other three only set ViewBag flags
 * and render a view with no model.
 */
using FENNOLIN.Permissions.Filters;
using FENNOLIN.SL.Admin.Support;
using FENNOLIN.SL.Context;
using MediatR;
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Mvc;


namespace ObdaTra.Areas.Admin.Controllers
{
    [RouteArea("Admin")]
    [RoutePrefix("Support"), Route("{action}")]
    public class SupportController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public SupportController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AHP24", CanRead = true)]
        [Route("ProductInfo", Name = "SupportGetProductInfo")]
        public async Task<ActionResult> ProductInfo(ProductInfo.Query querymodel)
        {
            Session["LinkID"] = "SupportGetProductInfo";

            var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Values set on the query here replace anything bound from the request, so a caller
            // cannot choose the user id or version.
            querymodel.UserId = _authUserContext["FxUserID"];
            querymodel.WebVersion = version;
            var viewmodel = await _mediator.Send(querymodel);
            return View(viewmodel);
        }

        [Authorize(Roles = "SYSTEM ADMIN")]
        [HttpGet]
        [Route("License", Name = "SupportGetLicense")]
        public async Task<ActionResult> License(InitLicense.Query querymodel)
        {
            Session["LinkID"] = "SupportGetLicense";

            querymodel.Type = "1";

            // MapPath turns the app-relative folder into a physical disk path, so the handler can
            // read files from it without knowing the site root.
            querymodel.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
                
            querymodel.TimeZoneId = _authUserContext["CULTURE.TIME.ZONE"];
            
            var viewmodel = await _mediator.Send(querymodel);
            return View(viewmodel);
        }

        [Route("ErrorLog", Name = "SupportGetErrorLog")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AHE26", CanRead = true)]
        public ActionResult ErrorLog()
        {
            Session["LinkID"] = "SupportGetErrorLog";

            ViewBag.IsAdmin = true;
            return View();
        }

        [Route("ErrorDetails", Name = "SupportGetErrorDetails")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AHE26", CanRead = true)]
        public ActionResult ErrorDetails(int? id)
        {
            Session["LinkID"] = "SupportGetErrorDetails";

            // ViewBag.Id is set only when an id was given; without one the partial view sees no Id
            // value.
            if (id.HasValue)
                ViewBag.Id = id.Value;

            ViewBag.IsAdmin = true;
            return PartialView();
        }

        [Route("Help", Name = "SupportGetHelp")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AHE27", CanRead = true)]
        public ActionResult Help()
        {
            Session["LinkID"] = "SupportGetHelp";

            ViewBag.IsAdmin = true;
            return View();
        }
    }
}
