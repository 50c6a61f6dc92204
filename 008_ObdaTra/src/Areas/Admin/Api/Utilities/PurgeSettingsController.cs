/*
 * Saves purge settings for the caller's domain. The bound model is completed from the
 * authenticated user context and sent to the mediator, and no response body is returned.
 */
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using FENNOLIN.SL.Admin.Utilities.PurgeSettings;
using FENNOLIN.SL.Context;
using MediatR;

using System;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace ObdaTra.Areas.Admin.Api.Utilities
{
    [RouteArea("Admin"), RoutePrefix("PurgeSettings")]
    [Route("{action}")]
    public class PurgeSettingsController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public PurgeSettingsController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpPost]
        [RequestPropertyActionFilter(Domains = "DomainID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUP23", CanWrite = true)]
        public async Task Save(Model model)
        {
            // Time zone, culture and domain always come from the context, never from the client,
            // so a posted DomainID is overwritten.
            model.TimeZoneId = _authUserContext["CULTURE.TIME.ZONE"];
            model.CurrentCulture = _authUserContext.CurrentCulture;
            // int.Parse throws if DomainConfigID is missing or not numeric, so the save fails
            // before reaching the handler.
            model.DomainID = int.Parse(_authUserContext["DomainConfigID"]);
            await _mediator.Send(model);
        }
    }
}
