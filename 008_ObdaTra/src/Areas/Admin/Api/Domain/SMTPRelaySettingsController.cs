/*
 * Saves SMTP relay settings, sends a test email and deletes SMTP authentication entries for a
 * domain under Admin/SMTPRelaySettings, each through MediatR. The class-level attribute requires
 * write access for all three POST actions. Save and TestEmail keep the posted DomainId and carry
 * the request-property filter. Delete instead replaces the domain with the one from the signed-in
 * user's context.
 */
using System.Threading.Tasks;
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.DomainSettings.SMTPRelaySettings;
using FENNOLIN.SL.Admin.DomainSettings.Smtp;
using MediatR;
using System.Web.Mvc;
using System.Web.Routing;
using FENNOLIN.SL.Context;
    
namespace ObdaTra.Areas.Admin.Api.Domain
{
    [RouteArea("Admin")]
    [RoutePrefix("SMTPRelaySettings")]
    [Route("{action}")]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADS05", CanWrite = true)]
    public class SMTPRelaySettingsController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;
        public SMTPRelaySettingsController(IMediator mediator,IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpPost]
        [Route("Save", Name = "DomainPostSMTPSetting")]
         [RequestPropertyActionFilter(Domains = "DomainId")]
        public async Task Save(Model model)
        {
              await _mediator.Send(model);
        }

        
        [HttpPost]
        [Route("TestEmail")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
         public async Task TestEmail(EmailModel model)
         {
              await _mediator.Send(model);
        }

         [HttpPost]
         [Route("Delete")]
         public async Task<ActionResult> Delete(DeleteSmtpAuthRequest request)
         {
            // Overwrites any posted DomainId; if the stored value is not a whole number that fits
            // a long, long.Parse throws and the handler is never called.
            request.DomainId = long.Parse(_authUserContext["DomainConfigID"]);
            var result = await _mediator.Send(request);
             return Json(result, JsonRequestBehavior.DenyGet);
         }
    }
}
