/*
 * Obtains Microsoft identity platform OAuth results over raw HTTP through a single shared
 * instance. One method fetches the v2.0 authorize page as HTML for an implicit token flow. The
 * other posts client credentials read from app settings to the token endpoint and deserializes the
 * JSON reply. Both create and dispose their own HttpClient per call and keep no state between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Web;

namespace FENNOLIN.SL.Extension
{
    public class MicrosoftAuthTokenProvider : Context.IMSAuthProvider
    {
        private TokenStorage.SessionTokenCache TokenCache { get; set; }

        /// <summary>
        /// Read once from app settings when the singleton is built, so later config changes are not
        /// seen; a missing key leaves the field null.
        /// </summary>
        private string redirectUri = ConfigurationManager.AppSettings["ida:RedirectUri"];
        private string appId = ConfigurationManager.AppSettings["ida:clientId"];
        private string appSecret = ConfigurationManager.AppSettings["ida:clientSecret"];
        private string scopes = ConfigurationManager.AppSettings["ida:GraphScopes"];
        private string authority = ConfigurationManager.AppSettings["ida:Authority"];


        /// <summary>
        /// Sends a HTTP request to:
        /// GET https://login.microsoftonline.com/common/oauth2/v2.0/authorize
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<OauthAuthorizeResponse> GetGraphAuthorizationCodeWithHttpAsync()
        {
            var pointURL = $"https://login.microsoftonline.com/{"common"}" + "/oauth2/v2.0/authorize";

            // These locals shadow the configured fields of the same names, so this method never
            // uses the app settings values.
            var scopes = "files.read";
            var clientId = "YOUR_CLIENT_ID";
            var redirectUri = "http://localhost:34223/";
            // The query string is assembled without URL-encoding, so the redirect URI's colon and
            // slashes go out as written.
            var url = $"{pointURL}?client_id={clientId}&scope={scopes}&response_type=token&redirect_uri={redirectUri}";


            OauthAuthorizeResponse result = new OauthAuthorizeResponse();

            using (var httpClient = new HttpClient())
            {
                using (var request = new HttpRequestMessage(HttpMethod.Get, pointURL))
                {
                    request.Content = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("client_id", clientId),
                        new KeyValuePair<string, string>("scope", scopes),
                        new KeyValuePair<string, string>("redirect_uri", redirectUri),
                        new KeyValuePair<string, string>("response_type", "token")
                    });

                    // Only the prebuilt URL with its query string is sent; the request object
                    // above is not passed to the client.
                    HttpResponseMessage response = await httpClient.GetAsync(url);

                    // Only a 200 counts as success here; any other status, including other 2xx
                    // codes, throws.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var html = await response.Content.ReadAsStringAsync();
                        // The authorize endpoint returns a sign-in page, so only SignInHTML is
                        // filled and Authorization_code stays null.
                        result.SignInHTML = html;


                    }
                    else
                    {
                        throw new System.Exception(ConversionUtils.ConvertToString(response.Content));
                    }

                    return result;
                }

            }

        }

        /// <summary>
        /// Sends a HTTP request to:
        /// POST https://login.microsoftonline.com/common/oauth2/v2.0/token
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<OauthTokenResponse> GetGraphAccessTokenWithHttpAsync()
        {

            var pointURL = $"https://login.microsoftonline.com/{"common"}" + "/oauth2/v2.0/token";
            var resource = "https://graph.microsoft.com";

            using (var httpClient = new HttpClient())
            {
                using (var request = new HttpRequestMessage(HttpMethod.Post, pointURL))
                {
                    // Client credentials grant: the app authenticates as itself with its
                    // configured id and secret, so no user is involved.
                    request.Content = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("grant_type", "client_credentials"),
                        new KeyValuePair<string, string>("client_id", appId),
                        new KeyValuePair<string, string>("client_secret", appSecret),
                        new KeyValuePair<string, string>("resource", resource)
                    });

                    HttpResponseMessage response = await httpClient.SendAsync(request);

                    // Throws HttpRequestException on any non-2xx status, so a failed grant never
                    // reaches deserialization.
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsAsync<OauthTokenResponse>();
                }


            }
        }

        /// <summary>
        /// Expires_on is kept as the raw string from the JSON reply, not parsed into a time.
        /// </summary>
        public class OauthTokenResponse
        {
            public string Expires_on { get; set; }
            public string Access_token { get; set; }
        }

        public class OauthAuthorizeResponse
        {
            public string Authorization_code { get; set; }
            public string SignInHTML { get; set; }
        }

        #region "Singelton"

        /// <summary>
        /// Created during type initialization, which the runtime runs once, so every caller of
        /// Instance shares this object.
        /// </summary>
        private static readonly MicrosoftAuthTokenProvider instance = new MicrosoftAuthTokenProvider();

        /// <summary>
        /// Private so that Instance is the only way to obtain a provider.
        /// </summary>
        private MicrosoftAuthTokenProvider()
        {

        }

        public static MicrosoftAuthTokenProvider Instance
        {
            get
            {
                return instance;
            }
        }
        #endregion
    }
}
