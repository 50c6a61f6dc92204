/*
 * Reads and maintains tracking-field configuration for a domain under Admin/TrackConfig by
 * forwarding each bound model to MediatR. Read is a GET returning JSON, while Save and Delete are
 * POSTs that need write access and return no body. Save is the only action with validation
 * attributes, and its request-property filter names DomainIDX.
 */
using ObdaTra.Attributes;
using FluentValidation;
using FluentValidation.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.DomainSettings.TrackCfg;
using static FENNOLIN.SL.Admin.DomainSettings.TrackCfgGrid;
using FENNOLIN.SL.Context;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.Routing;


namespace ObdaTra.Areas.Admin.Api.Domain
{
    [RouteArea("Admin")]
    [RoutePrefix("TrackConfig")]
    [Route("{action}")]
    public class TrackConfigController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public TrackConfigController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADT06", CanRead = true)]
        public async Task<JsonResult> Read(FENNOLIN.SL.Admin.DomainSettings.TrackCfgGrid.Query querymodel)
        {
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }
      
        /// <summary>
        /// The Order values make fluent validation run first and the Ajax check second. The Ignore
        /// string is a comma-separated list of property names, so it must be kept in step with the
        /// save model's property names.
        /// </summary>
        [HttpPost]
        [CustomFluentValidation(Order = 1)]
        [AjaxValidation(Order = 2, Ignore = "Id,MinLenSet,MaxLenSet,SetDictID")]
        [RequestPropertyActionFilter(Domains = "DomainIDX")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADT06", CanWrite = true)]
        public async Task Save(TrackCfgSaveModel model)
        {
          await  _mediator.Send(model);

        }       

        [HttpPost]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADT06", CanWrite = true)]
        public async Task Delete(FENNOLIN.SL.Admin.DomainSettings.TrackCfg.DeleteRecords model)
        {
            await _mediator.Send(model);
        }

       

    }
}
