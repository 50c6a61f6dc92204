namespace GARTEVIO.ServiceAgent
{
    using System.Configuration;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using GARTEVIO.ServiceAgent.Model;
    using global::RestSharp;
    using Newtonsoft.Json;

    using RestMethod = RestSharp.Method;

    /// <summary>
    /// RestClient used to perform http requests
    /// </summary>
    public class RequestClient : RequestClientBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestClient"/> class.
        /// </summary>
        public RequestClient()
        {
            // Reads the "api:url" application setting; if that key is missing, BaseUrl is null.
            this.BaseUrl = System.Configuration.ConfigurationManager.AppSettings.Get("api:url");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestClient"/> class.
        /// </summary>
        /// <param name="baseUrl">Base Url for the http request</param>
        public RequestClient(string baseUrl)
        {
            this.BaseUrl = baseUrl;
        }

        /// <summary>
        /// Factory method to create an IRestClient instance. Protected virtual so derived
        /// clients can override it to provide their own client implementation.
        /// </summary>
        /// <param name="baseUrl">Base url the client will target.</param>
        /// <returns>An <see cref="IRestClient"/> instance.</returns>
        protected virtual IRestClient CreateClient(string baseUrl)
        {
            return new RestClient(baseUrl);
        }

        /// <summary>
        /// Execute a REST call
        /// </summary>
        /// <typeparam name="TRequest">Body content to be teminated with this request</typeparam>
        /// <typeparam name="TResponse">Expected response type to be returned</typeparam>
        /// <param name="model">Data to be sent as part of the URL query string or request body</param>
        /// <param name="uri">URL append to object's property BaseUrl</param>
        /// <param name="type">RestSharp RequestType (i.e., GET or POST)</param>
        /// <returns>Instance of TResponse as response of the http request</returns>
        public override async Task<TResponse> Execute<TRequest, TResponse>(TRequest model, string uri, RequestType type)
        {
            // A new client is built on each call, and CreateClient is not used here, so a subclass
            // override of CreateClient does not affect this path.
            IRestClient client = new RestClient(this.BaseUrl);

            var request = new RestRequest(uri, (Method)type);

            // Only a direct subclass of AuthBaseModel counts as a sign-in model, because just
            // BaseType is compared. A type derived one level further down goes through the session
            // check instead.
            if (model.GetType().BaseType != typeof(AuthBaseModel) && AuthContextSession.Instance.HasToken && !AuthContextSession.Instance.IsTokenExpired)
            {
                this.SetRequestHeader(request);

                if (type == RequestType.GET)
                {
                    this.SetRequestParams(request, model);
                }
                else
                {
                    this.SetRequestBody(request, model);
                }
            }
            else if (model.GetType().BaseType == typeof(AuthBaseModel))
            {
                // Sign-in models are sent as parameters without the Authorization header, since no
                // token exists yet.
                this.SetRequestParams(request, model);
            }
            else
            {
                // With no valid session, no request is sent; the caller gets a placeholder
                // response instead of an exception.
                return await this.HandleUnauthenticated<TResponse>(uri, type.ToString());
            }

            return await this.Execute<TResponse>(client, request);
        }

        /// <summary>
        /// Execute a REST call and propagate failures as a <see cref="RequestClientException"/>.
        /// Unlike <see cref="Execute{TRequest,TResponse}(TRequest, string, RequestType)"/>,
        /// a request without an authenticated session is not answered with a default
        /// response; the exception is allowed to propagate.
        /// </summary>
        /// <typeparam name="TRequest">Body content to be teminated with this request</typeparam>
        /// <typeparam name="TResponse">Expected response type to be returned</typeparam>
        /// <param name="model">Data to be sent as part of the URL query string or request body</param>
        /// <param name="uri">URL append to object's property BaseUrl</param>
        /// <param name="type">RestSharp RequestType (i.e., GET or POST)</param>
        /// <returns>Instance of TResponse as response of the http request</returns>
        /// <exception cref="RequestClientException">
        /// Raised when there is no current authentication session.
        /// </exception>
        public async Task<TResponse> ExecuteWithFailure<TRequest, TResponse>(TRequest model, string uri, RequestType type)
        {
            // Goes through CreateClient, so a derived client can supply its own IRestClient here.
            IRestClient client = this.CreateClient(this.BaseUrl);

            var request = new RestRequest(uri, (Method)type);

            if (model.GetType().BaseType != typeof(AuthBaseModel) && AuthContextSession.Instance.HasToken && !AuthContextSession.Instance.IsTokenExpired)
            {
                this.SetRequestHeader(request);

                if (type == RequestType.GET)
                {
                    this.SetRequestParams(request, model);
                }
                else
                {
                    this.SetRequestBody(request, model);
                }
            }
            else if (model.GetType().BaseType == typeof(AuthBaseModel))
            {
                this.SetRequestParams(request, model);
            }
            else
            {
                // Mirrors the placeholder from HandleUnauthenticated but throws a 401-shaped
                // failure; the URI is BaseUrl and uri joined with nothing in between.
                throw new RequestClientException(
                    "No current authentication session",
                    401,
                    "Error",
                    "(unauthenticated)",
                    string.Concat(this.BaseUrl, uri ?? string.Empty),
                    type.ToString(),
                    null,
                    "<HTTP non-success: status 401, body truncated>");
            }

            return await this.ExecuteWithFailure<TResponse>(client, request);
        }

        /// <summary>
        /// Execute a REST call expecting a response of the indicated type
        /// </summary>
        /// <typeparam name="TResponse">Expected response type to be returned</typeparam>
        /// <param name="uri">URL append to object's property BaseUrl</param>
        /// <returns>Instance of TResponse as response of the http request</returns>
        public override async Task<TResponse> Execute<TResponse>(string uri)
        {
            RestClient client = new RestClient(this.BaseUrl);

            RestRequest request = new RestRequest(uri, RestMethod.GET);

            if (AuthContextSession.Instance.HasToken &&
                !AuthContextSession.Instance.IsTokenExpired)
            {
                this.SetRequestHeader(request);
            }
            else
            {
                // An expired token is treated the same as no token.
                return await this.HandleUnauthenticated<TResponse>(uri, "GET");
            }

            return await this.Execute<TResponse>(client, request);
        }

        /// <summary>
        /// Upload a file to the server using the post method
        /// </summary>
        /// <typeparam name="TResponse">Expected response type</typeparam>
        /// <param name="uri">Uri to be appended to BaseUrl</param>
        /// <param name="files">List of file path</param>
        /// <param name="type">RestRequest Type</param>
        /// <returns>Instance of TResponse as response of the http post request</returns>
        public async Task<TResponse> Upload<TResponse>(string uri, IEnumerable<string> files, RequestType type)
        {
            // A non-success status leaves this default value, which is null for reference types.
            TResponse ret = default(TResponse);

            // SetFileContent opens the files here, before the try block, so a missing or locked
            // file throws to the caller.
            var multipartForm = new HttpRequestMessage
            {
                Method = type == RequestType.GET ? HttpMethod.Get : HttpMethod.Post,
                Content = this.SetFileContent(files)
            };

            // The token is read before HasToken is checked, and its members are used only when
            // HasToken is true.
            var authToken = AuthContextSession.Instance.Token;

            if (AuthContextSession.Instance.HasToken)
            {
                multipartForm.Headers.Add("Authorization", string.Concat(authToken.Type, " ", authToken.Token));
            }

            // The agent host header is sent whether or not a token is present.
            multipartForm.Headers.Add("X-Gartevio-Agent-Host", RequestClientBase.AgentHost);

            multipartForm.RequestUri = new Uri(this.BaseUrl + uri);

            using (var client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.SendAsync(multipartForm);

                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();

                        ret = Newtonsoft.Json.JsonConvert.DeserializeObject<TResponse>(content);
                    }
                }
                catch (Exception)
                {
                    // Failures are passed on to the caller rather than answered with an empty response.
                    throw;
                }
            }

            return ret;
        }

        /// <summary>
        /// Upload a file to the server using the post method
        /// </summary>
        /// <typeparam name="TResponse">Expected response type</typeparam>
        /// <param name="uri">Uri to be appended to BaseUrl</param>
        /// <param name="names">Names given to each uploaded stream</param>
        /// <param name="fileStream">Streams to be uploaded</param>
        /// <param name="type">RestRequest Type</param>
        /// <returns>Instance of TResponse as response of the http post request</returns>
        public async Task<TResponse> UploadStream<TResponse>(string uri, IEnumerable<string> names, IEnumerable<Stream> fileStream, RequestType type)
        {
            TResponse ret = default(TResponse);

            var multipartForm = new HttpRequestMessage
            {
                Method = type == RequestType.GET ? HttpMethod.Get : HttpMethod.Post,
                Content = this.SetFileStreamContent(fileStream, names)
            };

            var authToken = AuthContextSession.Instance.Token;

            if (AuthContextSession.Instance.HasToken)
            {
                multipartForm.Headers.Add("Authorization", string.Concat(authToken.Type, " ", authToken.Token));
            }

            multipartForm.Headers.Add("X-Gartevio-Agent-Host", RequestClientBase.AgentHost);

            multipartForm.RequestUri = new Uri(this.BaseUrl + uri);

            using (var client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.SendAsync(multipartForm);

                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();

                        ret = Newtonsoft.Json.JsonConvert.DeserializeObject<TResponse>(content);
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }

            return ret;
        }

        /// <summary>
        /// Set the file path content to be uploaded
        /// </summary>
        /// <param name="files">List of file path</param>
        /// <returns>Instance of <see cref="MultipartFormDataContent"/></returns>
        private MultipartFormDataContent SetFileContent(IEnumerable<string> files)
        {
            var content = new MultipartFormDataContent();

            foreach (var file in files)
            {
                // Each file is sent under the same form field name "file", with its own file name
                // taken from the path.
                var fStream = new FileStream(file, FileMode.Open, FileAccess.Read);
                var fName = Path.GetFileName(file);

                content.Add(new StreamContent(fStream), "file", fName);
            }

            return content;
        }

        /// <summary>
        /// Set the stream content to be uploaded
        /// </summary>
        /// <param name="fileStreams">List of streams</param>
        /// <param name="names">Names given to each stream</param>
        /// <returns>Instance of <see cref="MultipartFormDataContent"/></returns>
        private MultipartFormDataContent SetFileStreamContent(IEnumerable<Stream> fileStreams, IEnumerable<string> names)
        {
            var content = new MultipartFormDataContent();
            var count = 0;
            foreach (var file in fileStreams)
            {
                // Names are matched to streams by position, and each name is used as both the
                // field name and the file name. If there are fewer names than streams, ElementAt
                // throws.
                content.Add(new StreamContent(file), names.ElementAt(count), names.ElementAt(count));
                count++;
            }

            return content;
        }

        /// <summary>
        /// Set the default headers of the request:
        /// authorization token, content type and agent host.
        /// </summary>
        /// <param name="request">Rest request instance</param>
        private void SetRequestHeader(RestRequest request)
        {
            var authToken = AuthContextSession.Instance.Token;

            request.AddHeader("Authorization", string.Concat(authToken.Type, " ", authToken.Token));

            // The JSON content type is set on every authenticated request, including GET requests.
            request.AddHeader("Content-Type", "application/json");

            request.AddHeader("X-Gartevio-Agent-Host", RequestClientBase.AgentHost);
        }

        /// <summary>
        /// This method takes all properties of the model and retrieve its name and its value.
        /// It is used in every request to build url query parameters.
        /// </summary>
        /// <param name="model">Parameters model for request</param>
        /// <returns>List of request params</returns>
        private IEnumerable<Parameter> EnumerateModel(object model)
        {
            var type = model.GetType();
            var name = string.Empty;

            foreach (var p in type.GetProperties())
            {
                // Passing true for inherit means JsonProperty attributes declared on overridden
                // base members are found as well.
                var attributes = p.GetCustomAttributes(typeof(JsonPropertyAttribute), true);

                if (attributes.Length > 0)
                {
                    var jsonAttribute = attributes.FirstOrDefault() as JsonPropertyAttribute;

                    // Properties marked DefaultValueHandling.Ignore are left out of the query
                    // string entirely.
                    if (jsonAttribute == null || jsonAttribute.DefaultValueHandling == DefaultValueHandling.Ignore)
                    {
                        continue;
                    }

                    name = jsonAttribute.PropertyName;
                }
                else
                {
                    name = p.Name;
                }

                yield return new Parameter(name, p.GetValue(model, null), ParameterType.GetOrPost);
            }
        }

        /// <summary>
        /// Handles requests that were issued without an authenticated session.
        /// Raises the request-suppressed event and returns a default response object
        /// populated with a standard error status when the response type exposes such properties.
        /// </summary>
        /// <typeparam name="TResponse">Expected response type returned to the caller.</typeparam>
        /// <param name="uri">URI that would have been requested.</param>
        /// <param name="method">HTTP method that would have been used.</param>
        /// <returns>
        /// A default-constructed response of type <typeparamref name="TResponse"/>
        /// with Status and Message populated when the type exposes such properties.
        /// </returns>
        private async Task<TResponse> HandleUnauthenticated<TResponse>(string uri, string method)
        {
            AuthContextSession.Instance.RaiseRequestSuppressed(
                string.Format(
                    "[AuthSession] Request suppressed - no authenticated session: {0} {1}",
                    method,
                    uri ?? "(none)"));

            // Requires a public parameterless constructor on TResponse.
            var result = Activator.CreateInstance<TResponse>();

            // A single try wraps the whole loop, so the first SetValue that throws stops any later
            // properties from being set.
            try
            {
                foreach (var p in typeof(TResponse).GetProperties())
                {
                    if (p.Name.Equals("Status", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        p.SetValue(result, "Error");
                    }

                    if (p.Name.Equals("Message", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        p.SetValue(result, "No current authentication session");
                    }
                }
            }
            catch
            {
                // Properties that cannot take a string value are left unset.
            }

            return await Task.FromResult(result);
        }
    }
}
