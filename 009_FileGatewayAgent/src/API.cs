/*
 * Holds the relative endpoint paths the agent calls. Each path is built at compile time by
 * appending a route to the shared dispatch base, and the paths are grouped into nested classes by
 * request kind.
 */
namespace FileGatewayAgent
{
    internal class API
    {
        internal const string Base = "/api/dispatch";

        /// <summary>
        /// Empty, so no endpoint is grouped here.
        /// </summary>
        internal class Put
        {
        }

        internal class Get
        {
            internal const string AuthGateway = Base + "/auth_gateway";
            internal const string FilterGateway = Base + "/filter_gateway";
            internal const string AuthUserGateway = Base + "/authuser_gateway";
        }

        internal class Post
        {
            internal const string SendMessage_Gateway = Base + "/sendmessage_gateway";
            internal const string Upload = Base + "/upload_file";
            internal const string SendMail = Base + "/mail";
            internal const string InvokeGateway = Base + "/invoke_gateway";
        }
    }
}
