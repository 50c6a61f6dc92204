/*
 * An MVC controller under the Annotation route prefix that passes each request to a MediatR
 * handler and returns the result as JSON, or as a PNG file for the image stream. Signature actions
 * first look up the signature folder through AnnotationSignatureFolderGet. SaveNewSignature also
 * creates the folder when none exists, then gathers every existing signature page by page before
 * sending the upload. Thumbnail and page-image actions build an Annotation.Images.Query with
 * either the MessageDocument or the XdocMessage image source. SaveAnnotationFile merges the
 * annotated pages into a TIFF and then saves that TIFF against the message.
 */
using ObdaTra.Attributes;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using MediatR;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace ObdaTra.Controllers
{
    [Authorize]
    [RoutePrefix("Annotation")]
    public class AnnotationController : Controller
    {
        private readonly IMediator _mediator;

        public AnnotationController(IMediator mediator)
        {
            _mediator = mediator;
        }

        #region Folders
        [HttpGet, Route("GetSignatureFolder")]
        public async Task<JsonResult> GetSignatureFolder()
        {

            var viewmodel = await _mediator.Send(new AnnotationSignatureFolderGet.Query());

            return Json(viewmodel);
        }

        [HttpPost, Route("CreateSignatureFolder")]
        public async Task<JsonResult> CreateSignatureFolder()
        {

            var viewmodel = await _mediator.Send(new AnnotationSignatureFolderCreate.Query());

            return Json(viewmodel);
        }

        /// <summary>
        /// The upload always targets a folder, reusing the existing one or creating it first, so
        /// the handler receives a FolderID either way.
        /// </summary>
        [HttpPost, Route("SaveNewSignature")]
        public async Task<JsonResult> SaveNewSignature(AnnotationSignatureUpload.Query query)
        {
            var viewmodel = new AnnotationSignatureUpload.Model();
            var folderResp = await _mediator.Send(new AnnotationSignatureFolderGet.Query());

            // A null or empty FolderId means no folder exists yet, so a create is sent and its
            // returned FolderId is used instead.
            if (!string.IsNullOrEmpty(folderResp.FolderId))
            {
                query.FolderID = folderResp.FolderId;
            }
            else
            {
                AnnotationSignatureFolderCreate.Model _resp = await _mediator.Send(new AnnotationSignatureFolderCreate.Query());
                query.FolderID = _resp.FolderId;
            }

            // Every existing signature is collected from all pages, not just the first, and
            // attached to the upload query before it is sent.
            query.ExistingSignature = await GetAllSignatureList(query.FolderID);
            viewmodel = await _mediator.Send(query);
            return Json(viewmodel);
        }

        [HttpGet, Route("GetSignatureList")]
        public async Task<JsonResult> GetSignatureList(AnnotationSignature.Query query)
        {
            var viewmodel = new AnnotationSignature.Model();
            var folderResp = await _mediator.Send(new AnnotationSignatureFolderGet.Query());

            // Without a folder, the empty model is returned with FolderExist left at its default,
            // which lets the client tell "no folder" apart from "folder with no signatures".
            if (!string.IsNullOrEmpty(folderResp.FolderId))
            {
                query.FolderId = folderResp.FolderId;

                // The client's paging fields in the query pass through unchanged; only FolderId is
                // replaced with the server-side folder.
                viewmodel = await _mediator.Send(query); 
                viewmodel.FolderExist = true;
            }

            return Json(viewmodel);
        }

        [HttpGet, Route("GetAllSignatureList")]
        public async Task<JsonResult> GetAllSignatureList()
        {
            var viewmodel = new AnnotationSignature.Model();
            var folderResp = await _mediator.Send(new AnnotationSignatureFolderGet.Query());

            if (!string.IsNullOrEmpty(folderResp.FolderId))
            {
                // All pages are gathered here, so Total is the count of records actually collected
                // rather than the handler's reported total.
                viewmodel.Records = await GetAllSignatureList(folderResp.FolderId);

                viewmodel.Total = viewmodel.Records.Count();
                viewmodel.FolderExist = true;
            }

            return Json(viewmodel);
        }
        #endregion

        #region Signature
        [HttpGet, Route("GetSignatureBase64String")]
        [RequestPropertyActionFilter(Documents = "DocumentID")]
        public async Task<JsonResult> GetSignatureBase64String(AnnotationSignatureImageGet.Query query)
        {
            AnnotationSignatureImageGet.Model viewmodel = await _mediator.Send(query);

            return Json(viewmodel);
        }

        [HttpGet, Route("GetSignatureImageStream")]
        [RequestPropertyActionFilter(Documents = "DocumentID")]
        public async Task<FileResult> GetSignatureImageStream(AnnotationSignatureImageStreamGet.Query query)
        {
            AnnotationSignatureImageStreamGet.Model viewmodel = await _mediator.Send(query);

            // The image is always served with content type image/png, whatever format the handler
            // produced.
            return File(viewmodel.ImageStream, "image/png");
        }

        [HttpPost, Route("DeleteSignatureImage")]
        [RequestPropertyActionFilter(Documents = "DocumentID")]
        public async Task<JsonResult> DeleteSignatureImage(AnnotationSignatureDelete.Query query)
        {
            AnnotationSignatureDelete.Model viewmodel = await _mediator.Send(query);

            return Json(viewmodel);
        }
        #endregion

        #region Thumbnails/Pages
        [HttpGet, Route("GetThumbnails")]
        [RequestPropertyActionFilter(Documents = "DocumentId")]
        public async Task<JsonResult> RetrieveThumbnails(Annotation.Index.AnnotateNewMsgModel model)
        {
            // Differs from RetrieveImage only in that Page is null here rather than taken from the
            // model. DeselectedPages arrives as a JSON array string: "[2,5]" becomes the list {2,
            // 5}, a null or empty string becomes an empty list, and malformed JSON makes
            // JsonConvert throw.
            Annotation.Images.Query query = new Annotation.Images.Query
            {
                Name = model.Name,
                DocUid = model.DocUid,
                DocumentId = model.DocumentId,
                DocTypes = model.DocTypes,
                Page = null,
                AnnotationImageSrc = FENNOLIN.SL.Common.Annotation.AnnotationImageSrc.MessageDocument,
                MessageId = model.MessageId,
                DeselectedPageList = string.IsNullOrEmpty(model.DeselectedPages) ? new List<int>() : JsonConvert.DeserializeObject<List<int>>(model.DeselectedPages)
            };

            Annotation.Images.Model _viewModel = await _mediator.Send(query);

            return Json(_viewModel);
        }

        [HttpGet, Route("RetrieveImage")]
        [RequestPropertyActionFilter(Documents = "DocumentId")]
        public async Task<JsonResult> RetrieveImage(Annotation.Index.AnnotateNewMsgModel model)
        {
            Annotation.Images.Query query = new Annotation.Images.Query
            {
                Name = model.Name,
                DocUid = model.DocUid,
                DocumentId = model.DocumentId,
                DocTypes = model.DocTypes,
                Page = model.Page,
                AnnotationImageSrc = FENNOLIN.SL.Common.Annotation.AnnotationImageSrc.MessageDocument,
                MessageId = model.MessageId,
                DeselectedPageList = string.IsNullOrEmpty(model.DeselectedPages) ? new List<int>() : JsonConvert.DeserializeObject<List<int>>(model.DeselectedPages)
            };

            Annotation.Images.Model _viewModel = await _mediator.Send(query);

            return Json(_viewModel);
        }

        [HttpGet, Route("RetrieveThumbnailsMsgViewer")]
        [RequestPropertyActionFilter(Messages = "MessageId")]
        public async Task<JsonResult> RetrieveThumbnailsMsgViewer(Annotation.Index.AnnotateMsgViewerModel model)
        {
            // The message-viewer variant passes MessageId as DocUid and uses the XdocMessage
            // source; DocumentId, DocTypes, MessageId and the deselected pages are left unset.
            Annotation.Images.Query query = new Annotation.Images.Query
            {
                Name = model.Name,
                DocUid = model.MessageId,
                Page = null,
                AnnotationImageSrc = FENNOLIN.SL.Common.Annotation.AnnotationImageSrc.XdocMessage
            };
            Annotation.Images.Model _viewModel = await _mediator.Send(query);

            return Json(_viewModel);
        }

        [HttpGet, Route("RetrieveImageMsgViewer")]
        [RequestPropertyActionFilter(Messages = "MessageId")]
        public async Task<JsonResult> RetrieveImageMsgViewer(Annotation.Index.AnnotateMsgViewerModel model)
        {
            Annotation.Images.Query query = new Annotation.Images.Query
            {
                Name = model.Name,
                DocUid = model.MessageId,
                Page = model.Page,
                AnnotationImageSrc = FENNOLIN.SL.Common.Annotation.AnnotationImageSrc.XdocMessage
            };
            Annotation.Images.Model _viewModel = await _mediator.Send(query);

            return Json(_viewModel);
        }
        #endregion

        #region Annotation File
        [HttpPost, Route("SaveAnnotationFile")]
        public async Task<JsonResult> SaveAnnotationFile(MergeAnnotatePages.Query query)
        {
            var viewModel = new AnnotationSaveMsgDoc.Model();

            // The merge must run first, because its SavedTiffFilePath is the input to the save
            // step.
            MergeAnnotatePages.Model mergedImgRes = await _mediator.Send(query);

            // The save step is sent only when the merge returns a TIFF path. Otherwise the blank
            // model is returned with IsSuccess not set.
            if (mergedImgRes != null && !string.IsNullOrEmpty(mergedImgRes.SavedTiffFilePath)) {
                // The user context is resolved at request time from DependencyResolver. Its
                // FxUserID entry must be a numeric string, or long.Parse throws. The merge query's
                // DocUid is sent as the MessageId.
                var authUserCtx = DependencyResolver.Current.GetService<IAuthUserContext>();
                viewModel = await _mediator.Send(new AnnotationSaveMsgDoc.Query
                {
                    MessageId = query.DocUid,
                    SavedTiffFilePath = mergedImgRes.SavedTiffFilePath,
                    TransactId = query.TransactId,
                    UserId = long.Parse(authUserCtx["FxUserID"]),
                    DelegatorId = query.DelegatorId
                });

                // IsSuccess is set here after the save returns, overwriting whatever the handler
                // put in it.
                viewModel.IsSuccess = true;
            }

            return Json(viewModel);
        }

        [HttpPost, Route("UpdateNewDocListBinary")]
        public async Task<JsonResult> UpdateNewDocListBinary(UpdateNewDocListBinary.Query query)
        {
            var viewmodel = await _mediator.Send(query);

            return Json(viewmodel);
        }

        [HttpPost, Route("MergeAnnotatePages")]
        public async Task<JsonResult> MergeAnnotatePages(MergeAnnotatePages.Query query)
        {
            var viewmodel = await _mediator.Send(query);

            return Json(viewmodel);
        }

        [HttpPost, Route("RemoveTempFile")]
        [ExcludeAntiForgeryToken]
        public async Task<JsonResult> RemoveTempFile(RemoveTempFile.Query query)
        {
            var viewmodel = await _mediator.Send(query);

            return Json(viewmodel);
        }
        #endregion

        #region Utilities
        private JsonResult Json<T>(T viewmodel)
        {
            // AllowGet is needed for the HttpGet routes, since MVC otherwise refuses to return
            // JSON for GET requests. MaxJsonLength is raised to int.MaxValue so large payloads do
            // not exceed the serializer's default limit.
            var jsonResult = Json((object)viewmodel, JsonRequestBehavior.AllowGet);
            jsonResult.MaxJsonLength = int.MaxValue;
            jsonResult.ContentType = "application/json";

            return jsonResult;
        }

        /// <summary>
        /// Fetches signature pages recursively, starting at page 1 and appending each page to the
        /// same results list. Example: with Total 25 and 10 records per page, pages 1, 2 and 3
        /// bring the count to 10, 20 and 25, and recursion stops after page 3.
        /// </summary>
        private async Task<List<AnnotationSignature.Record>> GetAllSignatureList(string folderId, int page = 1, List<AnnotationSignature.Record> results = null)
        {
            if (results == null)
            {
                results = new List<AnnotationSignature.Record>();
            }

            var viewmodel = await _mediator.Send(new
                AnnotationSignature.Query { FolderId = folderId, Page = page }
            );

            // A null response ends the paging, and whatever was collected so far is returned.
            if (viewmodel == null)
            {
                return results;
            }

            int total = (int)viewmodel.Total;
            results.AddRange(viewmodel.Records);

            // Paging continues only while fewer records than Total have been collected. The Any
            // check also stops it when a page comes back empty, which prevents endless recursion
            // if the reported Total exceeds the records the handler delivers.
            if (total > results.Count && viewmodel.Records.Any())
            {
                results = await GetAllSignatureList(folderId, page + 1, results);
            }

            return results;
        }
        #endregion
    }
}
