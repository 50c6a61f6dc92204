/*
 * Serves the user area landing page. Index stores the incoming link id in session and redirects to
 * View. View checks the current user's exchange integration permission and renders the Index view
 * with that flag in ViewBag.
 */
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Context;
using MediatR;
using System;
using System.Web.Mvc;

namespace ObdaTra.Areas.User.Controllers
{
    [Authorize]
    [RouteArea("User")]
    public class HomeController : Controller
    {
        private readonly IAuthUserContext _authUserContext;
        private readonly IMediator _mediator;

        public HomeController(IAuthUserContext authUserContext, IMediator mediator)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [Route(Name = "UserHomeGetUserIndex")]
        public ActionResult Index(string LinkID)
        {
            // Callers who are not signed in are sent to the login route before anything is written
            // to session.
            if (!User.Identity.IsAuthenticated)
            {
                return RedirectToRoute("HomeGetLogin");
            }

            Session["LinkID"] = LinkID;

            return RedirectToAction("View");
        }

        [Route("View", Name = "UserHomeGetUserView")]
        public ActionResult View()
        {
            var svcRetrieval = DependencyResolver.Current.GetService<IObjRetrieval>();
            var userID = _authUserContext["FxUserID"];
            // long.Parse throws if FxUserID is null or not numeric, so a user context without a
            // numeric id fails at this point.
            Boolean enabledExchInt = svcRetrieval.GetUserPermission(long.Parse(userID), "USER.EXCHANGE.INTEGRATION.ENABLE");
            
            if( enabledExchInt == false )
            {
                ViewBag.EnabledExch = false;
            } else
            {
                ViewBag.EnabledExch = true;
            }

            // The view name is given explicitly, so this action renders Index rather than a view
            // named after itself.
            return View("Index");
        }

    }
}
