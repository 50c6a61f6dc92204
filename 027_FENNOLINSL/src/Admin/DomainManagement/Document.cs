/*
 * Serves the domain document pages. Each nested class pairs a MediatR request with the model it
 * answers, and the handlers convert the page's string ids into numbers before calling the
 * retrieval or admin manager. Document covers the folder list and the save, delete and move
 * commands. FolderGrid and DocumentGrid page whole result lists in memory, and DocumentDetails
 * returns one document with its file bytes removed. Folder ids are handled as ints, and document
 * and domain ids as longs, throughout.
 */
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Doc;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    /// <summary>
    /// Domain document folders and the documents in them (Manage > Folder): the page, and the
    /// save, delete and move commands, through the admin manager.
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Tells the delete handler whether DeleteRecords.Ids are folder ids (converted to int) or
        /// document ids (converted to long).
        /// </summary>
        public enum DeleteType { Folder, Document }

        public class Query : IRequest<Model>
        {
            public string DomainId { get; set; }
        }

        public class Model
        {
            public string DomainId { get; set; }
            /// <summary>
            /// Starts as an empty list, so a new Model has no null Folders; the query handler
            /// replaces it with the domain's folders.
            /// </summary>
            public List<Folder> Folders { get; set; } = new List<Folder>();
        }

        public class DeleteRecords : IRequest
        {
            public DeleteType DeleteType { get; set; }
            public string[] Ids { get; set; }
        }

        /// <summary>
        /// Folder ids plus a domain id, passed together to MoveDocFolderList.
        /// </summary>
        public class MoveFolderRecords : IRequest
        {
            public string[] Ids { get; set; }
            public string DomainId { get; set; }
        }

        /// <summary>
        /// Document ids plus the target FolderID, which is converted to int for MoveDocList.
        /// </summary>
        public class MoveDocRecords : IRequest
        {
            public string[] Ids { get; set; }
            public string FolderID { get; set; }
        }

        /// <summary>
        /// Serves as both the request and its own response: the handler fills in FolderID and
        /// returns the same instance.
        /// </summary>
        public class FolderSaveModel : IRequest<FolderSaveModel>
        {
            public string FolderID { get; set; }
            public string FolderName { get; set; }
            public string ParentFolderID { get; set; }
            public string VisibilityID { get; set; }
            public string DomainId { get; set; }
        }

        public class DocSaveModel : IRequest<DocSaveModel>
        {
            public string DocumentID { get; set; }
            public string FolderID { get; set; }
            public string DocName { get; set; }
            public string Desc { get; set; }
            public string VisibilityID { get; set; }
            public string DomainId { get; set; }
            /// <summary>
            /// Only the first posted file is read. A null or empty collection saves the document
            /// without setting any file fields.
            /// </summary>
            public HttpFileCollectionBase Files { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval) { _objRetrieval = objRetrieval; }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // Task.FromResult wraps the synchronous lookup; the folders come from
                // GetDomainDocumentFolderByDmn for the domain id as a long.
                return await Task.FromResult(new Model
                {
                    DomainId = request.DomainId,
                    Folders = _objRetrieval.GetDomainDocumentFolderByDmn(request.DomainId.ConvertToLong())
                });
            }
        }

        /// <summary>
        /// One handler class serves all five commands; MediatR picks each Handle overload by the
        /// request type.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<DeleteRecords>, IRequestHandler<MoveFolderRecords>, IRequestHandler<MoveDocRecords>,
            IRequestHandler<FolderSaveModel, FolderSaveModel>, IRequestHandler<DocSaveModel, DocSaveModel>
        {
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager) { _adminManager = adminManager; }

            public async Task Handle(DeleteRecords request, CancellationToken cancellationToken)
            {
                // Each id is converted one by one; a null Ids array makes Select throw
                // ArgumentNullException.
                if (request.DeleteType == DeleteType.Folder)
                    _adminManager.DeleteDocFolderList(request.Ids.Select(id => id.ConvertToInt()).ToList());
                else
                    _adminManager.DeleteDocList(request.Ids.Select(id => id.ConvertToLong()).ToList());
                // The manager calls are synchronous; awaiting a completed task only gives the
                // async method something to await.
                await Task.CompletedTask;
            }

            public async Task Handle(MoveFolderRecords request, CancellationToken cancellationToken)
            {
                // All folder ids go in one list call together with the domain id, so the move is
                // handed over as a single batch.
                _adminManager.MoveDocFolderList(request.Ids.Select(id => id.ConvertToInt()).ToList(), request.DomainId.ConvertToLong());
                await Task.CompletedTask;
            }

            public async Task Handle(MoveDocRecords request, CancellationToken cancellationToken)
            {
                _adminManager.MoveDocList(request.Ids.Select(id => id.ConvertToLong()).ToList(), request.FolderID.ConvertToInt());
                await Task.CompletedTask;
            }

            /// <summary>
            /// A folder without an ID is new; the saved ID is handed back.
            /// </summary>
            public async Task<FolderSaveModel> Handle(FolderSaveModel request, CancellationToken cancellationToken)
            {
                // Folders saved here are always marked as domain folders and editable, whatever
                // the page sent.
                var folder = new Folder
                {
                    FolderID = request.FolderID.ConvertToInt(),
                    FolderName = request.FolderName,
                    ParentFolderID = request.ParentFolderID.ConvertToInt(),
                    VisibilityID = request.VisibilityID.ConvertToInt(),
                    IsDomainFolder = true,
                    IsEditable = true
                };
                // The saved result is written back as text into the same request, so a result of
                // 42 becomes FolderID "42".
                request.FolderID = _adminManager.SaveDocFolder(folder).ToString();
                return await Task.FromResult(request);
            }

            /// <summary>
            /// The first uploaded file, if any, becomes the document's content.
            /// </summary>
            public async Task<DocSaveModel> Handle(DocSaveModel request, CancellationToken cancellationToken)
            {
                // The file fields are filled in below only when a file was posted.
                var doc = new Entity.Doc.Document
                {
                    DocumentID = request.DocumentID.ConvertToLong(),
                    FolderID = request.FolderID.ConvertToInt(),
                    DomainID = request.DomainId.ConvertToLong(),
                    DocName = request.DocName,
                    Desc = request.Desc.NullToString(),
                    VisibilityID = request.VisibilityID.ConvertToInt(),
                    IsDomainDoc = true
                };
                if (request.Files != null && request.Files.Count > 0)
                {
                    var file = request.Files[0];
                    // Reads exactly ContentLength bytes; disposing the BinaryReader also closes
                    // the upload's InputStream.
                    using (var reader = new BinaryReader(file.InputStream))
                        doc.FileBytes = reader.ReadBytes(file.ContentLength);
                    // Path.GetFileName keeps only the last segment of the name the browser sent:
                    // C:\docs\plan.pdf gives plan.pdf, and GetExtension then gives .pdf with its
                    // dot.
                    doc.FileName = Path.GetFileName(file.FileName);
                    doc.DocFileExt = Path.GetExtension(file.FileName);
                    doc.SizeBytes = file.ContentLength;
                }
                _adminManager.SaveDocument(doc);
                return await Task.FromResult(request);
            }
        }
    }

    /// <summary>
    /// The folders of a domain's document tree, as the folder grid pages them.
    /// </summary>
    public class FolderGrid
    {
        public class Query : Pagination, IRequest<Model>
        {
            public string DomainId { get; set; }
        }

        public class Model : Pagination
        {
            /// <summary>
            /// Rows are plain objects because they are passed through from GetDmnDocFolderDt as
            /// they come.
            /// </summary>
            public IEnumerable<object> Records { get; set; } = Enumerable.Empty<object>();
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;

            public QueryHandler(IGridRetrieval gridRetrieval) { _gridRetrieval = gridRetrieval; }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // All folder rows are fetched and counted first, and then one page is cut from
                // them. With 25 rows, Skip 20 and Take 10 give rows 21 to 25 and a Total of 25. A
                // null Skip starts at 0, and a null Take returns every row.
                var rows = _gridRetrieval.GetDmnDocFolderDt(request.DomainId.ConvertToLong()).ToList();
                return await Task.FromResult(new Model
                {
                    Skip = request.Skip, Take = request.Take, Total = rows.Count,
                    Records = rows.Skip(request.Skip ?? 0).Take(request.Take ?? rows.Count).ToList()
                });
            }
        }
    }

    /// <summary>
    /// The documents of one folder, paged.
    /// </summary>
    public class DocumentGrid
    {
        public class Query : Pagination, IRequest<Model>
        {
            public string FolderID { get; set; }
        }

        public class Model : Pagination
        {
            public IEnumerable<Entity.Doc.Document> Records { get; set; } = Enumerable.Empty<Entity.Doc.Document>();
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval) { _objRetrieval = objRetrieval; }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // Paged the same way as FolderGrid: Total is the folder's full document count, and
                // a null Skip or Take means 0 or all documents.
                var docs = _objRetrieval.GetDocListByFolder(request.FolderID.ConvertToInt());
                return await Task.FromResult(new Model
                {
                    Skip = request.Skip, Take = request.Take, Total = docs.Count,
                    Records = docs.Skip(request.Skip ?? 0).Take(request.Take ?? docs.Count).ToList()
                });
            }
        }
    }

    /// <summary>
    /// One document's details, without its content.
    /// </summary>
    public class DocumentDetails
    {
        public class Query : IRequest<Entity.Doc.Document>
        {
            public string DocumentID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Entity.Doc.Document>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval) { _objRetrieval = objRetrieval; }

            public async Task<Entity.Doc.Document> Handle(Query request, CancellationToken cancellationToken)
            {
                var doc = _objRetrieval.GetDocument(request.DocumentID.ConvertToLong());
                // Only the loaded instance's FileBytes is cleared; when GetDocument gives null,
                // the handler returns null.
                if (doc != null) doc.FileBytes = null;
                return await Task.FromResult(doc);
            }
        }
    }
}
