using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;

namespace FENNOLIN.SL.Context
{
    /// <summary>
    /// The current request's multipart upload.
    /// </summary>
    public class MimeMultiparContentContext : MultipartContentContext
    {
        public override string FolderPath => HttpContext.Current.Server.MapPath("~/temp");

        protected override HttpContent ReadContent()
        {
            var request = HttpContext.Current.Request;
            var content = new StreamContent(request.InputStream);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(request.ContentType);
            return content;
        }
    }
}
