/*
 * Exposes admin document and folder endpoints that pass bound request models through IMediator.
 * Reads and saves return the handler's result as JSON, while deletes and moves return an empty
 * body. Request models reach the handlers as bound, except for the DeleteType chosen by each
 * delete action and the uploaded files attached in SaveDoc. Every action requires access id ADD12,
 * with CanRead for the GET reads and CanWrite for the POSTs.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Threading.Tasks;
using FENNOLIN.Permissions.Filters;
using MediatR;
using FENNOLIN.SL.API.Common;
using FENNOLIN.SL.Context;
using static FENNOLIN.SL.Admin.DomainManagement.Document;
using ObdaTra.Attributes;

namespace ObdaTra.Areas.Admin.Api.Manage 
{
  /// <summary>
  /// No action has its own Route attribute, so the class-level {action} template maps each method
  /// name straight to a URL, such as Admin/Document/ReadDoc. Because of this, these methods must
  /// keep distinct names.
  /// </summary>
  [RouteArea("Admin"), RoutePrefix("Document"), Route("{action}")]
  public class DocumentController : Controller
  {
    #region Initializations

    private readonly IMediator _mediator;
    private readonly IAuthUserContext _authUserContext;
    public DocumentController(IMediator mediator, IAuthUserContext authUserContext)
    {
      _mediator = mediator;
      _authUserContext = authUserContext;
    }

    #endregion Initializations

    [HttpGet, AllowGetValidateAntiforgeryToken]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD12", CanRead = true)]
    public async Task<JsonResult> Read(FENNOLIN.SL.Admin.DomainManagement.FolderGrid.Query querymodel)
    {
      var result = await _mediator.Send(querymodel);
      return Json(result, JsonRequestBehavior.AllowGet);
    }

    [HttpGet, AllowGetValidateAntiforgeryToken]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD12", CanRead = true)]
    public async Task<JsonResult> ReadDoc(FENNOLIN.SL.Admin.DomainManagement.DocumentGrid.Query querymodel)
    {
      var result = await _mediator.Send(querymodel);
      return Json(result, JsonRequestBehavior.AllowGet);
    }

    [HttpPost]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD12", CanWrite = true)]
    public async Task DeleteFolder(FENNOLIN.SL.Admin.DomainManagement.Document.DeleteRecords model)
    {

      // DeleteFolder and DeleteDocument share one model type. Setting DeleteType here means the
      // endpoint that was called, not any value in the form, decides what the handler deletes.
      model.DeleteType = FENNOLIN.SL.Admin.DomainManagement.Document.DeleteType.Folder;
      await _mediator.Send(model);
    }

    [HttpPost]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD12", CanWrite = true)]
    public async Task DeleteDocument(FENNOLIN.SL.Admin.DomainManagement.Document.DeleteRecords model)
    {
      model.DeleteType = FENNOLIN.SL.Admin.DomainManagement.Document.DeleteType.Document;
      await _mediator.Send(model);
    }

    /// <summary>
    /// DomainId is the only property named to the filter. The destination and folder ids reach the
    /// handler as posted.
    /// </summary>
    [HttpPost]
    [RequestPropertyActionFilter(Domains = "DomainId")]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD12", CanWrite = true)]
    public async Task MoveFolder(FENNOLIN.SL.Admin.DomainManagement.Document.MoveFolderRecords model)
    {
      await _mediator.Send(model);
    }


    [HttpPost]
    [RequestPropertyActionFilter(Documents = "Ids")]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD12", CanWrite = true)]
    public async Task MoveDocument(FENNOLIN.SL.Admin.DomainManagement.Document.MoveDocRecords model)
    {
      await _mediator.Send(model);
    }


    /// <summary>
    /// The handler's result is returned as JSON, so the client can read back whatever the save
    /// produces.
    /// </summary>
    [HttpPost]
    [RequestPropertyActionFilter(Domains = "DomainId")]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD12", CanWrite = true)]
    public async Task<JsonResult> SaveFolder(FENNOLIN.SL.Admin.DomainManagement.Document.FolderSaveModel model)
    {
      var result = await _mediator.Send(model);
      return Json(result, JsonRequestBehavior.AllowGet);
    }

    /// <summary>
    /// ValidateInput(false) turns off ASP.NET request validation for this action, so fields
    /// containing markup are bound instead of causing the request to be rejected.
    /// </summary>
    [HttpPost, ValidateInput(false)]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD12", CanWrite = true)]
    public async Task<JsonResult> SaveDoc(FENNOLIN.SL.Admin.DomainManagement.Document.DocSaveModel model)
    {
      // Request.Files holds the multipart uploads of this request. Attaching it here is how the
      // handler receives the file content along with the bound fields.
      model.Files = Request.Files;
      var result = await _mediator.Send(model);
      return Json(result, JsonRequestBehavior.AllowGet);
    }

    /// <summary>
    /// DocumentID is taken from the query string and named to RequestPropertyActionFilter before
    /// the details are fetched.
    /// </summary>
    [HttpGet, AllowGetValidateAntiforgeryToken]
    [RequestPropertyActionFilter(Documents = "DocumentID")]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD12", CanRead = true)]
    public async Task<JsonResult> GetDocument(FENNOLIN.SL.Admin.DomainManagement.DocumentDetails.Query querymodel)
    {
      var result = await _mediator.Send(querymodel);
      return Json(result, JsonRequestBehavior.AllowGet);
    }
  }
}
