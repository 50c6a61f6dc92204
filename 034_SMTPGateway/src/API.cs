/*
 * Groups constant URL path strings into nested classes named for HTTP verbs, each built by
 * appending one segment to a shared base path.
 */
namespace SMTPGateway
{
    internal class API
    {
        /// <summary>
        /// All seven paths below are built from this value, so changing it changes every path.
        /// </summary>
        internal const string Base = "/api/dispatch";
        internal class Put
        {
            internal const string AuthGateway = Base + "/auth_gateway";
        }

        internal class Get
        {
            /// <summary>
            /// This is the same string as Put.AuthGateway; only the enclosing class tells them
            /// apart.
            /// </summary>
            internal const string AuthGateway = Base + "/auth_gateway";
            internal const string FilterGateway = Base + "/filter_gateway";
            internal const string AuthUserGateway = Base + "/authuser_gateway";
        }

        internal class Post
        {
            internal const string SendMessage_Gateway = Base + "/sendmessage_gateway";
            internal const string Upload = Base + "/upload_file";
            internal const string SendMail = Base + "/mail";
        }
    }
}
