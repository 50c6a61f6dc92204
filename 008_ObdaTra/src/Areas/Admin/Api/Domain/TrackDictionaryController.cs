/*
 * Serves a domain's tracking dictionaries and their entry values under Admin/TrackDictionary. The
 * two GET reads fill the query's domain name, domain id and user id from the signed-in user's
 * context and set a fixed InitType, replacing those fields as sent by the client. Saves of a
 * dictionary or an entry pass fluent and Ajax validation filters and then go to MediatR; only the
 * dictionary save stamps the user id. Deletes of either kind forward the posted model directly.
 * Every action checks access id ADT07, with read access for reads and write access for changes.
 */
using ObdaTra.Attributes;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.WebApi;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.DomainSettings.TrackDictionaryEntry;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.Routing;
using static FENNOLIN.SL.Admin.DomainSettings.TrackDictionaryMainGrid;
using FENNOLIN.SL.Context;
using static FENNOLIN.SL.Admin.DomainSettings.TrackDictionary;
using static FENNOLIN.SL.Admin.DomainSettings.TrackDictionaryTDGrid;


namespace ObdaTra.Areas.Admin.Api.Domain
{
    [RouteArea("Admin")]
    [RoutePrefix("TrackDictionary")]
    [Route("{action}")]
    public class TrackDictionaryController : Controller
    {
        private readonly IMediator _mediator;
        /// <summary>
        /// Supplies the domain and user values that the reads and the dictionary save set on their
        /// models in place of client input.
        /// </summary>
        private readonly IAuthUserContext _authUserContext;

        public TrackDictionaryController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADT07", CanRead = true)]
        public async Task<JsonResult> Read(FENNOLIN.SL.Admin.DomainSettings.TrackDictionaryMainGrid.Query querymodel)
        {
            // The two reads differ in this fixed InitType, "2" here and "3" in ReadTrackDictValue;
            // the handler receives it whatever the client sent.
            querymodel.InitType = "2";
            querymodel.DomainName = _authUserContext["DomainConfigName"];
            querymodel.DomainId = _authUserContext["DomainConfigID"];
            querymodel.UserId = _authUserContext["FxUserID"];
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }
        
        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADT07", CanRead = true)]
        public async Task<JsonResult> ReadTrackDictValue(FENNOLIN.SL.Admin.DomainSettings.TrackDictionaryTDGrid.Query querymodel)
        {
            querymodel.InitType = "3";
            querymodel.DomainName = _authUserContext["DomainConfigName"];
            querymodel.DomainId = _authUserContext["DomainConfigID"];
            querymodel.UserId = _authUserContext["FxUserID"];
            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
         [CustomFluentValidation(Order = 1)]
        [AjaxValidation(Ignore = "DictID", Order = 2)]
        [RequestPropertyActionFilter(Domains = "DomainID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADT07", CanWrite = true)]
        public async Task Save(FENNOLIN.SL.Admin.DomainSettings.TrackDictionary.Record model)
        {
            var modelValidate = new FENNOLIN.SL.Admin.DomainSettings.TrackDictionary.RecordValidator();
            modelValidate.Validate(model);  
            // Set just before sending, so the handler always receives the signed-in user's id
            // rather than a posted one.
            model.UserID = _authUserContext["FxUserID"];
           await _mediator.Send(model);

        }

        /// <summary>
        /// Ignores three property names here against one in Save; keep these strings matched to the
        /// entry model's property names.
        /// </summary>
        [HttpPost]
        [CustomFluentValidation(Order = 1)]
         [AjaxValidation(Ignore = "DictValueID,EntryAutoNumber,IncrementBy", Order = 2)]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADT07", CanWrite = true)]
        public async Task SaveEntry(FENNOLIN.SL.Admin.DomainSettings.TrackDictionaryEntry.Record model)
        {
            var modelValidate = new FENNOLIN.SL.Admin.DomainSettings.TrackDictionaryEntry.RecordValidator();
            modelValidate.Validate(model);  
            await _mediator.Send(model);
        }

        [HttpPost]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADT07", CanWrite = true)]
        public async Task Delete(FENNOLIN.SL.Admin.DomainSettings.TrackDictionary.DeleteRecords model)
        {
            // Sends the posted model without adding any user or domain from context.
            await _mediator.Send(model);
        }
        [HttpPost]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADT07", CanWrite = true)]
        public async Task DeleteEntry(FENNOLIN.SL.Admin.DomainSettings.TrackDictionaryEntry.DeleteRecords model)
        {
            await _mediator.Send(model);
        }
    }
}
