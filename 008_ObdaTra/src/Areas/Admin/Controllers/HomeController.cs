/*
 * Stores a link id from the request in session, then redirects to a View action that passes it to
 * the Index view, with an empty string when none is stored.
 */
using FENNOLIN.Permissions.Filters;

using System;
using System.Web.Mvc;

namespace ObdaTra.Areas.Admin.Controllers
{
    [RouteArea("Admin")]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "*")]
    public class HomeController : Controller
    {
        [Route(Name = "AdminHomeGetAdminIndex")]
        public ActionResult Index(String LinkID)
        {
            if (!User.Identity.IsAuthenticated)
            {
                return RedirectToRoute("HomeGetLogin");
            }

            Session["LinkID"] = LinkID;
            // The redirect lets the View action read the link id back from session.
            return RedirectToAction("View");
        }

        [Route("View", Name = "AdminHomeGetAdminView")]
        public ActionResult View()
        {
            ViewBag.LinkID = Session["LinkID"]?.ToString() ?? "";
            return View("Index");
        }
    }
}
