using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using FENNOLIN.BP.IF.Msg;

namespace FENNOLIN.SL.Context
{
    /// <summary>
    /// The current request's multipart upload.
    /// </summary>
    public class MimeMultiparContentContext : IMimeMultipartContentContext
    {
        public string FolderPath => HttpContext.Current.Server.MapPath("~/temp");

        /// <summary>Each uploaded file stored in the temporary document store under a new name (its extension kept); the stored paths.</summary>
        public async Task<Tuple<List<string>, Exception>> GetMemoryStreamConversionAsync(IMsgManager msgManager)
        {
            try
            {
                var provider = await ReadContent().ReadAsMultipartAsync(new MultipartMemoryStreamProvider());
                var files = new List<string>();
                foreach (var part in provider.Contents)
                {
                    var name = part.Headers.ContentDisposition?.FileName?.Trim('"');
                    if (string.IsNullOrEmpty(name)) continue;
                    files.Add(FENNOLIN.SL.Extension.FileHelper.UploadToTemp(Guid.NewGuid().ToString("N") + Path.GetExtension(name), await part.ReadAsByteArrayAsync()));
                }
                return Tuple.Create(files, (Exception)null);
            }
            catch (Exception ex)
            {
                return Tuple.Create((List<string>)null, ex);
            }
        }

        /// <summary>The uploaded files saved under their own names in the folder.</summary>
        public async Task<Tuple<CustomMultipartFormDataStreamPRovider, Exception>> GetStreamConversionAsync()
        {
            try
            {
                Directory.CreateDirectory(FolderPath);
                var provider = await ReadContent().ReadAsMultipartAsync(new CustomMultipartFormDataStreamPRovider(FolderPath));
                return Tuple.Create(provider, (Exception)null);
            }
            catch (Exception ex)
            {
                return Tuple.Create((CustomMultipartFormDataStreamPRovider)null, ex);
            }
        }

        private static HttpContent ReadContent()
        {
            var request = HttpContext.Current.Request;
            var content = new StreamContent(request.InputStream);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(request.ContentType);
            return content;
        }
    }
}
