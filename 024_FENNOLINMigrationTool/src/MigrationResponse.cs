/*
 * Holds one migration status message, optionally a header, with an optional exception and a done
 * flag.
 */
using System;

namespace FENNOLIN.MigrationTool
{
    public class MigrationResponse
    {
        public MigrationResponse()
        {
        }
        
        public MigrationResponse(string message)
        {
            Message = message;
        }
        
        /// <summary>
        /// Header responses keep Error null and IsDone false.
        /// </summary>
        public static MigrationResponse CreateHeader(string message)
        {
            return new MigrationResponse() { IsHeader = true, Message = message };
        }
        
        public Exception Error { get; set; }
        public bool IsDone { get; set; }
        /// <summary>
        /// Computed, not stored: a response counts as failed only while Error is non-null.
        /// </summary>
        public bool HasError { get { return Error != null; } }
        public string Message { get; set; }
        public bool IsHeader { get; set; }
    }
}
