/*
 * MVC controller for the Admin area's domain configuration pages, where every action is gated by
 * PermissionAuthorize on the same two roles plus an access id, with read or write rights. Most GET
 * actions record their route name in Session["LinkID"]. They then fill the bound query with the
 * domain and user from IAuthUserContext, send it through MediatR and render the returned view
 * model. POST actions pass their bound model straight to the mediator and return an empty result.
 * The two SMTP relay actions choose which provider request and view to use from a setting value.
 */
using System;
using System.Threading.Tasks;
using System.Web.Mvc;
using MediatR;
using ObdaTra.Attributes;
using FENNOLIN.SL.Context;
using FENNOLIN.Permissions.Filters;
using AppNameSpace = FENNOLIN.SL.Admin.DomainSettings;
using FENNOLIN.SL.Admin.DomainSettings.Smtp;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.Office365;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.MailGun;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.Amazon;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.SendGrid;

namespace ObdaTra.Areas.Admin.Controllers {
    /// <summary>
    /// With RouteArea and RoutePrefix, each action's Route template resolves under Admin/Domain
    /// (for example Admin/Domain/FaxSetting). The route Names are what RedirectToRoute and the
    /// Session LinkID values refer to.
    /// </summary>
    [RouteArea("Admin")]
    [RoutePrefix("Domain")]
    [Route("{action}")]
    public class DomainController : Controller
    {
        /// <summary>
        /// Dispatches each query or model to whichever handler is registered for its type; this
        /// controller contains no settings logic of its own.
        /// </summary>
        private readonly IMediator _mediator;
        /// <summary>
        /// Read through a string indexer with the keys "DomainConfigID", "FxUserID" and
        /// "DomainConfigName".
        /// </summary>
        private readonly IAuthUserContext _authUserContext;
        public DomainController(IMediator mediator,
            IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [Route("DomainSetting", Name = "DomainGetDmnSetting")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADG01", CanRead = true)]
        public async Task<ActionResult> DomainSetting(AppNameSpace.DomainSettings.Query querymodel)
        {
            // Stores the current page's route name in the session, for other code to read.
            Session["LinkID"] = "DomainGetDmnSetting";

            // These assignments replace any DomainId, UserId or path bound from the request, so
            // the query always uses the authenticated context's domain and user.
            querymodel.DomainId = _authUserContext["DomainConfigID"];
            querymodel.UserId = _authUserContext["FxUserID"];
            // Server.MapPath turns the virtual folder into a physical path on the server, which
            // the handler receives as a plain string.
            querymodel.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            var viewmodel = await _mediator.Send(querymodel);

            return View(viewmodel);
        }

        [HttpPost]
        [Route("DomainSetting", Name = "DomainPostDmnSetting")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADG01", CanWrite = true)]
        public async Task DomainSetting(AppNameSpace.DomainSettings.Model viewmodel)
        {
            // Unlike the GET, this action assigns no DomainId itself; the DomainId property is
            // instead named in the RequestPropertyActionFilter on this action.
            await _mediator.Send(viewmodel);
        }

        [HttpGet]
        [Route("DomainSaml", Name = "DomainGetSaml")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD28", CanRead = true)]
        public async Task<ActionResult> DomainSaml(AppNameSpace.DomainSaml.Query querymodel)
        {
            Session["LinkID"] = "DomainGetSaml";

            // Only the domain is taken from the context here; no user id or XML path is set for
            // the SAML query.
            querymodel.DomainId = _authUserContext["DomainConfigID"];
            var viewmodel = await _mediator.Send(querymodel);

            return View(viewmodel);
        }

        [HttpPost]
        [Route("DomainSaml", Name = "DomainPostSaml")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD28", CanWrite = true)]
        public async Task DomainSaml(AppNameSpace.DomainSaml.Model viewmodel)
        {
            await _mediator.Send(viewmodel);
        }

        [HttpPost]
        [Route("DomainSamlDelete", Name = "DomainDeleteSaml")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD28", CanWrite = true)]
        public async Task<JsonResult> DomainSamlDelete(AppNameSpace.DomainSaml.DeleteQuery deleteQuery)
        {
            var viewmodel = await _mediator.Send(deleteQuery);

            // Setting MaxJsonLength to Int32.MaxValue lifts JsonResult's default serializer size
            // limit. Without it, a large delete result would throw during serialization instead of
            // being returned.
            return new JsonResult
            {
                Data = viewmodel,
                JsonRequestBehavior = JsonRequestBehavior.AllowGet,
                MaxJsonLength = Int32.MaxValue
            };
        }

        [HttpGet]
        [Route("UserPermission", Name = "DomainGetUsrPermission")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADU02", CanRead = true)]
        public async Task<ActionResult> UserPermission(AppNameSpace.UserPermissions.Query querymodel)
        {
            Session["LinkID"] = "DomainGetUsrPermission";

            querymodel.DomainId = _authUserContext["DomainConfigID"];
            querymodel.UserId = _authUserContext["FxUserID"];
            // Same three overrides as DomainSetting, including the shared ~/Common/Xml folder.
            querymodel.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            var viewmodel = await _mediator.Send(querymodel);

            return View(viewmodel);
        }

        [HttpPost]
        [Route("UserPermission", Name = "DomainPostUsrPermission")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADU02", CanWrite = true)]
        public async Task UserPermission(AppNameSpace.UserPermissions.Model viewmodel)
        {
            await _mediator.Send(viewmodel);
        }

        [HttpGet]
        [Route("DirectorySync", Name = "DomainGetDirSync")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD03", CanRead = true)]
        public async Task<ActionResult> DirectorySync(AppNameSpace.DirectorySync.Query querymodel)
        {
            Session["LinkID"] = "DomainGetDirSync";

            // The query is sent exactly as bound from the request, with no domain or user filled
            // in from the context.
            var viewmodel = await _mediator.Send(querymodel);

            return View(viewmodel);
        }

        [HttpPost]
        [Route("DirectorySync", Name = "DomainPostDirSync")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD03", CanWrite = true)]
        public async Task DirectorySync(AppNameSpace.DirectorySync.SaveModel viewmodel)
        {
            await _mediator.Send(viewmodel);
        }

        [HttpGet]
        [Route("FaxSetting", Name = "DomainGetFaxSetting")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADF04", CanRead = true)]
        public async Task<ActionResult> FaxSetting(AppNameSpace.FaxSetting.Query querymodel)
        {
            Session["LinkID"] = "DomainGetFaxSetting";

            // Domain and user come from the context, but no XML path is set, unlike DomainSetting.
            querymodel.DomainId = _authUserContext["DomainConfigID"];
            querymodel.UserId = _authUserContext["FxUserID"];
            var viewmodel = await _mediator.Send(querymodel);

            return View(viewmodel);
        }

        [HttpGet]
        [Route("SMTPRelaySetting", Name = "DomainGetSMTPSetting")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADS05", CanRead = true)]
        public async Task<ActionResult> SMTPRelaySetting(AppNameSpace.SMTPRelaySettings.Query querymodel)
        {
            Session["LinkID"] = "DomainGetSMTPSetting";

            querymodel.DomainId = _authUserContext["DomainConfigID"];
            querymodel.UserId = _authUserContext["FxUserID"];
            var viewmodel = await _mediator.Send(querymodel);

            return View(viewmodel);
        }

        [HttpGet]
        [Route("SMTPRelayAuthSetting", Name = "DomainGetSMTPAuthSetting")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADS05", CanRead = true)]
        public async Task<ActionResult> SMTPRelayAuthSetting(SmtpRelayIndexRequest request)
        {
            Session["LinkID"] = "DomainGetSMTPAuthSetting";
            // The handler is given the physical path of the provider JSON file and reports which
            // provider is currently selected.
            request.JsonPath = Server.MapPath("~/Lib/SMTPProvider.json");
            var response = await _mediator.Send(request);
            // Lowercasing makes the match case-insensitive, so "MG" and "mg" both choose MailGun.
            // This step requires the handler to return a non-null CurrentSetting.
            var val = response.CurrentSetting.ToLower();
            // Each known provider code sends a fresh provider request and renders a
            // provider-specific view. "smtpc" sends the browser back to the plain SMTPRelaySetting
            // page, and any other value renders this action's own view with the index response as
            // its model.
            switch (val) {
                case "o365":
                    var o365ViewModel = await _mediator.Send(new Office365Request());
                    return View("SMTPRelayOffice365", model: o365ViewModel);
                case "mg":
                    var mgViewModel = await _mediator.Send(new MailGunRequest());
                    return View("SMTPRelayMG", model: mgViewModel);
                case "ases":
                    var amazonViewModel = await _mediator.Send(new AmazonRequest());
                    return View("SMTPRelayAses", model: amazonViewModel);
                case "sg":
                    var sendGridViewModel = await _mediator.Send(new SendGridRequest());
                    return View("SMTPRelaySendGrid", model: sendGridViewModel);
                case "smtpc":
                    return RedirectToRoute("DomainGetSMTPSetting");
                default: 
                    return View(model: response);
            }            
        }

        [HttpGet]
        [Route("SMTPRelayAuthTypeSetting", Name = "DomainGetSMTPAuthTypeSetting")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADS05", CanRead = true)]
        public async Task<ActionResult> SMTPRelayAuthTypeSetting(SmtpRelaySettingRequest request)
        {
            // This records the same LinkID as SMTPRelayAuthSetting, so both pages leave the same
            // value in the session.
            Session["LinkID"] = "DomainGetSMTPAuthSetting";

            // SettingType is matched exactly as sent, without lowercasing, so "MG" falls to the
            // default. A null SettingType also reaches the default, because a switch on a null
            // string matches no case label.
            switch (request.SettingType) {
                case "o365":
                    var o365ViewModel = await _mediator.Send(new Office365Request());
                    return View("SMTPRelayOffice365", model: o365ViewModel);
                case "mg":
                    var mgViewModel = await _mediator.Send(new MailGunRequest());
                    return View("SMTPRelayMG", model: mgViewModel);
                case "ases":
                    var amazonViewModel = await _mediator.Send(new AmazonRequest());
                    return View("SMTPRelayAses", model: amazonViewModel);
                case "sg":
                    var sendGridViewModel = await _mediator.Send(new SendGridRequest());
                    return View("SMTPRelaySendGrid", model: sendGridViewModel);
                case "smtpc":
                // Unknown codes, "smtpc" and a null value all redirect to the plain SMTP relay
                // settings page rather than rendering a view.
                default: 
                    return RedirectToRoute("DomainGetSMTPSetting");
            }
        }

        /// <summary>
        /// No HttpGet attribute, so this route answers any HTTP verb.
        /// </summary>
        [Route("TrackConfig", Name = "DomainGetTrackCfg")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADT06", CanRead = true)]
        public async Task<ActionResult> TrackConfig(AppNameSpace.TrackCfg.Query querymodel)
        {
            Session["LinkID"] = "DomainGetTrackCfg";

            var viewmodel = await _mediator.Send(querymodel);

            return View(viewmodel);
        }

        [Route("TrackDictionary", Name = "DomainGetTrackDict")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADT07", CanRead = true)]
        public async Task<ActionResult> TrackDictionary(AppNameSpace.InitTrackDictionary.Query querymodel)
        {
            Session["LinkID"] = "DomainGetTrackDict";

            // InitType is fixed to "1" whatever the request carries. The domain name, domain id
            // and user id are then taken from the context.
            querymodel.InitType = "1";
            querymodel.DomainName = _authUserContext["DomainConfigName"];
            querymodel.DomainId = _authUserContext["DomainConfigID"];
            querymodel.UserId = _authUserContext["FxUserID"];
            var viewmodel = await _mediator.Send(querymodel);

            return View(viewmodel);
        }

        [HttpGet]
        [Route("BlackListSubscription", Name = "DomainGetBLSubs")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADB07", CanRead = true)]
        public ActionResult BlackListSubscription()
        {
            Session["LinkID"] = "DomainGetBLSubs";

            // Renders a view with no model and makes no mediator call.
            return View();
        }

        [HttpGet]
        [Route("Permission", Name = "DomainGetPermission")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", IsOwner = true)]
        public ActionResult Permission()
        {
            Session["LinkID"] = "DomainGetPermission";

            return View();
        }
    }
}
