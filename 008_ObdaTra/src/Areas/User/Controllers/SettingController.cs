/*
 * Renders the user settings pages as MVC views rather than JSON. Every action first records its
 * route name in Session["LinkID"], then loads the app code settings and redirects to the
 * ErrorGetForbidden route when User.ShowSettingPanel is false. Only requests that pass this check
 * get a view. GeneralSetting alone calls MediatR, after the check, to build its view model.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using MediatR;
using WelsaRix.Web.Localization.User.Settings;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.User.Settings.GeneralSettings;

namespace ObdaTra.Areas.User.Controllers
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("Setting")]
    [Route("{action}")]
    public class SettingController : Controller
    {
        #region Private Readonly Variables
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        #endregion Private Readonly Variables

        #region Constructors
        public SettingController(IMediator mediator,
            IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }
        #endregion Constructors

        #region Action Methods
        /// <summary>
        /// A Route with only a Name has an empty template, so this page answers at the controller
        /// prefix itself.
        /// </summary>
        [Route(Name = "SettingGetProfile")]
        public ActionResult Index()
        {
            // Set before the permission check, so the value is stored even when the request ends
            // in a redirect.
            Session["LinkID"] = "SettingGetProfile";
            ViewBag.Title = SettingsResources.UserProfile;
            var appCode = FENNOLIN.SL.Extension.AppCodeExtension.Load();
            if (!appCode.User.ShowSettingPanel)
            {
                return RedirectToRoute("ErrorGetForbidden");
            }
            // The loaded app code object itself serves as the view model.
            return View(appCode);
        }

        [Route("Setting", Name = "SettingGetGeneralSetting")]
        [RequestPropertyActionFilter(Users = "UserId")]
        public async Task<ActionResult> GeneralSetting(Query query)
        {
            Session["LinkID"] = "SettingGetGeneralSetting";
            // The bound UserId is replaced with the value under FxUserID before the query is sent.
            query.UserId = _authUserContext["FxUserID"];
            ViewBag.Title = SettingsResources.GeneralSettings;
            var appCode = FENNOLIN.SL.Extension.AppCodeExtension.Load();
            if (!appCode.User.ShowSettingPanel)
            {
                return RedirectToRoute("ErrorGetForbidden");
            }

            // Sent only after the check, so a hidden settings panel never reaches the handler.
            var model = await _mediator.Send(query);
            // IsAdmin is set to true for every request that gets this far.
            ViewBag.IsAdmin = true;
            return View(model);
        }

        [Route("InboundRouting", Name ="InboundRoutingGetInboundRouting")]
        public async Task<ActionResult> InboundRouting()
        {
            Session["LinkID"] = "InboundRoutingGetInboundRouting";
            var appCode = FENNOLIN.SL.Extension.AppCodeExtension.Load();
            if (!appCode.User.ShowSettingPanel)
            {
                return RedirectToRoute("ErrorGetForbidden");
            }
            // The view is rendered without a model or a ViewBag title.
            return View();
        }

        [Route("DelegationSetting", Name = "SettingGetDelegationSetting")]
        public async Task<ActionResult> DelegationSetting()
        {
            Session["LinkID"] = "SettingGetDelegationSetting";
            var appCode = FENNOLIN.SL.Extension.AppCodeExtension.Load();
            if (!appCode.User.ShowSettingPanel)
            {
                return RedirectToRoute("ErrorGetForbidden");
            }
            return View();
        }
        #endregion Action Methods
    }
}
