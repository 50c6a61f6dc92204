/*
 * Attaches files picked from a cloud drive to a document list held by the client. Handle parses
 * the existing grid rows and the picked files from JSON. It downloads each picked file through
 * GetFileViaHttp and keeps the bytes in the session dictionary under "UploadAttach", keyed by a
 * new GUID that also becomes the row's DocUid. The response lists the existing rows first, then
 * the new ones, so a row can later be matched to its session bytes by DocUid.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.API.Common;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.User.Messages;
using MediatR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace FENNOLIN.SL.User.New
{
    public sealed class  AttachDropBoxDoc
    {
        public class Response : IRequest
        {
            public List<OBDocumentVM> DocList { get; set; }
        }
        /// <summary>
        /// Both properties hold JSON text: DropBoxFiles is an array of DropBox objects, and
        /// DocGridData is an array of the OBDocumentVM rows already in the grid.
        /// </summary>
        public class Model : IRequest<Response>
        {
            public string DropBoxFiles { get; set; }
            public string DocGridData { get; set; }
        }
        public class DropBox
        {
            public string Filename { get; set; }
            public string Link { get; set; }
        }
        public sealed class AttachCommandHandler : IRequestHandler<Model, Response>
        {
            public AttachCommandHandler()
            {

            }

            /// <summary>
            /// Reads, changes and writes back the session dictionary, so it needs a current HTTP
            /// context with session state; the downloads run synchronously inside this async
            /// method.
            /// </summary>
            public async Task<Response> Handle(Model model, CancellationToken cancellationToken)
            {
                Response response = new Response();
                Dictionary<string, byte[]> uploadSessions = null;

                // Reusing the dictionary from earlier calls in the same session keeps previously
                // attached files alongside the new ones.
                if (HttpContext.Current.Session["UploadAttach"] != null)
                {
                    uploadSessions = HttpContext.Current.Session["UploadAttach"] as Dictionary<string, byte[]>;
                }
                else
                {
                    uploadSessions = new Dictionary<string, byte[]>();
                }

                var oriDocumentVM = JsonConvert.DeserializeObject<List<OBDocumentVM>>(model.DocGridData);
                var droboxList = JsonConvert.DeserializeObject<List<DropBox>>(model.DropBoxFiles);

                List<OBDocumentVM> docList = new List<OBDocumentVM>();

                if (droboxList != null && droboxList.Any())
                {
                    foreach (var file in droboxList)
                    {
                        var currId = Guid.NewGuid().ToString();
                        // Sequence numbers only the new rows and starts at 1, not after the
                        // existing rows: three picked files get 1, 2 and 3, because Count is read
                        // before each Add.
                        docList.Add(new OBDocumentVM
                        {
                            Sequence = docList.Count + 1,
                            FileName = file.Filename,
                            DocType = FENNOLIN.Entity.Msg.DocTypes.ExtDoc,
                            DriveAccessType = DriveAccessType.DropBox,
                            DocUid = currId
                        });

                        // The id is a fresh GUID, so this normally adds a new entry; a rejected or
                        // failed download still stores null for that id, and its row is still
                        // returned.
                        if (uploadSessions.ContainsKey(currId))
                        {
                            uploadSessions[currId] = GetFileViaHttp(file.Link);
                        }
                        else
                        {
                            uploadSessions.Add(currId, GetFileViaHttp(file.Link));
                        }
                    }

                }
                
                // The dictionary is written back even when no files were picked, so the session
                // holds one after any call.
                HttpContext.Current.Session["UploadAttach"] = uploadSessions;

                response.DocList = new List<OBDocumentVM>();
                response.DocList.AddRange(oriDocumentVM);
                response.DocList.AddRange(docList);

                return response;
            }

            /// <summary>
            /// The hosts of the file links that the Dropbox chooser and the OneDrive picker return
            /// (and their subdomains): Dropbox's direct and download links, OneDrive's download links
            /// (personal accounts on onedrive.live.com, 1drv.com, livefilestore.com; work accounts
            /// on sharepoint.com).
            /// </summary>
            private static readonly string[] DriveHosts = { "dropbox.com", "dropboxusercontent.com", "1drv.com", "livefilestore.com", "onedrive.live.com", "sharepoint.com" };

            /// <summary>
            /// Downloads a picked file; a link that is not https on one of DriveHosts gives null.
            /// </summary>
            public static byte[] GetFileViaHttp(string url)
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri)
                    || uri.Scheme != Uri.UriSchemeHttps
                    || !DriveHosts.Any(h => uri.Host.Equals(h, StringComparison.OrdinalIgnoreCase) || uri.Host.EndsWith("." + h, StringComparison.OrdinalIgnoreCase)))
                {
                    return null;
                }

                try
                {
                    using (var client = new WebClient())
                    {
                        return client.DownloadData(uri);
                    }
                }
                catch (WebException webException)
                {
                    // Only a protocol error with HTTP status 460 becomes a GARTEVIOException with
                    // code 9001004; other web failures return null, and exceptions other than
                    // WebException propagate.
                    if (webException.Status == WebExceptionStatus.ProtocolError && ((System.Net.HttpWebResponse)webException.Response).StatusCode == (HttpStatusCode)460)
                    {
                        throw new GARTEVIOException(9001004, WelsaRix.Web.Localization.Global.GeneralError.GE9001004, true);
                    }

                    return null;
                }
            }
        }

    }
}
