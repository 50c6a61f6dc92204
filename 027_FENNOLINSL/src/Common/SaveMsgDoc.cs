/*
 * Handles the server side of editing message attachments page by page, coordinating through
 * ASP.NET session dictionaries keyed by document UID. MergeAnnotatePages turns posted page images
 * into one TIFF and records its path under UpdatedAnnotateDocSession. UpdateNewDocListBinary then
 * moves those paths into the FileAttachment list and ServerDocSession, drops the
 * UpdatedAnnotateDocSession and RenderedDocSession entries, and rewrites the grid rows as TIFF
 * images. AnnotationSaveMsgDoc instead stores a merged file on a message and deletes it
 * afterwards, and RemoveTempFile discards rendered files that are no longer referenced. Files on
 * disk are deleted as their session entries are replaced or removed, so session state and disk
 * must be changed together.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.SL.Extension;
using static FENNOLIN.SL.User.Messages.RetrieveImage;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

namespace FENNOLIN.SL.Common
{
	#region Save Msg Doc
	public class AnnotationSaveMsgDoc
	{
		#region DTO
		public class Model : IRequest
		{
			public bool IsSuccess { get; set; }
		}
		#endregion

		#region Query
		public class Query : IRequest<Model>
		{
			public string MessageId { get; set; }
			public string SavedTiffFilePath { get; set; }
			public string TransactId { get; set; }
			public long UserId { get; set; }
			public long DelegatorId { get; set; }
		}
		#endregion

		#region Handler
		public sealed class QueryHandler : IRequestHandler<Query, Model>
		{
			private readonly IMsgManager _msgMgr;

			public QueryHandler(IMsgManager msgMgr)
			{
				_msgMgr = msgMgr;
			}

			public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
			{
				if (string.IsNullOrEmpty(request.MessageId) || string.IsNullOrEmpty(request.SavedTiffFilePath))
				{
					throw new Exception("Invalid Parameter!");
				}

				var msgId = request.MessageId.ConvertToLong();

				var savedLocation = request.SavedTiffFilePath;

				// only files merged for this session may be saved to the message
				var editedDocumentValues = HttpContext.Current.Session["UpdatedAnnotateDocSession"] as Dictionary<string, string>;
				// A null map, meaning nothing was merged in this session, is rejected the same
				// way. UpdateNewDocListBinary removes entries from this map, so a path it has
				// already processed no longer passes this check.
				if (editedDocumentValues == null || !editedDocumentValues.ContainsValue(savedLocation))
				{
					throw new Exception("Invalid Parameter!");
				}

				// The file must be read before SaveAnnotatedFile and the cleanup below, because
				// the cleanup deletes it, so this order has to stay.
				var fileContent = System.IO.File.ReadAllBytes(savedLocation);

				_msgMgr.SaveAnnotatedFile(
					msgId,
					fileContent,
					request.UserId,
					request.DelegatorId
				);

                Model model = new Model();
				model.IsSuccess = true;

				var serverDocSession = HttpContext.Current.Session["ServerDocSession"] as Dictionary<string, string>;
				// TransactId must not be null here: whenever the session map exists,
				// Dictionary.ContainsKey throws ArgumentNullException for a null key.
				if (serverDocSession != null && serverDocSession.ContainsKey(request.TransactId))
				{
					serverDocSession.Remove(request.TransactId);
				}

				// remove export from xdoc session
				Helpers.DeleteXDocBinarySession(request.TransactId);
				// delete file
				Annotation.Helpers.DeleteFile(savedLocation, "Save xDoc for MessageId: " + request.MessageId + ", TransactId: " + request.TransactId);

				return await Task.FromResult(model);
			}
		}
		#endregion
	}
	#endregion

	#region Update Document list Docs
	public class UpdateNewDocListBinary
	{
		#region DTO
		public class Model : IRequest
		{
			public bool IsSuccess { get; set; }
			public List<OBDocumentVM> DocList { get; set; }
		}
		#endregion

		#region Query
		public class Query : IRequest<Model>
		{
			public string DocGridData { get; set; }
		}
		#endregion

		#region Handler
		public sealed class QueryHandler : IRequestHandler<Query, Model>
		{
			private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(QueryHandler));
			public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
			{
				log.Debug($"[UpdateNewDocListBinary START]");
                try {
                    // A DocGridData of JSON null deserialises to null and becomes an empty list,
                    // so the handler returns an empty DocList. The three session lookups likewise
                    // fall back to empty collections when their key is missing.
                    var docData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<OBDocumentVM>>(request.DocGridData) ?? new List<OBDocumentVM>();

                    // UpdatedAnnotateDocSession and RenderedDocSession are edited in place below.
                    // When either was missing, its empty fallback is never written back to
                    // session, unlike FileAttachment, which is stored after each matching row.
                    var updatedDocumentMapping = HttpContext.Current.Session["UpdatedAnnotateDocSession"] as Dictionary<string, string> ?? new Dictionary<string, string>();
                    var convertedDocSession = HttpContext.Current.Session["RenderedDocSession"] as Dictionary<string, string> ?? new Dictionary<string, string>();
                    var tempList = HttpContext.Current.Session["FileAttachment"] as List<Entity.Msg.CFileAttachment> ?? new List<Entity.Msg.CFileAttachment>();
                    var _docList = new List<OBDocumentVM>();

                    log.Debug($"[UpdateNewDocListBinary] Process Document(s): {docData.Count()}");
                    var i = 1;
                    // CHECK DOC LIST
                    foreach (var a in docData)
                    {
                        // doc starts as the posted row and is replaced by a new object further
                        // down when the row must become an image. Every row is added to the result
                        // in input order, whether or not it changed.
                        var doc = a;
                        log.Debug($"[UpdateNewDocListBinary] {i}. DocUid :{a.DocUid}. ");
                        //Assign New File Info after edited
                        if (updatedDocumentMapping.ContainsKey(a.DocUid))
                        {
                            // Only rows whose DocUid has a merged TIFF recorded by
                            // MergeAnnotatePages are changed, and newFilePath is that TIFF.
                            string newFilePath = updatedDocumentMapping[a.DocUid];

                            log.Debug($"[UpdateNewDocListBinary] {i}. FileName :{doc.FileName}. ");
                            log.Debug($"[UpdateNewDocListBinary] {i}. FilePath :{newFilePath}. ");

                            //Add file to file attachment list
                            Entity.Msg.CFileAttachment sFileAttachment = tempList.Find(x => x.Id == a.DocUid);

                            // must clear old session before added/replaced file
                            if (sFileAttachment != null)
                            {
                                log.Debug($"[UpdateNewDocListBinary] {i}. Replace attachment. ");
                                // The old attachment file is deleted only when its path differs
                                // from the new one, so re-applying the same merged TIFF never
                                // deletes the file the attachment now points to.
                                if (!newFilePath.Equals(sFileAttachment.Path))
                                {
                                    log.Debug($"[UpdateNewDocListBinary] {i}. Delete Original attachment. ");
                                    Annotation.Helpers.DeleteFile(sFileAttachment.Path, "Original File before annotation");
                                }

                                sFileAttachment.Path = newFilePath;
                                sFileAttachment.IsAnnotated = true;
                            }
                            else
                            {
                                log.Debug($"[UpdateNewDocListBinary] {i}. Add attachment. ");
                                // With no prior attachment, the row's own file name is kept as the
                                // attachment name. At this point it still carries the original
                                // extension, because the .tif rename happens below.
                                sFileAttachment = new Entity.Msg.CFileAttachment { Id = a.DocUid, Name = doc.FileName,  Path = newFilePath, IsAnnotated = true };
                                tempList.Add(sFileAttachment);
                            }
                            // Writing the list back makes the entry exist in session even when the
                            // list was the empty fallback created above.
                            HttpContext.Current.Session["FileAttachment"] = tempList;

                            // clear xdoc session if previous edited is only pages level, direct generate from original file
                            var serverDocSession = HttpContext.Current.Session["ServerDocSession"] as Dictionary<string, string>;
                            if (serverDocSession != null && serverDocSession.ContainsKey(a.DocUid))
                            {
                                log.Debug($"[UpdateNewDocListBinary] {i}. update convertedDocSession. ");
                                // As with the attachment, the server copy is deleted only if its
                                // path differs from the merged TIFF. The entry is then repointed
                                // at the TIFF rather than removed, so RemoveTempFile can still
                                // find it.
                                if (!newFilePath.Equals(serverDocSession[a.DocUid]))
                                {
                                    log.Debug($"[UpdateNewDocListBinary] {i}. Delete Original File before annotation. ");
                                    Annotation.Helpers.DeleteFile(serverDocSession[a.DocUid], "Original File before annotation");
                                }
                                serverDocSession[a.DocUid] = newFilePath;
                            }

                            // clear sessions
                            if (updatedDocumentMapping.ContainsKey(a.DocUid))
                            {
                                log.Debug($"[UpdateNewDocListBinary] {i}. Remove Save Doc Session");
                                updatedDocumentMapping.Remove(a.DocUid);
								// dont delete file   due to need Retrieve pdf  (it wil be delete on sending message)
							}

                            // set back to null to allow re-render pdfjs
                            if (convertedDocSession.ContainsKey(a.DocUid))
                            {
                                log.Debug($"[UpdateNewDocListBinary] {i}. Remove Renderer Doc Session");
                                // Only the session entry is dropped; the rendered file it named is
                                // not deleted here.
                                convertedDocSession.Remove(a.DocUid);
                            }

                            //Reset original doc from tif/pdf to tif
                            if (doc.DocType != Entity.Msg.DocTypes.Image)
                            {
                                // The replacement copies only DocType, DocUid, FileName, Sequence
                                // and DriveAccessType, so any other property of the posted row is
                                // left at its default. Rows that are already images keep all their
                                // values.
                                doc = new OBDocumentVM
                                {
                                    DocType = Entity.Msg.DocTypes.Image,
                                    DocUid = a.DocUid,
                                    FileName = a.FileName
                                    , Sequence = a.Sequence
                                    , DriveAccessType = a.DriveAccessType
                                };

                                log.Debug(string.Format($"[UpdateNewDocListBinary] {i}. Update OBDocumentVM docType.", doc));
                            }

                            var tempFileName = System.IO.Path.GetFileNameWithoutExtension(doc.FileName);
                            // Only the name and extension are kept, because the merged file is a
                            // TIFF. For example, 'report.pdf' becomes 'report.tif' and 'scan'
                            // becomes 'scan.tif', and any directory part of the name is dropped.
                            doc.FileName = $"{tempFileName}.tif";

                            log.Debug($"[UpdateNewDocListBinary] {i}. Final file name {doc.FileName}. ");

                            // UD-2729: Update file path
                            // SL pass encypted filepath only, specific method retrieve from  GetAttachtedFileHandler
                            // previous file path got double wrap by encrypt file path
                            doc.EncryptedFilePath = FileHelper.EncryptFilePath(newFilePath);
                            doc.IsAnnotated = true;

                        }

                        _docList.Add(doc);
                        i++;
                    }

                    var m = new Model();
					m.IsSuccess = true;
					m.DocList = _docList;
					log.Debug($"[UpdateNewDocListBinary END]");
					return await Task.FromResult(m);
                } catch (Exception ex) {
                    // The error is logged with its exception and rethrown. Session changes and
                    // file deletions already made for earlier rows are not undone.
                    log.Error($"[UpdateNewDocListBinary Error]", ex);
                    throw;
                }
			}
		}
		#endregion
	}
	#endregion

	#region Merge Annotated Pages
	public class MergeAnnotatePages
	{
		#region DTO
		public class Model : IRequest
		{
			public bool IsSuccess { get; set; }
			public string SavedTiffFilePath { get; set; }
		}
		#endregion

		#region Query
		public class Query : IRequest<Model>
		{
			public string DocUid { get; set; }
			public IEnumerable<string> Base64String { get; set; }
			public string TransactId { get; set; }
			public long DelegatorId { get; set; }
		}
		#endregion

		#region Handler
		public sealed class QueryHandler : IRequestHandler<Query, Model>
		{
			private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(QueryHandler));
			public async  Task<Model> Handle(Query request, CancellationToken cancellationToken)
			{
				log.Debug($"[MergeAnnotatePages START] DocUid: " + request.DocUid);
				try {
                    var tiffTempPathList = new List<string>();
                    var imageTempPathList = new List<string>();
                    var sentOutputFilePath = string.Empty;

                    var docUid = request.DocUid;
                    TiffMgr tiffMgr = new TiffMgr();

                    // Base64String must not be null, because Any throws on a null sequence. An
                    // empty sequence skips all work, and the handler still reports success with
                    // SavedTiffFilePath set to an empty string.
                    if (request.Base64String.Any()) {
                        log.Debug($"[MergeAnnotatePages] Save Temp Pages");
                        // Step 1: generate tiff list
                        var cnt = 1;
                        foreach (var img in request.Base64String) {
                            log.Debug($"[MergeAnnotatePages] {cnt}. Save temp Pages");

                            //split header
                            var splitData = img.Split(',');
                            // Each page is a data URL, parsed as in the signature upload: the text
                            // before the first comma is the header and the text after it is the
                            // Base64 payload. A page with no comma throws.
                            var img_header = splitData[0];
                            var img_data = splitData[1];

                            //chk ext
                            var mimeType = img_header.Split(':', ';')[1];
                            log.Debug($"[MergeAnnotatePages] {cnt}. mimeType: {mimeType}");

                            // Only JPEG keeps .jpg; PNG and every other MIME type are written as
                            // .png.
                            string extStr = string.Empty;
                            switch (mimeType) {
                                case "image/png":
                                    extStr = ".png";
                                    break;
                                case "image/jpeg":
                                    extStr = ".jpg";
                                    break;
                                default:
                                    extStr = ".png";
                                    break;
                            }

                            var imgBytes = Convert.FromBase64String(img_data);

                            // One GUID names both the temporary image and its single-page TIFF, so
                            // page files cannot collide between pages or between requests.
                            var newGuid01 = Guid.NewGuid().ToString();

                            var tempPath = FileHelper.UploadToTemp(newGuid01+ extStr, imgBytes, false, "merge"); // folder name must whitelist

                            log.Debug($"[{cnt}. Temp Path: {tempPath}]");

                            string outputtifTempPath;
                            // The using block disposes the image before the temp file is deleted
                            // at the end. Image.FromFile keeps the file locked until the image is
                            // disposed.
                            using (var img2 = System.Drawing.Image.FromFile(tempPath)) {
                                 outputtifTempPath = tiffMgr.ConvertAnnotationTiff(img2, newGuid01 + ".tif", false, "TIF");
                            };

                            log.Debug($"[MergeAnnotatePages] {cnt}. OutputtifTempPath: {outputtifTempPath}");

                            // Both paths are kept so that every temporary file can be deleted
                            // after the merge. tiffTempPathList is passed to JoinTiff in the order
                            // the pages were posted.
                            imageTempPathList.Add(tempPath);
                            tiffTempPathList.Add(outputtifTempPath);

                            cnt++;
                        }

                        // Step 2: join tiff list
                        log.Debug($"[MergeAnnotatePages] Merge Files"); var outputFileName = docUid + ".tif";
                        // The merged file is named after the DocUid, so DocUid 'abc' gives
                        // 'abc.tif'. The path JoinTiff returns is what gets recorded in session
                        // and returned to the caller.
                        sentOutputFilePath = tiffMgr.JoinTiff(tiffTempPathList.ToArray(), outputFileName, false,"TIF");

                        // Step 3: update session
                        log.Debug($"[MergeAnnotatePages] UpdateSession"); var editedDocumentValues = HttpContext.Current.Session["UpdatedAnnotateDocSession"] as Dictionary<string, string>;
                        
                        if (editedDocumentValues == null) {
                            editedDocumentValues = new Dictionary<string, string>();
                        }

                        // A repeat merge for the same DocUid overwrites the earlier path instead
                        // of throwing on a duplicate key.
                        if (editedDocumentValues.ContainsKey(docUid)) {
                            editedDocumentValues[docUid] = sentOutputFilePath;
                        }else {
                            editedDocumentValues.Add(docUid, sentOutputFilePath);
                        }

                        // add to session
                        HttpContext.Current.Session["UpdatedAnnotateDocSession"] = editedDocumentValues;

                        //Delete all the temp data
                        log.Debug($"[MergeAnnotatePages] Delete unused files");
                        // Temporary pages are deleted only after the merged TIFF exists and the
                        // session is updated. If an earlier step throws, the error is logged and
                        // rethrown and these files remain on disk.
                        tiffTempPathList.ForEach(path => {
                            Annotation.Helpers.DeleteFile(path, "MergeAnnotatePages tiff pages");
                        });

                        imageTempPathList.ForEach(path => {
                            Annotation.Helpers.DeleteFile(path, "MergeAnnotatePages jpeg pages");
                        });
					}
					var model = new Model { IsSuccess = true, SavedTiffFilePath = sentOutputFilePath };
					log.Debug(string.Format("[MergeAnnotatePages END] DocUid: " + request.DocUid, model));
					return await Task.FromResult(model);
                } catch (Exception ex) {
                    log.Error("[MergeAnnotatePages Error] DocUid: " + request.DocUid, ex);
                    throw;
                }
            }

        }
		#endregion
	}

	#endregion

	#region Remove Render Doc Session
	public class RemoveTempFile
	{

		#region Query
		public class Query : IRequest<bool>
		{
			public string DocUid { get; set; }
		}
		#endregion

		#region Handler
		public sealed class QueryHandler : IRequestHandler<Query, bool>
		{
			private readonly IUserManager _userManager;

			public QueryHandler(IUserManager userManager)
			{
				_userManager = userManager;
			}

			public async Task<bool> Handle(Query request, CancellationToken cancellationToken)
			{
				// Missing session maps become empty fallbacks that are never stored, so a DocUid
				// is acted on only when ServerDocSession already exists and contains it. The
				// handler returns true in every case that does not throw.
				var convertedDocSession = HttpContext.Current.Session["RenderedDocSession"] as Dictionary<string, string> ?? new Dictionary<string, string>();
				var serverDocSession = HttpContext.Current.Session["ServerDocSession"] as Dictionary<string, string> ?? new Dictionary<string, string>();
				var tempList = HttpContext.Current.Session["FileAttachment"] as List<Entity.Msg.CFileAttachment> ?? new List<Entity.Msg.CFileAttachment>();

				//Assign New File Info after edited
				if (serverDocSession.ContainsKey(request.DocUid))    
				{
					// Two cases are told apart here: no attachment with this Id at all, and an
					// attachment that exists but is not annotated.
					var docExist = tempList.Exists(x => x.Id == request.DocUid);
					var tempExist = tempList.Exists(x => x.Id == request.DocUid && !x.IsAnnotated);
					var renderedDoc = convertedDocSession.ContainsKey(request.DocUid);

					// With no attachment, the server file is referenced by nothing, so it is
					// deleted and its entry removed.
					if (!docExist)
					{
						Annotation.Helpers.DeleteFile(serverDocSession[request.DocUid], "Clear unused rendered file");
						serverDocSession.Remove(request.DocUid);
					}
					else
					{  
						// With an unannotated attachment that also has a rendered copy, only the
						// rendered file is deleted, but both session entries are dropped and the
						// server file stays on disk. An annotated attachment, or one with no
						// rendered copy, leaves everything untouched.
						if (renderedDoc &&  tempExist)
						{
							Annotation.Helpers.DeleteFile(convertedDocSession[request.DocUid], "Clear unused rendered file");

							convertedDocSession.Remove(request.DocUid);
							serverDocSession.Remove(request.DocUid);
						}
					}
				}

				return true;
			}
		}
		#endregion
	}
	#endregion
}
