using System;
using System.Globalization;

namespace FENNOLIN.DocumentFactory
{
    /// <summary>
    /// Builds the short failure messages reported when a document could not be
    /// rendered.
    ///
    /// Kept in its own class (no Aspose dependency) so the message logic can be
    /// exercised directly rather than only through the whole renderer.
    /// </summary>
    public static class RenderFailureReporter
    {
        /// <summary>
        /// Longest error message that is stored for the operator.
        /// </summary>
        public const int ErrorInfoMaxLength = 255;

        /// <summary>
        /// Summarises a render failure as "document {n} failed with {ExceptionType}",
        /// or "failed with {ExceptionType}" when no document number is known. Only
        /// exception type names are used, never messages.
        ///
        /// When the innermost exception has a different type than the outer one,
        /// both names are carried as "Outer -> Root".
        /// </summary>
        public static string Describe(Exception ex, int? documentIndex)
        {
            if (ex == null) throw new ArgumentNullException("ex");

            string failure = ex.GetType().Name;
            Exception inner = ex;
            while (inner.InnerException != null) inner = inner.InnerException;
            string root = inner.GetType().Name;
            // Matching type names are shown once. For example, IOException wrapping IOException
            // gives "IOException", while TargetInvocationException wrapping NullReferenceException
            // gives "TargetInvocationException -> NullReferenceException".
            if (!string.Equals(root, failure, StringComparison.Ordinal))
            {
                failure = string.Format(CultureInfo.InvariantCulture, "{0} -> {1}", failure, root);
            }

            if (!documentIndex.HasValue)
            {
                // Invariant culture keeps the document number free of culture-specific digit
                // grouping, so the text is the same on every machine.
                return string.Format(CultureInfo.InvariantCulture,
                    "failed with {0}", failure);
            }
            return string.Format(CultureInfo.InvariantCulture,
                "document {0} failed with {1}", documentIndex.Value, failure);
        }

        /// <summary>
        /// The message to print when no output file was produced.
        /// </summary>
        public static string MissingOutputMessage(string lastFailure)
        {
            // A null or empty failure text picks the second message, which tells the operator that
            // no output exists and no failure was reported.
            if (!string.IsNullOrEmpty(lastFailure))
            {
                return string.Format(CultureInfo.InvariantCulture,
                    "Render failed: {0}. No output file was produced.", lastFailure);
            }
            return "Rendered output file not found, and the renderer reported no failure.";
        }

        /// <summary>
        /// Truncates text to maxLength. Null, empty or short text is returned
        /// unchanged; a negative maxLength throws.
        /// </summary>
        public static string Cap(string text, int maxLength)
        {
            if (maxLength < 0) throw new ArgumentOutOfRangeException("maxLength");
            if (string.IsNullOrEmpty(text) || text.Length <= maxLength) return text;
            // A maxLength of 0 gives an empty string for non-empty text. For example,
            // Cap("abcdef", 4) returns "abcd".
            return maxLength == 0 ? string.Empty : text.Substring(0, maxLength);
        }
    }
}
