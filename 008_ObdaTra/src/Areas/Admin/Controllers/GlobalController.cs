/*
 * Serves the global-settings pages of the Admin area, and only the SYSTEM ADMIN role may use them.
 * Each GET action first records its own route name in Session["LinkID"]. It then fills parts of a
 * bound query from the signed-in user's context or from server paths, sends the query through
 * MediatR and renders the returned model. The two POST actions send a bound model through MediatR
 * and render no view. Every action shares the mediator and user context that come in through the
 * constructor.
 */
using ObdaTra.Attributes;
using FENNOLIN.SL.Admin.GlobalSettings.DIDPool;
using static FENNOLIN.SL.Admin.GlobalSettings.DomainPermission;
using static FENNOLIN.SL.Admin.GlobalSettings.InboundRouting;
using FENNOLIN.SL.Admin.GlobalSettings.OutboundRoutingForm;
using static FENNOLIN.SL.Admin.GlobalSettings.PrinterSetting;
using FENNOLIN.SL.Admin.GlobalSettings.ServerSettings;
using FENNOLIN.SL.Context;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

namespace ObdaTra.Areas.Admin.Controllers
{
    /// <summary>
    /// With the class-level "{action}" template, an action that has no Route attribute of its own,
    /// such as Index, is reached at Admin/Global/ followed by its action name.
    /// </summary>
    [RouteArea("Admin")]
    [RoutePrefix("Global"), Route("{action}")]
    [Authorize(Roles = "SYSTEM ADMIN")]
    public class GlobalController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public GlobalController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        public async Task<ActionResult> Index()
        {
            // Delegates to the server-settings GET with a new, empty query, so the Index URL shows
            // the same page, and the session link id becomes GlobalGetServerSetting.
            return await ServerSetting(new FENNOLIN.SL.Admin.GlobalSettings.ServerSettings.Query());
        }


        #region Server Settings
        [HttpGet]
        [Route("ServerSetting", Name = "GlobalGetServerSetting")]
        public async Task<ActionResult> ServerSetting(FENNOLIN.SL.Admin.GlobalSettings.ServerSettings.Query querymodel)
        {
            Session["LinkID"] = "GlobalGetServerSetting";
            // Overwrites any DomainId bound from the request with the value from the signed-in
            // user's context.
            querymodel.DomainId = _authUserContext["DomainConfigID"];
            // MapPath turns the application-relative paths into physical paths on the server
            // before the query is sent.
            querymodel.OutputFilePath = Server.MapPath("~/Common/Xml/OutputFileType.xml");
            querymodel.OcrLangFilePath = Server.MapPath("~/Common/Xml/OCRLang.xml");
            var model = await _mediator.Send(querymodel);
            // The view is named explicitly so that a call arriving through Index renders
            // ServerSetting rather than a view named after the Index action.
            return View("ServerSetting", model);
        }

        [HttpPost]
        [Route("ServerSetting", Name = "GlobalPostServerSetting")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task ServerSetting(FENNOLIN.SL.Admin.GlobalSettings.ServerSettings.Model viewmodel)
        {
            // The action returns Task, so MVC sends an empty response once the mediator call
            // completes, and any exception from the handler propagates out of the action.
            await _mediator.Send(viewmodel);
        }
        #endregion
        #region DomainPermission
        [HttpGet]
        [Route("DomainPermission", Name = "GlobalGetDmnPermission")]
        public async Task<ActionResult> DomainPermission(FENNOLIN.SL.Admin.GlobalSettings.DomainPermission.Query querymodel)
        {
            Session["LinkID"] = "GlobalGetDmnPermission";
            querymodel.DomainId = _authUserContext["DomainConfigID"];

            var model = await _mediator.Send(querymodel);

            return View(model);
        }

        [HttpPost]
        [Route("DomainPermission", Name = "GlobalPostDmnPermission")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task DomainPermission(FENNOLIN.SL.Admin.GlobalSettings.DomainPermission.Model model)
        {
            await _mediator.Send(model);
        }
        #endregion

        #region Document Store
        [HttpGet]
        [Route("DocStore", Name = "GlobalGetDocStore")]
        public ActionResult DocStore()
        {
            Session["LinkID"] = "GlobalGetDocStore";
            return View();
        }
        #endregion
        #region Email Integration
        [HttpGet]
        [Route("EmailIntegration", Name = "GlobalGetEmailIntg")]
        public ActionResult EmailIntegration()
        {
            Session["LinkID"] = "GlobalGetEmailIntg";
            return View();
        }
        #endregion
        #region Inbound Routing
        [HttpGet]
        [Route("InboundRouting", Name = "GlobalGetIBRoute")]
        public async Task<ActionResult> InboundRouting(FENNOLIN.SL.Admin.GlobalSettings.InboundRouting.FormQuery querymodel)
        {
            Session["LinkID"] = "GlobalGetIBRoute";
            // IsAdmin is set on ViewBag before the query is sent. DomainId, DomainName and UserId
            // all come from the user context and replace any values bound from the request.
            ViewBag.IsAdmin = true;
            querymodel.DomainId = _authUserContext["DomainConfigID"];
            querymodel.DomainName = _authUserContext["DomainConfigName"];

            querymodel.UserId = _authUserContext["FxUserID"];

            var response = await _mediator.Send(querymodel);

            return View(response);
        }
        #endregion
        #region Outbound Routing
        [HttpGet]
        [Route("OutboundRouting", Name = "GlobalGetOBRoute")]
        public async Task<ActionResult> OutboundRouting(FENNOLIN.SL.Admin.GlobalSettings.OutboundRoutingForm.Query querymodel)
        {
            Session["LinkID"] = "GlobalGetOBRoute";
            // Unlike the server, domain and inbound pages, no query property is set here, so the
            // query is sent exactly as bound from the request.
            var model = await _mediator.Send(querymodel);

            return View(model);
        }
        #endregion
        #region Printer Settings
        [HttpGet]
        [Route("PrinterSetting", Name = "GlobalGetPrinter")]
        public async Task<ActionResult> PrinterSetting(FENNOLIN.SL.Admin.GlobalSettings.PrinterSetting.Query querymodel)
        {
            Session["LinkID"] = "GlobalGetPrinter";
            // Here the query receives a directory path, not a single file.
            querymodel.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            var model = await _mediator.Send(querymodel);
            return View(model);
        }
        #endregion

        #region Black List
        [HttpGet]
        [Route("BlackListPublication", Name = "GlobalGetBLPub")]
        public async Task<ActionResult> BlackListPublication(FENNOLIN.SL.Admin.GlobalSettings.BlackListPublication.BLPQuery querymodel)
        {
            Session["LinkID"] = "GlobalGetBLPub";
            var model = await _mediator.Send(querymodel);

            return View(model);
        }
        #endregion

        #region DID Pool
        [HttpGet]
        [Route("DIDPool", Name = "GlobalGetDIDPool")]
        public async Task<ActionResult> DIDPool(FENNOLIN.SL.Admin.GlobalSettings.DIDPool.Query querymodel)
        {
            Session["LinkID"] = "GlobalGetDIDPool";
            var model = await _mediator.Send(querymodel);
            return View(model);
        }
        #endregion
    }
}
