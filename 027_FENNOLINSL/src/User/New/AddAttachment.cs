/*
 * Uploads posted files to temporary storage as a MediatR request, adds them to the session's
 * attachment list, and returns the document grid with one new attachment row per file. The grid
 * arrives as JSON, new rows are numbered after the existing ones, and the result puts
 * email-template attachments ahead of all other rows. The session list is written back before the
 * model is returned.
 */
namespace FENNOLIN.SL.User.New
{
    using FENNOLIN.SL.Common;
    using FENNOLIN.Entity.Msg;
    using FENNOLIN.SL.Context;
    using MediatR;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web;
    using FENNOLIN.SL.Extension;

    public class AddAttachment
    {
        public class Query : IRequest<Model>
        {
            public HttpFileCollectionBase Files { get; set; }
            public string DocGridData { get; set; }
            public bool CheckAllowFileUpload { get; set; } = true;

        }

        public class Model
        {
            public List<OBDocumentVM> DocList { get; set; }
        }

        public class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IAuthUserContext authUserContext)
            {
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query query, CancellationToken cancellationToken)
            {
                // A JSON "null" grid yields null, so the fallback gives an empty list to append
                // to.
                var docList = JsonConvert.DeserializeObject<List<OBDocumentVM>>(query.DocGridData) ?? new List<OBDocumentVM>();

                // The session list carries uploads across requests in the same session, so each
                // call adds to what earlier calls stored.
                List<CFileAttachment> fileAdd = HttpContext.Current.Session["FileAttachment"] as List<CFileAttachment> ?? new List<CFileAttachment>();

                var data = FileHelper.UploadToTemp(query.Files, false);
                if (data != null && data.Any())
                {
                    fileAdd.AddRange(data);
                    foreach (var item in data)
                    {
                        // Count is read after each earlier add, so with 2 existing rows two
                        // uploads get sequences 3 and 4.
                        docList.Add(new OBDocumentVM
                        {
                            Sequence = docList.Count + 1,
                            FileName = item.Name,
                            DocType = DocTypes.Attachment,
                            DocUid = item.Id,
                            EncryptedFilePath = FileHelper.EncryptFilePath(item.Path)
                        });
                    }
                }

                // Template rows come first and the rest follow, each group ordered by sequence;
                // OrderBy is stable, so equal sequences keep their grid order.
                var sortedDocList = new List<OBDocumentVM>();
                var sortedDocListAddedFromEmailTemplate = docList.Where(x => x.DocType == DocTypes.TemplateEmailAttachment).OrderBy(x => x.Sequence).ToList();
                sortedDocList.AddRange(sortedDocListAddedFromEmailTemplate);
                var sortedDocListNotAddedFromEmailTemplate = docList.Where(x => x.DocType != DocTypes.TemplateEmailAttachment).OrderBy(x => x.Sequence).ToList();
                sortedDocList.AddRange(sortedDocListNotAddedFromEmailTemplate);

                // Writing the list back is needed when the session held none and a new list was
                // created above.
                HttpContext.Current.Session["FileAttachment"] = fileAdd;
                return new Model() { DocList = new List<OBDocumentVM>(sortedDocList) };
            }
        }
    }
}
