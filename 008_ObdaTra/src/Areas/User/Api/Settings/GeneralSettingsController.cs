/*
 * Provides the general-settings JSON endpoints under the User area and GeneralSetting prefix for
 * authenticated users. None of the actions has its own Route attribute, so each is reached through
 * the controller's {action} template, for example User/GeneralSetting/Populate.
 */
using System;
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using FENNOLIN.SL.User.Settings;
using MediatR;
using FENNOLIN.SL.User.Settings.GeneralSettings;
using FENNOLIN.SL.Context;
using Newtonsoft.Json;

namespace ObdaTra.Areas.User.Api.Settings
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("GeneralSetting")]
    [Route("{action}")]
    public class GeneralSettingsController : Controller
    {
        #region Private Readonly Variables
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        #endregion Private Readonly Variables

        #region Constructors

        public GeneralSettingsController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        #endregion Constructors

        #region Action Methods

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Users = "UserId")]
        public async Task<JsonResult> Populate(FormPopulateQuery query)
        {
            // Overwrites any bound UserId with the value held under FxUserID before the form data
            // is loaded.
            query.UserId = _authUserContext["FxUserID"];
            var model = await _mediator.Send(query);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Save and ApplyAllContact return no body. MVC sends an empty response after the handler
        /// completes, and an exception from the handler propagates out of the action.
        /// </summary>
        [HttpPost]
        public async Task Save(SaveModel model)
        {
            await _mediator.Send(model);
        }

        [HttpPost]
        public async Task ApplyAllContact(ApplyContactModel model)
        {
            await _mediator.Send(model);
        }
        #endregion Action Methods
    }
}
