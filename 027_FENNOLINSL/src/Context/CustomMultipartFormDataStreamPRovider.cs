using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;

namespace FENNOLIN.SL.Context
{
    /// <summary>
    /// Saves each uploaded part under rootPath with the name the client sent (folders stripped),
    /// instead of the generated BodyPart_ name.
    /// </summary>
    public class CustomMultipartFormDataStreamPRovider : MultipartFormDataStreamProvider
    {
        public CustomMultipartFormDataStreamPRovider(string rootPath) : base(rootPath) { }

        public override string GetLocalFileName(HttpContentHeaders headers)
        {
            var name = headers.ContentDisposition?.FileName?.Trim('"');
            return string.IsNullOrEmpty(name) ? base.GetLocalFileName(headers) : Path.GetFileName(name.Replace('\\', '/'));
        }
    }
}
