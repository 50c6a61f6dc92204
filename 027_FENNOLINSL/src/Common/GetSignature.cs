/*
 * Serves the requests behind a folder's signature images: listing the signature documents in a
 * folder as a paged grid, fetching one document's image as a data URL or as raw bytes, uploading a
 * new signature sent as a data URL, and deleting one by ID. Listing goes through GridHandler,
 * whose InitGrid draws rows from InitData and fills Total and Query. The other handlers each call
 * a retrieval or user-manager service once and wrap the result. Upload receives the records from
 * an earlier listing so that a clashing name can be adjusted against them.
 */
using FENNOLIN.SL.Extension;
using static FENNOLIN.SL.User.Messages.RetrieveImage;
using MediatR;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;
using System.Web;
using System.Collections;
using FENNOLIN.SL.Common;
using System.Drawing;
using FENNOLIN.DocumentFactory;
using FENNOLIN.Entity.Doc;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;

namespace FENNOLIN.SL.Common
{
	#region Signature Controller
	public class AnnotationSignature
	{
		#region DTO
		public class Model :Pagination, IRequest
		{
			public bool FolderExist { get; set; }
			public IEnumerable<Record> Records { get; set; }
		}

		public class Record
		{
			public string DocName { get; set; }
			public string DocumentID { get; set; }
			public string DocTypeName { get; set; }
		}
		#endregion

		#region Query
		public class Query : Pagination, IRequest<Model>
		{
			public string FolderId { get; set; }

		}
		#endregion

		#region Handler
		public sealed class QueryHandler : GridHandler<Record, Query>, IRequestHandler<Query, Model>
		{
			private readonly IGridRetrieval _gridRetrieval;

			public QueryHandler(IGridRetrieval gridRetrieval)
			{
				_gridRetrieval = gridRetrieval;
			}

			public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
			{
				InitGrid(request, "","x",false);

				return await Task.FromResult(new Model { Total = Total, Records = Query as IEnumerable<Record> });
			}

			/// <summary>
			/// Supplies the raw rows for the grid: the signature documents that
			/// GetDocumentSignature returns for FolderId.
			/// </summary>
			public override IEnumerable<object> InitData(Query request)
			{
				return _gridRetrieval.GetDocumentSignature(request.FolderId);
			}
		}
		#endregion

	
	}


	public class AnnotationSignatureImageGet
	{
		#region DTO

		public class Model : IRequest
		{
			public string Base64String { get; set; }
		}
		
		#endregion

		#region Query
		public class Query : IRequest<Model>
		{
			public string DocumentID { get; set; }
		}
		#endregion

		#region Handler
		public sealed class QueryHandler : IRequestHandler<Query, Model>
		{
			private readonly IObjRetrieval _objRetrieval;

			public QueryHandler(IObjRetrieval objRetrieval)
			{
				_objRetrieval = objRetrieval;
			}

			public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
			{
				var result = new Model();

				var bytez = _objRetrieval.GetDocumentImage(request.DocumentID.ConvertToLong());

				// A null result from GetDocumentImage leaves Base64String null, so callers must
				// treat a missing image as null rather than as an empty string.
				if (bytez != null )
				{
					string imageBase64Data = Convert.ToBase64String(bytez);
					// The prefix always declares PNG, whatever the stored bytes are, which turns
					// the result into a data URL that can be placed directly in an img src.
					result.Base64String = string.Format("data:image/png;base64,{0}", imageBase64Data);
				}


				return await Task.FromResult(result);
			}
		}

		#endregion
	}

	public class AnnotationSignatureImageStreamGet
	{
		#region DTO

		public class Model : IRequest
		{
			public byte[] ImageStream { get; set; }
		}

		#endregion

		#region Query
		public class Query : IRequest<Model>
		{
			public string DocumentID { get; set; }
		}
		#endregion

		#region Handler
		public sealed class QueryHandler : IRequestHandler<Query, Model>
		{
			private readonly IObjRetrieval _objRetrieval;

			public QueryHandler(IObjRetrieval objRetrieval)
			{
				_objRetrieval = objRetrieval;
			}

			public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
			{
				// Uses the same lookup as AnnotationSignatureImageGet but does no null check and
				// no encoding, so whatever GetDocumentImage returns is passed through unchanged.
				return await Task.FromResult(new Model { ImageStream = _objRetrieval.GetDocumentImage(request.DocumentID.ConvertToLong()) });
			}
		}

		#endregion
	}

	public class AnnotationSignatureUpload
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
			public string FileName { get; set; }
			public string FolderID { get; set; }
			public string Base64String { get; set; }
			public IEnumerable<AnnotationSignature.Record> ExistingSignature { get; set; }


		}
		#endregion

		#region Handler
		public sealed class QueryHandler : IRequestHandler<Query, Model>
		{
			private readonly IUserManager _userManager;

			public QueryHandler(IUserManager userManager)
			{
				_userManager = userManager;
			}

			public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
			{
				//split header
				var splitData = request.Base64String.Split(',');

				// Base64String must be a data URL. For example, 'data:image/png;base64,AAAA'
				// splits into the header 'data:image/png;base64' and the payload 'AAAA'. Input
				// with no comma throws IndexOutOfRangeException when element 1 is read.
				var img_header = splitData[0];
				var img_data = splitData[1];

				//chk ext
				var mimeType = img_header.Split(':', ';')[1];

				// Splitting the header on ':' and ';' gives 'data', 'image/png' and 'base64', so
				// element 1 is the MIME type. Only JPEG gets .jpg; PNG and every other type fall
				// back to .png.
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
			
				// if folder got that the same doc
				if (request.ExistingSignature.Any())
				{
					// Passes the names of the folder's existing signatures to AutoRename so that a
					// clashing upload name can be changed. ExistingSignature must not be null,
					// because Any throws on a null sequence.
					request.FileName =  request.FileName.AutoRename(request.ExistingSignature.Select(a=>a.DocName).ToList());
				}

				// FileName is used both as the document name and as the stored file name, and the
				// extension chosen above goes separately into DocFileExt. The saved bytes are the
				// decoded payload after the comma.
				var doc = new Entity.Doc.Document
				{
					DocName = request.FileName,
					FolderID = request.FolderID.ConvertToInt(),
					Desc = string.Empty,
					VisibilityID = 1,
					DocTypeID = (int)Entity.Msg.DocTypes.Image,
					DocFileExt = extStr,
					FileName = request.FileName,
					FileBytes = Convert.FromBase64String(img_data),
				};
				_userManager.SaveDocument(doc);
				// IsSuccess is set to true as soon as SaveDocument returns, so a failure can only
				// surface as an exception.
				return await Task.FromResult(new Model { IsSuccess =true});
			}

		}
		#endregion
	}

	public class AnnotationSignatureDelete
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
			public string DocumentID { get; set; }
		}
		#endregion

		#region Handler
		public sealed class QueryHandler : IRequestHandler<Query, Model>
		{
			private readonly IUserManager _userManager;

			public QueryHandler(IUserManager userManager)
			{
				_userManager = userManager;
			}

			public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
			{
				// The single ID is wrapped in a one-element list because DeleteDocList takes a
				// list. As with upload, IsSuccess is true whenever the call returns without
				// throwing.
				_userManager.DeleteDocList(new List<long> { request.DocumentID.ConvertToLong() });
				return await Task.FromResult(new Model { IsSuccess = true });
			}
		}
		#endregion
	}

	#endregion
}
