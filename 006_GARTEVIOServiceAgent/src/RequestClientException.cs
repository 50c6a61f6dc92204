namespace GARTEVIO.ServiceAgent
{
    using System;

    /// <summary>
    /// Structured REST request failure carrying diagnostic context without leaking
    /// the full response body into logs or exception text.
    /// </summary>
    [Serializable]
    public class RequestClientException : Exception
    {
        /// <summary>
        /// Gets the HTTP status code of the failed response.
        /// </summary>
        public int HttpStatusCode { get; private set; }

        /// <summary>
        /// Gets the RestSharp response status indicator.
        /// </summary>
        public string ResponseStatus { get; private set; }

        /// <summary>
        /// Gets a truncated response body sample safe for diagnostics.
        /// </summary>
        public string ResponseBodyTruncated { get; private set; }

        /// <summary>
        /// Gets the absolute request URI.
        /// </summary>
        public string RequestUri { get; private set; }

        /// <summary>
        /// Gets the REST method used for the request.
        /// </summary>
        public string RequestMethod { get; private set; }

        /// <summary>
        /// Gets the exception type originating the failure.
        /// </summary>
        public string ExceptionType { get; private set; }

        /// <summary>
        /// Gets the exception message originating the failure.
        /// </summary>
        public string ExceptionMessage { get; private set; }

        /// <summary>
        /// Initializes a new <see cref="RequestClientException"/> instance.
        /// </summary>
        /// <param name="message">Human readable exception message.</param>
        /// <param name="httpStatusCode">HTTP status code.</param>
        /// <param name="responseStatus">RestSharp response status.</param>
        /// <param name="responseBodyTruncated">Truncated response body sample.</param>
        /// <param name="requestUri">Absolute request URI.</param>
        /// <param name="requestMethod">REST method name.</param>
        /// <param name="exceptionType">Exception type origin.</param>
        /// <param name="exceptionMessage">Exception message origin.</param>
        /// <param name="inner">Optional inner exception.</param>
        public RequestClientException(
            string message,
            int httpStatusCode,
            string responseStatus,
            string responseBodyTruncated,
            string requestUri,
            string requestMethod,
            string exceptionType,
            string exceptionMessage,
            Exception inner = null)
            : base(message, inner)
        {
            // Optional details default to empty so callers can read them without null checks;
            // ExceptionType is kept exactly as passed and may be null.
            HttpStatusCode = httpStatusCode;
            ResponseStatus = responseStatus ?? string.Empty;
            ResponseBodyTruncated = responseBodyTruncated ?? string.Empty;
            RequestUri = requestUri ?? string.Empty;
            RequestMethod = requestMethod ?? string.Empty;
            ExceptionType = exceptionType;
            ExceptionMessage = exceptionMessage ?? string.Empty;
        }

        /// <summary>
        /// Initializes a new <see cref="RequestClientException"/> instance for serialization purposes.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        protected RequestClientException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // These keys must match the names written in GetObjectData, or deserialization throws
            // for the missing entry.
            HttpStatusCode = info.GetInt32("HttpStatusCode");
            ResponseStatus = info.GetString("ResponseStatus");
            ResponseBodyTruncated = info.GetString("ResponseBodyTruncated");
            RequestUri = info.GetString("RequestUri");
            RequestMethod = info.GetString("RequestMethod");
            ExceptionType = info.GetString("ExceptionType");
            ExceptionMessage = info.GetString("ExceptionMessage");
        }

        /// <summary>
        /// Populates a <see cref="System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Destination for this serialization.</param>
        public override void GetObjectData(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            // Writes the base exception state (message, inner exception, stack) before this type's
            // own fields are added.
            base.GetObjectData(info, context);
            info.AddValue("HttpStatusCode", HttpStatusCode);
            info.AddValue("ResponseStatus", ResponseStatus);
            info.AddValue("ResponseBodyTruncated", ResponseBodyTruncated);
            info.AddValue("RequestUri", RequestUri);
            info.AddValue("RequestMethod", RequestMethod);
            info.AddValue("ExceptionType", ExceptionType);
            info.AddValue("ExceptionMessage", ExceptionMessage);
        }
    }
}
