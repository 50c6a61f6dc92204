/*
 * These are the shared pieces that concrete REST clients build on. They offer two execution paths.
 * Execute turns every failure into a default result, while ExecuteWithFailure throws a
 * RequestClientException that carries the status, a truncated body, the URI, the method and the
 * error type. SetRequestHeader reads the ambient AuthContextSession on every call, so a token
 * replaced by SetToken is used from the next request on. Models become request parameters by
 * reflection, and JsonProperty names and ignore settings are honoured. AgentHost is computed once
 * per process and sent as an identity header.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace GARTEVIO.ServiceAgent
{
    /// <summary>
    /// Base for REST clients: executes requests, sets auth and identity
    /// headers, and maps models to request parameters.
    /// </summary>
    public abstract class RequestClientBase
    {
        /// <summary>
        /// This is evaluated once, when the type is first initialized. A later change to the
        /// configured label has no effect until the process restarts.
        /// </summary>
        protected static readonly string AgentHost = BuildAgentHost();

        /// <summary>
        /// Host identity sent with each request: the machine name, optionally
        /// followed by "/" and a per-instance label from configuration. The
        /// label is trimmed and stripped to [a-zA-Z0-9._-].
        /// </summary>
        private static string BuildAgentHost()
        {
            var machine = System.Environment.MachineName;
            // AppSettings gives null for a missing key, and the whitespace check below treats that
            // the same as an empty label.
            var label = ConfigurationManager.AppSettings["gartevio:AgentInstanceLabel"];

            if (string.IsNullOrWhiteSpace(label))
            {
                return machine;
            }

            // For example, the label " eu west#1 " is trimmed to "eu west#1" and filtered to
            // "euwest1", giving "MACHINE/euwest1". A label of "###" filters to empty, and the bare
            // machine name is used.
            var sanitized = new string(label.Trim()
                .Where(c => (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.')
                .ToArray());

            return string.IsNullOrEmpty(sanitized) ? machine : (machine + "/" + sanitized);
        }

        /// <summary>
        /// Upper bound on response body retained in RequestClientException.ResponseContent.
        /// </summary>
        private const int ResponseBodyMaxChars = 512;

        /// <summary>
        /// Marker appended to a truncated body.
        /// </summary>
        private const string TruncationSuffix = "...[truncated]";

        public abstract Task<TResponse> Execute<TRequest, TResponse>(TRequest model, string uri, RequestType type);

        public abstract Task<TResponse> Execute<TResponse>(string uri);

        protected string BaseUrl { get; set; }

        /// <summary>
        /// Executes the request and deserializes the response; returns the
        /// default value on any failure.
        /// </summary>
        protected virtual async Task<TResponse> Execute<TResponse>(IRestClient client, RestRequest request)
        {
            try
            {
                var response = await client.ExecuteTaskAsync(request);

                // When HttpResponseDetail is requested, the whole RestSharp response object is
                // serialized and read back into it, so the caller gets the response's own
                // properties rather than the body.
                var responseContent = typeof(TResponse) == typeof(HttpResponseDetail)
                    ? JsonConvert.SerializeObject(response)
                    : response.Content;

                // With NullValueHandling.Ignore, JSON nulls leave the target's members at their
                // default values instead of assigning null.
                var result = JsonConvert.DeserializeObject<TResponse>(responseContent, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

                return result;
            }
            catch
            {
                // Transport errors and JSON errors alike end here. For a reference type the caller
                // receives null and cannot tell a failure from an empty result.
                return default;
            }
        }

        /// <summary>
        /// Truncates a response body to at most <see cref="ResponseBodyMaxChars"/>
        /// chars (appends <see cref="TruncationSuffix"/>).
        /// </summary>
        /// <param name="body">The raw response body (may be null/empty for
        /// transport failures).</param>
        /// <returns>The (possibly truncated) body, or <c>"(empty)"</c> when
        /// the input was null or empty.</returns>
        private static string TruncateBody(string body)
        {
            if (string.IsNullOrEmpty(body))
            {
                return "(empty)";
            }

            if (body.Length <= ResponseBodyMaxChars)
            {
                return body;
            }

            // The suffix is 14 characters, so 498 are kept. A 513-character body becomes 498
            // characters plus the suffix, exactly 512 in total.
            var keep = ResponseBodyMaxChars - TruncationSuffix.Length;
            return body.Substring(0, keep) + TruncationSuffix;
        }

        /// <summary>
        /// HTTP execution path: throws <see cref="RequestClientException"/>
        /// when the request fails, the response is not successful, or
        /// deserialization fails.
        /// </summary>
        protected virtual async Task<TResponse> ExecuteWithFailure<TResponse>(IRestClient client, RestRequest request)
        {
            IRestResponse response;
            try
            {
                response = await client.ExecuteTaskAsync(request);
            }
            catch (Exception ex)
            {
                // No response exists at this point, so the endpoint is rebuilt from the client's
                // BaseUrl and the request resource. Status code 0 marks that no HTTP exchange
                // completed.
                var failedEndpoint = "(none)";
                if (client.BaseUrl != null)
                {
                    failedEndpoint = client.BaseUrl.ToString() + (request.Resource ?? string.Empty);
                }

                throw new RequestClientException(
                    "HTTP request failed at network layer: " + ex.Message,
                    statusCode: 0,
                    responseStatus: "Error",
                    responseContent: TruncateBody(null),
                    responseUri: failedEndpoint,
                    requestMethod: request.Method.ToString(),
                    errorClass: ex.GetType().Name,
                    errorMessage: ex.Message,
                    inner: ex);
            }

            // ResponseStatus.Completed does not imply success; IsSuccessful is
            // checked as well.
            if (!response.IsSuccessful || response.ResponseStatus != ResponseStatus.Completed)
            {
                var ex = response.ErrorException;
                var errorClass = ex?.GetType().Name;
                // A completed but unsuccessful response, such as a 4xx or 5xx, usually has no
                // ErrorException. In that case a message is built from the numeric status code.
                var errorMessage = ex?.Message ?? $"<HTTP non-success: status {(int)response.StatusCode}, body truncated>";
                throw new RequestClientException(
                    $"HTTP request unsuccessful: HttpStatus={(int)response.StatusCode} ResponseStatus={response.ResponseStatus}",
                    statusCode: (int)response.StatusCode,
                    responseStatus: response.ResponseStatus.ToString(),
                    responseContent: TruncateBody(response.Content),
                    responseUri: response.ResponseUri?.ToString() ?? "(none)",
                    requestMethod: response.Request?.Method.ToString() ?? "(none)",
                    errorClass: errorClass,
                    errorMessage: errorMessage,
                    inner: ex);
            }

            try
            {
                var responseContent = typeof(TResponse) == typeof(HttpResponseDetail)
                    ? JsonConvert.SerializeObject(response)
                    : response.Content;

                return JsonConvert.DeserializeObject<TResponse>(responseContent, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
            }
            catch (Exception ex)
            {
                // A parse failure still reports the real HTTP status, so a 200 response with
                // malformed JSON shows as status 200 with the start of its body.
                throw new RequestClientException(
                    "Response deserialization failed: " + ex.Message,
                    statusCode: (int)response.StatusCode,
                    responseStatus: response.ResponseStatus.ToString(),
                    responseContent: TruncateBody(response.Content),
                    responseUri: response.ResponseUri?.ToString() ?? "(none)",
                    requestMethod: response.Request?.Method.ToString() ?? "(none)",
                    errorClass: ex.GetType().Name,
                    errorMessage: ex.Message,
                    inner: ex);
            }
        }

        protected void SetRequestParams(RestRequest request, object model)
        {
            foreach (var parameter in EnumerateModel(model))
            {
                // GetOrPost parameters go into the query string on GET and into the form body on
                // other methods.
                request.AddParameter(parameter.Name, parameter.Value);
            }
        }

        protected void SetRequestHeader(RestRequest request, string key = "")
        {
            var session = AuthContextSession.Instance;
            // Without a token, the request is sent with no Authorization header at all.
            if (session.HasToken)
            {
                var token = session.Token;
                // The header value is the token type, a space and the token, for example "Bearer
                // abc123".
                request.AddHeader("Authorization", token.Type + " " + token.Token);
            }

            request.AddHeader("Content-Type", "application/json");

            // Per-instance host identity.
            request.AddHeader("X-Gartevio-Agent-Host", AgentHost);

            // The default empty key means no Service-Key header is added.
            if (!string.IsNullOrEmpty(key))
            {
                request.AddHeader("Service-Key", key);
            }
        }

        protected void SetRequestBody<TRequest>(RestRequest request, TRequest            
            model)
        {
            request.AddJsonBody(model);
        }

        private IEnumerable<Parameter> EnumerateModel(object model)
        {
            var type = model.GetType();
            var properties = type.GetProperties();
            foreach (var property in properties)
            {
                var attributes = property.GetCustomAttributes(typeof(JsonPropertyAttribute), true);

                string propertyName;
                if (attributes.Length > 0)
                {
                    var jsonProperty = (JsonPropertyAttribute)attributes.FirstOrDefault();
                    // A property whose JsonProperty sets DefaultValueHandling.Ignore is always
                    // left out, whatever its current value.
                    if (jsonProperty == null || jsonProperty.DefaultValueHandling == DefaultValueHandling.Ignore)
                    {
                        continue;
                    }

                    propertyName = jsonProperty.PropertyName;
                }
                else
                {
                    propertyName = property.Name;
                }

                // Every remaining public property is sent under its JSON name or its CLR name, and
                // its value is read at this moment, null values included.
                yield return new Parameter(propertyName, property.GetValue(model, null), ParameterType.GetOrPost);
            }
        }
    }
}
