namespace GARTEVIO.ServiceAgent
{
    using System;
    using System.Net;
    using System.Threading.Tasks;
    using global::RestSharp;

    /// <summary>
    /// Details of an http response.
    /// </summary>
    public class HttpResponseDetail
    {       
        /// <summary>
        /// Gets or sets the response content.
        /// </summary>
        public string Content { get; set; }
        
        /// <summary>
        /// Gets or sets the http status code.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Get or sets the value indicating that the request was successful.
        /// </summary>
        public bool IsSuccessful { get; set; }

        /// <summary>
        /// Get or sets the status/error description.
        /// </summary>
        public string StatusDescription { get; set; }

        /// <summary>
        /// Get or sets the http status response.
        /// </summary>
        public ResponseStatus ResponseStatus { get; set; }

        /// <summary>
        /// Gets or sets the error message in case of error.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the exception in case of exception
        /// </summary>
        public Exception ErrorException { get; set; }
    }

    /// <summary>
    /// Rest client for self-host applications.
    /// Carries the given service key in the request header.
    /// </summary>
    public class SelfHostClient : RequestClientBase
    {
        private readonly string _serviceKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelfHostClient"/> class.
        /// </summary>
        /// <param name="selfHostUrl">The self host url.</param>
        /// <param name="serviceKey">service key.</param>
        public SelfHostClient(string selfHostUrl, string serviceKey)
        {
            this.BaseUrl = selfHostUrl;
            this._serviceKey = serviceKey;
        }

        /// <summary>
        /// Override Execute method to carry service key id to the request header.
        /// </summary>
        /// <typeparam name="TRequest">Request type, serialized for body.</typeparam>
        /// <typeparam name="TResponse">Respone type, deserialize to return</typeparam>
        /// <param name="model">Request paramenters or body</param>
        /// <param name="uri">Call uri without base url.</param>
        /// <param name="type">Request type GET or POST</param>
        /// <returns>Instance of TResponse</returns>
        public override async Task<TResponse> Execute<TRequest, TResponse>(TRequest model, string uri, RequestType type)
        {
            var client = new RestClient(this.BaseUrl);

            var request = new RestRequest(uri, (Method)type);

            // The service key is always sent, and the bearer session is never consulted, so this
            // works without signing in.
            this.SetRequestHeader(request, this._serviceKey);

            if (type == RequestType.GET)
            {
                this.SetRequestParams(request, model);
            }
            else
            {
                this.SetRequestBody(request, model);
            }

            return await this.Execute<TResponse>(client, request);
        }

        /// <summary>
        /// REST call virtual method with custom request headers
        /// </summary>
        /// <typeparam name="TResponse">Expected response type</typeparam>
        /// <param name="uri">Uri to be appended to BaseUrl</param>
        /// <returns>Instance of TResponse</returns>
        public override async Task<TResponse> Execute<TResponse>(string uri)
        {
            var client = new RestClient(this.BaseUrl);

            var request = new RestRequest(uri, RestSharp.Method.GET);

            // An empty or null key is still sent, as an empty header value.
            if (!string.IsNullOrEmpty(this._serviceKey))
            {
                this.SetRequestHeader(request, this._serviceKey);
            }
            else
            {
                this.SetRequestHeader(request, "");
            }

            return await this.Execute<TResponse>(client, request);
        }
    }
}
