/*
 * Exposes directory-sync operations for an admin domain as POST-only JSON endpoints under
 * Admin/DirectorySync/{action}. Each action takes a bound request model, hands it to MediatR and
 * serializes whatever the handler returns. Simulate and FullSynchronization share one model type.
 * They differ only in the sync mode they stamp on it before sending. The class-level permission
 * attribute applies to every action, and every action except TestConnection also carries the
 * DomainId request-property filter.
 */
using System.Threading.Tasks;
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.DomainSettings.DirectorySync;
using static FENNOLIN.SL.Admin.DomainSettings.DirectorySyncReadDirectory;
using FENNOLIN.SL.Admin.DomainSettings.DirectorySyncSynchronization;
using static FENNOLIN.SL.Admin.DomainSettings.DirectorySyncTestConnection;
using MediatR;
using System.Web.Mvc;
using DeleteQuery = FENNOLIN.SL.Admin.DomainSettings.DirectorySync.DeleteQuery;

namespace ObdaTra.Areas.Admin.Api.Domain
{
    [RouteArea("Admin")]
    [RoutePrefix("DirectorySync")]
    [Route("{action}")]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD03", CanWrite = true)]
    public class DirectorySyncController:Controller
    {
        private readonly IMediator _mediator;


        public DirectorySyncController(IMediator mediator)
        {
            _mediator = mediator;
        }
        [HttpPost]
         [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task<JsonResult> Delete(DeleteQuery querymodel)
        {
            // MediatR routes the query to the handler registered for DeleteQuery; because the call
            // is awaited, an exception from the handler propagates out of the action.
            var result = await _mediator.Send(querymodel);
            var jsonResult = Json(result, JsonRequestBehavior.DenyGet);
            // Raising the limit to int.MaxValue keeps a large result from failing the serializer's
            // default maximum-length check.
            jsonResult.MaxJsonLength = int.MaxValue;
            return jsonResult;
        }





        [HttpPost]
         [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task<JsonResult> Simulate(FENNOLIN.SL.Admin.DomainSettings.DirectorySyncSynchronization.Model querymodel)
        {
            // Overwrites any Type the client posted, so the route alone decides that this run is a
            // simulation.
            querymodel.Type = SyncType.Simulation;
            var result = await _mediator.Send(querymodel);
            var jsonResult = Json(result, JsonRequestBehavior.DenyGet);
            jsonResult.MaxJsonLength = int.MaxValue;
            return jsonResult;
        }
        [HttpPost]
         [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task<JsonResult> FullSynchronization(FENNOLIN.SL.Admin.DomainSettings.DirectorySyncSynchronization.Model querymodel)
        {
            // Uses the same model as Simulate; forcing FullSync here is the only thing that
            // distinguishes the two actions.
            querymodel.Type = SyncType.FullSync;
            var result = await _mediator.Send(querymodel);
            var jsonResult = Json(result, JsonRequestBehavior.DenyGet);
            jsonResult.MaxJsonLength = int.MaxValue;
            return jsonResult;
        }



        [HttpPost]
         [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task<JsonResult> ReadDirectory(FENNOLIN.SL.Admin.DomainSettings.DirectorySyncReadDirectory.Model querymodel)
        {
            var result = await _mediator.Send(querymodel);
            var jsonResult = Json(result, JsonRequestBehavior.DenyGet);
            jsonResult.MaxJsonLength = int.MaxValue;
            return jsonResult;
        }





        [HttpPost]
        public async Task<JsonResult> TestConnection(FENNOLIN.SL.Admin.DomainSettings.DirectorySyncTestConnection.Model  querymodel)
        {
            var result = await _mediator.Send(querymodel);
            var jsonResult = Json(result, JsonRequestBehavior.DenyGet);
            jsonResult.MaxJsonLength = int.MaxValue;
            return jsonResult;
        }
    }
}
