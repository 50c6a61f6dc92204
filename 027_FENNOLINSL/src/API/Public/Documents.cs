using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Log;
using log4net;
using MediatR;

namespace FENNOLIN.SL.API.Public
{
    /// <summary>
    /// The public API's documents (api/document/...): the cover pages, the API user's document
    /// folders and their documents, a document made from an uploaded file, and deleting one; all
    /// through the SDK manager, acting as the API user.
    /// </summary>
    public sealed class Documents :
        IRequestHandler<ListCoverPageRequestModel, ResponseModel<List<CoverPageResponseModel>>>,
        IRequestHandler<ListDocumentFolderRequestModel, ResponseModel<ListDocumentFolderResponseModel>>,
        IRequestHandler<ListDocumentRequestModel, ResponseModel<ListDocumentResponseModel>>,
        IRequestHandler<CreateDocumentRequestModel, ResponseModel<string>>,
        IRequestHandler<DeleteDocumentRequestModel, ResponseModel<string>>
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(Documents));
        private readonly ISDKManager _manager;

        public Documents(ISDKManager manager)
        {
            _manager = manager;
        }

        public Task<ResponseModel<List<CoverPageResponseModel>>> Handle(ListCoverPageRequestModel request, CancellationToken cancellationToken)
        {
            return PubApiResponse.Run(_log, "Get cover pages successful.",
                () => _manager.GetCoverPageList().Select(name => new CoverPageResponseModel { Name = name }).ToList());
        }

        public Task<ResponseModel<ListDocumentFolderResponseModel>> Handle(ListDocumentFolderRequestModel request, CancellationToken cancellationToken)
        {
            return PubApiResponse.Run(_log, "Get document folders successful.", () =>
            {
                var page = request.Pagination ?? new PubListRequest();
                var records = PubApiResponse.Page(_manager.GetDocumentFolders_Pagination(page.MaxResult, page.Page, page.Search), page,
                    row => new DocumentFolderResponseModel { FolderID = Convert.ToInt64(row["xID"]), FolderName = Convert.ToString(row["xName"]) },
                    out var pagination);
                return new ListDocumentFolderResponseModel { Pagination = pagination, Records = records };
            });
        }

        public Task<ResponseModel<ListDocumentResponseModel>> Handle(ListDocumentRequestModel request, CancellationToken cancellationToken)
        {
            return PubApiResponse.Run(_log, "Get documents successful.", () =>
            {
                var page = request.Pagination ?? new PubListRequest();
                var records = PubApiResponse.Page(_manager.GetDocuments_Pagination(Convert.ToInt32(request.FolderID), page.MaxResult, page.Page, page.Search), page,
                    row => new DocumentResponseModel { DocumentID = Convert.ToInt64(row["xID"]), DocumentName = Convert.ToString(row["xName"]) },
                    out var pagination);
                return new ListDocumentResponseModel { Pagination = pagination, Records = records };
            });
        }

        /// <summary>
        /// The file was sent to api/upload first: its stored name is mapped into the temporary
        /// document store as a message's documents are, and removed from there afterwards. The new
        /// document's ID comes back.
        /// </summary>
        public Task<ResponseModel<string>> Handle(CreateDocumentRequestModel request, CancellationToken cancellationToken)
        {
            return PubApiResponse.Run(_log, "Create document successful.", () =>
            {
                IGlobalManager globalManager = BP.ProviderBP.CreateGlobalManager();
                var path = globalManager.MapTempDocPath(request.UploadedFileName);
                try
                {
                    var document = new Document
                    {
                        FolderID = Convert.ToInt32(request.FolderID),
                        DocName = request.DocumentName,
                        DocTypeID = (int)Helper.ValidateDocumentType(request.Type),
                        VisibilityID = (int)Helper.ValidateVisibility(request.Visibility),
                        FileName = request.UploadedFileName,
                        DocFileExt = Path.GetExtension(request.UploadedFileName),
                        FileBytes = globalManager.RetrieveTempDoc(path)
                    };
                    _manager.SaveDocument(document);
                    return document.DocumentID.ToString();
                }
                finally
                {
                    if (globalManager.CheckIfTempDocExists(path))
                    {
                        globalManager.DeleteTempDoc(path);
                    }
                }
            });
        }

        public Task<ResponseModel<string>> Handle(DeleteDocumentRequestModel request, CancellationToken cancellationToken)
        {
            return PubApiResponse.Run(_log, "Delete document successful.", () =>
            {
                _manager.DeleteDocument(Convert.ToInt64(request.DocumentID), Convert.ToInt32(request.FolderID));
                return "OK";
            });
        }
    }

    /// <summary>
    /// The answer of a public API handler: "success" with the work's result, or "error" with the
    /// shared message of a GARTEVIOException's code (INTERNAL_ERROR for any other failure, whose
    /// details go to the logs only).
    /// </summary>
    internal static class PubApiResponse
    {
        public static Task<ResponseModel<T>> Run<T>(ILog log, string done, Func<T> work)
        {
            var response = new ResponseModel<T>();
            try
            {
                response.Data = work();
                response.Status = "success";
                response.Message = done;
            }
            catch (GARTEVIOException ex)
            {
                log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                response.Status = "error";
                response.Message = PubAPIErrorHandler.GetErrorMessage(ex);
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                response.Status = "error";
                response.Message = "INTERNAL_ERROR";
            }
            return Task.FromResult(response);
        }

        /// <summary>
        /// One page of a paged list: each row is a column dictionary that repeats xTotal, the count
        /// of every match; more pages follow while the total passes Page * MaxResult (Page counts
        /// from 1).
        /// </summary>
        public static List<T> Page<T>(IEnumerable<object> rows, PubListRequest request, Func<IDictionary<string, object>, T> map, out PubPagination pagination)
        {
            var records = new List<T>();
            int total = 0;
            foreach (IDictionary<string, object> row in rows)
            {
                records.Add(map(row));
                if (total == 0)
                {
                    total = Convert.ToInt32(row["xTotal"]);
                }
            }
            pagination = new PubPagination { Total = total, HasMorePage = total > request.Page * request.MaxResult, Page = request.Page, PerPage = request.MaxResult };
            return records;
        }
    }
}
