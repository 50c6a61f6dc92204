/*
 * Manages licenses for system admins. Read lists licenses through the mediator, and Save passes
 * uploaded license files to a save handler. Both rely on the class-level role check, and Read also
 * runs RequestPropertyActionFilter over its DomainId and UserId properties.
 */
using FENNOLIN.Entity.Api;
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.Support.LicenseGrid;
using static FENNOLIN.SL.Admin.Support.SaveLicense;
using FENNOLIN.SL.Context;
using Newtonsoft.Json;
using MediatR;
using System;
using System.Threading.Tasks;
using System.Web.Mvc;
using RestSharp;
using FENNOLIN.Licensing;

namespace ObdaTra.Areas.Admin.Api.Support
{
    [Authorize(Roles = "SYSTEM ADMIN"), RouteArea("Admin"), RoutePrefix("License")]
    [Route("{action}")]
    public class LicenseController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public LicenseController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Domains = "DomainId", Users = "UserId")]
        public async Task<JsonResult> Read(Query querymodel)
        {
            // The grid query's Type is forced to "2" whatever the client sent, so this endpoint
            // always lists that one kind of license.
            querymodel.Type = "2";
            var data = await _mediator.Send(querymodel);
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("Save")]
        public async Task Save(QueryModel model)
        {
            // The uploaded files are read from the raw request and attached to the model, so the
            // handler receives them alongside the bound fields.
            model.Files = Request.Files;
            await _mediator.Send(model);
        }
    }
}
