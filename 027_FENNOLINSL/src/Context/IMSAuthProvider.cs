/*
 * Asynchronously obtains a Microsoft Graph authorization code and an access token over HTTP.
 */
using FENNOLIN.Network;
using FENNOLIN.SL.Extension;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Context
{
    public interface IMSAuthProvider
    {
        Task<MicrosoftAuthTokenProvider.OauthAuthorizeResponse> GetGraphAuthorizationCodeWithHttpAsync();
        Task<MicrosoftAuthTokenProvider.OauthTokenResponse> GetGraphAccessTokenWithHttpAsync();
    }
}
