using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;

namespace WelsaRix.Internal.Api.Context
{
    /// <summary>
    /// The current Web API request's multipart upload (the self-host has no HttpContext.Current).
    /// </summary>
    public class MimeMultipartContentContext : IMimeMultipartContentContext
    {
        private readonly HttpRequestMessage _request;

        public MimeMultipartContentContext(HttpRequestMessage request)
        {
            _request = request;
        }

        public string FolderPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp");

        /// <summary>Each uploaded file stored in the temporary document store under a new name (its extension kept); the stored paths.</summary>
        public async Task<Tuple<List<string>, Exception>> GetMemoryStreamConversionAsync(IMsgManager msgManager)
        {
            try
            {
                var provider = await _request.Content.ReadAsMultipartAsync(new MultipartMemoryStreamProvider());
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
                var provider = await _request.Content.ReadAsMultipartAsync(new CustomMultipartFormDataStreamPRovider(FolderPath));
                return Tuple.Create(provider, (Exception)null);
            }
            catch (Exception ex)
            {
                return Tuple.Create((CustomMultipartFormDataStreamPRovider)null, ex);
            }
        }
    }
}
