/*
 * CreateSession and RefreshSession obtain OAuth tokens from the shared /oauth/token endpoint. Each
 * call posts the request model through a single RequestClient, checks that the token is usable,
 * and then installs it in the ambient AuthContextSession. SetToken on that session starts its
 * refresh scheduler. Neither method throws. Success or failure comes back as a ResponseModel whose
 * Status is "Success" or "Error", and any exception's message is copied into Message.
 */
using GARTEVIO.ServiceAgent.Model;
using FENNOLIN.Entity.Api;
using System;
using System.Threading.Tasks;

namespace GARTEVIO.ServiceAgent
{
    /// <summary>
    /// Obtains OAuth tokens and hands them to the ambient <see cref="AuthContextSession"/>.
    /// </summary>
    public sealed class AuthenticationFactory
    {
        /// <summary>
        /// One RequestClient is created with the singleton and shared by every call, including the
        /// retries made by AuthContextSession's refresh loop through Instance.
        /// </summary>
        private readonly RequestClient _request;

        private static AuthenticationFactory _instance;

        public static AuthenticationFactory Instance => _instance ?? (_instance = new AuthenticationFactory());

        private AuthenticationFactory()
        {
            _request = new RequestClient();
        }

        //Create Session
        public async Task<ResponseModel<object>> CreateSession(AuthBaseModel model, bool autoRefresh = true)
        {
            var response = new ResponseModel<object>();

            try
            {
                AuthTokenModel token = default;

                // Type patterns never match null, so a null model falls to default along with any
                // unsupported model type. The exception thrown there is caught below and reported
                // as Status "Error".
                switch (model)
                {
                    case AuthResourceOwnerModel resourceOwnerModel:
                        token = await _request.Execute<AuthResourceOwnerModel, AuthTokenModel>(resourceOwnerModel, "/oauth/token", RequestType.POST);
                        break;
                    case AuthClientCredentialModel clientCredentialModel:
                        token = await _request.Execute<AuthClientCredentialModel, AuthTokenModel>(clientCredentialModel, "/oauth/token", RequestType.POST);
                        break;
                    default:
                        throw new Exception("Can't authorize service");
                }

                // Verify shape before reporting success: an empty or malformed
                // token response must not be latched as authenticated.
                if (!IsUsable(token))
                {
                    response.Status = "Error";
                    response.Message = "OAuth token response was empty or malformed";
                    return response;
                }

                //Token Session
                var context = AuthContextSession.Instance;
                // These are assigned before SetToken, so the scheduler that SetToken starts sees
                // this call's credentials and auto-refresh choice when it retries.
                context.AutoRefreshToken = autoRefresh;
                context.SetAuthModel(model);
                context.SetToken(token);

                // AuthContextSession treats a refresh attempt as successful only when Status
                // equals "Success", ignoring case.
                response.Status = "Success";
                response.Message = "Successfuly Authenticated.";
            }
            catch (Exception ex)
            {
                response.Status = "Error";
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// A token is usable only if it carries a value AND a positive lifetime.
        /// </summary>
        private static bool IsUsable(AuthTokenModel token)
        {
            // A token whose ExpireDate equals its IssuedDate has zero lifetime and is rejected, so
            // SetToken is only reached with a positive lifetime.
            return !string.IsNullOrEmpty(token.Token) && token.ExpireDate > token.IssuedDate;
        }

        //Refresh Session
        public async Task<ResponseModel<object>> RefreshSession(AuthRefreshTokenModel model)
        {
            var response = new ResponseModel<object>();

            try
            {
                // Only the token is replaced here. The stored auth model and AutoRefreshToken keep
                // their earlier values, so later scheduled retries still use the model from the
                // last CreateSession.
                var token = await _request.Execute<AuthRefreshTokenModel, AuthTokenModel>(model, "/oauth/token", RequestType.POST);
                if (!IsUsable(token))
                {
                    response.Status = "Error";
                    response.Message = "OAuth token response was empty or malformed";
                    return response;
                }

                AuthContextSession.Instance.SetToken(token);

                response.Status = "Success";
                response.Message = "Successfuly Authenticated.";
            }
            catch (Exception ex)
            {
                response.Status = "Error";
                response.Message = ex.Message;
            }

            return response;
        }
    }
}
