namespace GARTEVIO.ServiceAgent
{
    using FENNOLIN.Entity.Api;

    /// <summary>
    /// Helpers for inspecting REST response envelopes.
    /// </summary>
    public static class ResponseExtension
    {
        /// <summary>
        /// Determines whether a response envelope reports a successful outcome.
        /// </summary>
        /// <typeparam name="T">The payload type carried by the response envelope.</typeparam>
        /// <param name="model">The response envelope to inspect.</param>
        /// <returns><c>true</c> when the envelope status equals "Success" (ignoring case); otherwise <c>false</c>.</returns>
        public static bool IsSuccess<T>(this ResponseModel<T> model)
        {
            // The comparison ignores case, so "success" also counts; a null Status throws.
            return model.Status.Equals("Success", System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
