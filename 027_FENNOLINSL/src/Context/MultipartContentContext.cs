using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.SL.Extension;

namespace FENNOLIN.SL.Context
{
    /// <summary>
    /// A request's multipart upload: the site and the internal API's self-host each give the request's
    /// content and the folder (abstract, so the hosts' scans of this assembly register none of it).
    /// </summary>
    public abstract class MultipartContentContext : IMimeMultipartContentContext
    {
        public abstract string FolderPath { get; }

        protected abstract HttpContent ReadContent();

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
                    files.Add(FileHelper.UploadToTemp(Guid.NewGuid().ToString("N") + Path.GetExtension(name), await part.ReadAsByteArrayAsync()));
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
    }
}
