using System;
using System.IO;
using System.Net.Http;
using FENNOLIN.SL.Context;

namespace WelsaRix.Internal.Api.Context
{
    /// <summary>
    /// The current Web API request's multipart upload (the self-host has no HttpContext.Current).
    /// </summary>
    public class MimeMultipartContentContext : MultipartContentContext
    {
        private readonly HttpRequestMessage _request;

        public MimeMultipartContentContext(HttpRequestMessage request)
        {
            _request = request;
        }

        public override string FolderPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp");

        protected override HttpContent ReadContent() => _request.Content;
    }
}
