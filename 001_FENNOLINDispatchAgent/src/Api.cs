/*
 * Holds the relative route paths of the dispatch server's API as string constants, split into a
 * Post group and a Get group. Callers pass a route together with a separate request type, so the
 * group name does not itself choose the HTTP verb; the Dispatcher sends Post routes with
 * RequestType.Put.
 */
namespace FENNOLIN.DispatchAgent
{
    internal class Api
    {
        /// <summary>
        /// Every route below repeats this prefix as a literal instead of building on Base, so
        /// editing Base alone changes none of them.
        /// </summary>
        internal const string Base = "/api/dispatch";

        internal class Post
        {
            internal const string AutoSync = "/api/dispatch/autosync";

            internal const string SendMessage = "/api/dispatch/send_message";

            internal const string InvokeGateway = "/api/dispatch/invoke_gateway";

            internal const string PurgeItems = "/api/dispatch/purge_items";

            internal const string PurgeLogs = "/api/dispatch/purge_logs";

            internal const string PurgeErrorLogs = "/api/dispatch/purge_error";

            internal const string QuerySchedule = "/api/dispatch/schedule";

            internal const string SendMessageGateway = "/api/dispatch/sendmessage_gateway";

            internal const string SendEmail = "/api/dispatch/mail";

            internal const string UploadFile = "/api/dispatch/upload_file";

            internal const string UpdateProcessQueue = "/api/dispatch/processed_failed_queue";
        }

        /// <summary>
        /// The Dispatcher calls these queue routes with RequestType.Get, and each call yields at
        /// most one queued job.
        /// </summary>
        internal class Get
        {
            internal const string AuthenticateGateway = "/api/dispatch/auth_gateway";

            internal const string FilterGateway = "/api/dispatch/filter_gateway";

            internal const string GetEmailQueue = "/api/dispatch/emailq";

            internal const string GetFileQueue = "/api/dispatch/fileq";

            internal const string GetFtpQueue = "/api/dispatch/ftpq";

            internal const string GetHttpQueue = "/api/dispatch/httpq";

            internal const string GetInternalQueue = "/api/dispatch/internalq";

            internal const string GetPrintQueue = "/api/dispatch/printq";

            internal const string GetUnprocessedQueue = "/api/dispatch/unprocessed_queue";
        }
    }
}
