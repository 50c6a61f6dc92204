/*
 * Draws the text in Bd as a barcode bitmap and returns that image twice: as raw bytes and as a
 * Base64 string of those same bytes. Bs sets the font size when it is given, and the size is 6
 * otherwise. When Bd is null or empty, nothing is drawn and both fields of the returned Model stay
 * null.
 */
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.DocumentFactory;
using FENNOLIN.Entity.Dir;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Common
{
	#region BARCODE
	public sealed class Barcode
	{
		#region DTO
		public class Model : IRequest
		{
			public Byte[] ImageByte { get; set; }
			public string Base64String { get; set; }
		}
		#endregion

		#region Query
		public class Query : IRequest<Model>
		{
			public string Bs { get; set; }
			public string Bd { get; set; }
		}
		#endregion

		#region Handler
		public sealed class QueryHandler : IRequestHandler<Query, Model>
		{
			private readonly IAuthUserContext _authUserContext;
			private readonly IUserManager _usrMgr;

			public QueryHandler(IAuthUserContext authUserContext, IUserManager usrMgr)
			{
				_authUserContext = authUserContext;
				_usrMgr = usrMgr;
			}

			public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
			{
				try
				{
					var result = new Model();
					int fontSize = 6;

					// Bs arrives as text, so it is converted here. Any non-empty value replaces
					// the default of 6 with whatever ConvertToInt yields.
					if (!string.IsNullOrEmpty(request.Bs))
                    {
						fontSize = request.Bs.ConvertToInt();
                    }
					if (!string.IsNullOrEmpty(request.Bd))
                    {
						Bitmap barCode = new FENNOLIN.DocumentFactory.Barcode().BarcodeGen(request.Bd, fontSize);
						ImageConverter cvt = new ImageConverter();



						// ImageConverter serialises the bitmap to a byte array. Base64String is
						// derived from exactly these bytes, so both outputs describe the same
						// image.
						result.ImageByte = (Byte[])cvt.ConvertTo(barCode, typeof(Byte[]));
						result.Base64String = Convert.ToBase64String(result.ImageByte);
                    }

                    return  result; 
				}
				catch (Exception) { throw; }
			}
		}
		#endregion
	}

	#endregion
}
