/*
 * Renders the document folder page for a signed-in user. The action records the navigation link in
 * session and reads the upload permission setting from the user context. It passes that flag, with
 * the folder id and name, into the view model.
 */
using System.Web.Mvc;
using FENNOLIN.SL.Common;
using static FENNOLIN.SL.User.Documents.UDoc;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;

namespace ObdaTra.Areas.User.Controllers
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("Doc")]
    [Route("{action}")]
    public class DocController : Controller
    {
        private readonly IAuthUserContext _authUserContext;

        public DocController(IAuthUserContext authUserContext)
        {
            _authUserContext = authUserContext;
        }
        [Route(Name = "DocGetDocFolder")]
        public ActionResult Index(string id, string name, string linkID)
        {
            Session["LinkID"] = linkID;

            // The setting arrives as a raw value and is turned into the AllowDocUpload flag below.
            var docAllowUploadFiles = _authUserContext["DOC.CTRL.USER.UPLOAD.ALLOW"];

            var viewName = "Index";

            var responseModel = new FENNOLIN.SL.User.Documents.UDoc.Model();
            responseModel.FolderId = id;
            responseModel.FolderName = name;
            responseModel.AllowDocUpload = ConversionUtils.ToBoolean(docAllowUploadFiles);

            return View(viewName, responseModel);

        }
    }
}
