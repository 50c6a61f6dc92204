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
        /// <param name="statusCode">HTTP status code.</param>
        /// <param name="responseStatus">RestSharp response status.</param>
        /// <param name="responseContent">Truncated response body sample.</param>
        /// <param name="responseUri">Absolute request URI.</param>
        /// <param name="requestMethod">REST method name.</param>
        /// <param name="errorClass">Exception type origin.</param>
        /// <param name="errorMessage">Exception message origin.</param>
        /// <param name="inner">Optional inner exception.</param>
        public RequestClientException(
            string message,
            int statusCode,
            string responseStatus,
            string responseContent,
            string responseUri,
            string requestMethod,
            string errorClass,
            string errorMessage,
            Exception inner = null)
            : base(message, inner)
        {
            // Optional details default to empty so callers can read them without null checks;
            // ExceptionType is kept exactly as passed and may be null.
            HttpStatusCode = statusCode;
            ResponseStatus = responseStatus ?? string.Empty;
            ResponseBodyTruncated = responseContent ?? string.Empty;
            RequestUri = responseUri ?? string.Empty;
            RequestMethod = requestMethod ?? string.Empty;
            ExceptionType = errorClass;
            ExceptionMessage = errorMessage ?? string.Empty;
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
