using FENNOLIN.SL.Common;
using MediatR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace FENNOLIN.SL.User.New.AddCloudAttachment
{
    /// <summary>
    /// Files picked from a cloud drive added to the new message's attachments: the one request
    /// the page sends for every drive (it replaced AttachDropBoxDoc and OneDrive, whose routes
    /// are kept as ...Bak). Each file is downloaded into the upload session as those do.
    /// </summary>
    public class Query : IRequest<OneDrive.Response>
    {
        public DriveAccessType DriveAccessType { get; set; }
        public string DocGridData { get; set; }
        public OneDrive.OneDriveModel[] Files { get; set; }
    }

    public sealed class QueryHandler : IRequestHandler<Query, OneDrive.Response>
    {
        public async Task<OneDrive.Response> Handle(Query request, CancellationToken cancellationToken)
        {
            var uploadSessions = HttpContext.Current.Session["UploadAttach"] as Dictionary<string, byte[]> ?? new Dictionary<string, byte[]>();

            var docList = JsonConvert.DeserializeObject<List<OBDocumentVM>>(request.DocGridData);
            var added = new List<OBDocumentVM>();

            foreach (var file in request.Files ?? new OneDrive.OneDriveModel[0])
            {
                var currId = Guid.NewGuid().ToString();
                added.Add(new OBDocumentVM
                {
                    Sequence = added.Count + 1,
                    FileName = file.FileName,
                    DocType = FENNOLIN.Entity.Msg.DocTypes.ExtDoc,
                    DriveAccessType = request.DriveAccessType,
                    DocUid = currId
                });
                uploadSessions[currId] = AttachDropBoxDoc.AttachCommandHandler.GetFileViaHttp(file.FilePath);
            }

            HttpContext.Current.Session["UploadAttach"] = uploadSessions;

            docList.AddRange(added);
            return new OneDrive.Response { DocList = docList };
        }
    }
}
