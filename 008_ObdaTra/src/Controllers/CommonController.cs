/*
 * Exposes shared endpoints for signed-in users, mostly as thin adapters over MediatR. Each action
 * builds or receives a request object, sends it through the injected mediator, and returns the
 * handler's result as JSON, a partial view or a PNG file. The only state written across requests
 * comes from SiteDomain, which copies the current domain id and name into Session. Domain-scoped
 * actions also carry RequestPropertyActionFilter, which is given the names of the request
 * properties that hold domain ids.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using MediatR;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Common;
using static FENNOLIN.SL.Common.KendoEditor;
using FENNOLIN.SL.Extension;
using ObdaTra.Attributes;

namespace ObdaTra.Controllers
{
    /// <summary>
    /// The class-level Authorize requires an authenticated user for every action, including those
    /// without their own verb attribute.
    /// </summary>
    [Authorize]
    public class CommonController : Controller
    {
        private IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;
        public CommonController(IMediator mediator
            , IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        /// <summary>
        /// ChildActionOnly lets this render only from a view, for example through Html.Action, and
        /// never from a direct URL. Besides filling ViewBag for the partial, it writes the Session
        /// keys "ConfigureDomaiId" and "ConfigureDomainName", and any code reading them must use
        /// those exact spellings.
        /// </summary>
        [ChildActionOnly]
        [HttpGet]
        public async Task<ActionResult> SiteDomain()
        {
            var result = await _mediator.Send(new FENNOLIN.SL.Common.SiteDomain.Query());
            // The id comes from the signed-in user's context, not from the SiteDomain query, so
            // the stored id and name come from two different sources.
            string DomainID = _authUserContext["DomainConfigID"];
            ViewBag.DomainName = result.Domain;
            ViewBag.DomainId = DomainID;
            Session["ConfigureDomaiId"] = DomainID;
            Session["ConfigureDomainName"] = result.Domain;
            return PartialView();
        }

        /// <summary>
        /// This overloads the POST action of the same name, and MVC picks between the two by their
        /// HttpGet and HttpPost attributes. AllowGet is required, because otherwise MVC refuses to
        /// return JSON to a GET.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> ConfigureDomain()
        {
            var result = await _mediator.Send(new FENNOLIN.SL.Common.ConfigureDomain.Query());
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public async Task<JsonResult> ConfigureAddrBook(string removeexternalab, string delegatorID)
        {
            var query = new FENNOLIN.SL.Common.ConfigureDomain.AddrBookQuery();
            // A null or empty flag leaves RemoveExternalAB at its default. bool.Parse accepts only
            // "true" or "false", in any case: "True" gives true, while "1" throws FormatException
            // before the query is sent.
            if (!string.IsNullOrEmpty(removeexternalab))
            {
                query.RemoveExternalAB = bool.Parse(removeexternalab);
            }
            query.DelegatorID = delegatorID;
            var result = await _mediator.Send(query);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// No body is returned, so the client gets an empty response once the handler completes.
        /// </summary>
        [HttpPost]
        public async Task ConfigureDomain(FENNOLIN.SL.Common.ConfigureDomain.Model model)
        {
            await _mediator.Send(model);
        }

        [HttpPost]
        [RequestPropertyActionFilter(Domains = "DomainID")]
        public async Task<JsonResult> SaveDomain(FENNOLIN.SL.Common.ConfigureDomainCRUD.Query query)
        {
            var result = await _mediator.Send(query);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [RequestPropertyActionFilter(Domains = "DomainID")]
        public async Task<JsonResult> DeleteDomain(FENNOLIN.SL.Common.ConfigureDomainCRUD.QueryDelete query)
        {
            var result = await _mediator.Send(query);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [RequestPropertyActionFilter(Domains = "DomainID, ParentDomainID")]
        public async Task<JsonResult> MoveDomain(FENNOLIN.SL.Common.ConfigureDomainCRUD.QueryMove query)
        {
            var result = await _mediator.Send(query);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task<JsonResult> UserSelection(FENNOLIN.SL.User.New.UserSelection.Query query)
        {
            var result = await _mediator.Send(query);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [Boilerplate.Web.Mvc.Filters.NoLowercaseQueryString]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task<JsonResult> GetUser(FENNOLIN.SL.User.New.UserSelection.Query query)
        {
            var result = await _mediator.Send(query);

            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task<JsonResult> GetMultiUser(FENNOLIN.SL.Common.MultiUserSelection.Query query)
        {
            var result = await _mediator.Send(query);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task<JsonResult> GetUnassignedDelegatee(FENNOLIN.SL.Common.GetUnassignedDelegatee.Query query)
        {
            var result = await _mediator.Send(query);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [RequestPropertyActionFilter(Domains = "DomainID")]
        public async Task<JsonResult> PopulateActiveUser(FENNOLIN.SL.User.New.UserSelection.ForwardUserQuery querymodel)
        {
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public async Task<JsonResult> GetUserDataSources(FENNOLIN.SL.Common.GetUserDataSources.Query query)
        {
            var result = await _mediator.Send(query);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// There is no verb attribute, so any HTTP method reaches this action. The handler's
        /// ImageByte is sent as a PNG file, whereas GenerateBarcodeBase64 sends the same query and
        /// returns the whole result as JSON.
        /// </summary>
        public async Task<ActionResult> GenerateBarcode(string bd, string bs)
        {
            var result = await _mediator.Send(new FENNOLIN.SL.Common.Barcode.Query { Bd = bd, Bs = bs });
            return File(result.ImageByte, "image/png");
        }

        [HttpGet]
        public async Task<JsonResult> GenerateBarcodeBase64(string bd, string bs)
        {
            var result = await _mediator.Send(new FENNOLIN.SL.Common.Barcode.Query { Bd = bd, Bs = bs });
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public async Task<JsonResult> GetKendoEditor()
        {
            // Server.MapPath turns the app-relative folder into a physical disk path for the
            // handler, whatever directory the site is deployed to.
            var result = await _mediator.Send(new FENNOLIN.SL.Common.KendoEditor.Query
            {
                XmlDefaultFilePath = Server.MapPath("~/Common/Xml"),
                Command = Command.Init
            });
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public async Task<JsonResult> GetKendoEditorToken(FENNOLIN.SL.Common.KendoEditor.Query querymodel)
        {
            // Both properties are set after model binding, so any values the client sends for them
            // are overwritten.
            querymodel.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            querymodel.Command = Command.GetDdlToken;
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        public ActionResult InvalidPage(string errormsg)
        {
            // The capitalized message becomes the model of a partial view given by full path,
            // because that view is not named after this action.
            string msg = errormsg.UppercaseFirst();
            return PartialView("~/Views/Common/_Invalid.cshtml", msg);
        }

        [HttpGet]
        public async Task<JsonResult> GetLanguages()
        {
            var result = await _mediator.Send(new FENNOLIN.SL.Common.Languages.Query());
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task UpdateUserConfig(FENNOLIN.SL.Common.UpdateUserConfig.Command model)
        {
            await _mediator.Send(model);
        }

        /// <summary>
        /// The attribute route maps this action to the path DomainActive, apart from the
        /// conventional controller/action route.
        /// </summary>
        [HttpGet]
        [Route("DomainActive")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task<JsonResult> DomainActive(FENNOLIN.SL.Common.DomainActive.Query model)
        {
            var result = await _mediator.Send(model);
            return Json(result, JsonRequestBehavior.AllowGet);
        }
    }
}
