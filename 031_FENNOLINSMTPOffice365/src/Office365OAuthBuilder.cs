using FENNOLIN.SMTP.OAuth.Base;
using System.Threading.Tasks;

namespace FENNOLIN.SMTP.Office365
{
    /// <summary>
    /// The fluent builder for OAuth authentication in Office 365.
    /// </summary>
    public class Office365OAuthBuilder : AuthBuilder<Office365OAuthBuilder, Office365Config>,
        IBuilder<Office365EmailBuilder>
    {
        /// <summary>
        /// Private so that instances come only from Create, each with its own fresh config.
        /// </summary>
        private Office365OAuthBuilder(Office365Config config) : base(config) { }

        /// <summary>
        /// Creates a fluent builder instance.
        /// </summary>
        /// <returns>A fluent builder instance.</returns>
        public static Office365OAuthBuilder Create() => new Office365OAuthBuilder(new Office365Config());

        /// <summary>
        /// The Microsoft ClientId key from an Azure App Registration to access the MS Graph endpoint.
        /// </summary>
        /// <param name="clientId">The Microsoft ClientId key.</param>
        /// <returns>A fluent builder instance.</returns>
        public Office365OAuthBuilder WithClientId(string clientId)
        {
            // Each With method overwrites the earlier value, so the last call wins.
            Config.ClientId = clientId;
            return this;
        }

        /// <summary>
        /// The Microsoft ClientSecret key from an Azure App Registration to access the MS Graph endpoint.
        /// </summary>
        /// <param name="clientSecret">The Microsoft ClientSecret key.</param>
        /// <returns>A fluent builder instance.</returns>
        public Office365OAuthBuilder WithClientSecret(string clientSecret)
        {
            Config.ClientSecret = clientSecret;
            return this;
        }

        /// <summary>
        /// The Microsoft TenantId key from an Azure App Registration to access the MS Graph endpoint.
        /// </summary>
        /// <param name="tenanId">The Microsoft TenantId key.</param>
        /// <returns>A fluent builder instance.</returns>
        public Office365OAuthBuilder WithTenantId(string tenanId)
        {
            Config.TenantId = tenanId;
            return this;
        }

        /// <summary>
        /// The email of the service account to send the mail (Office 365 account).
        /// </summary>
        /// <param name="serviceEmail">The email of the service account to send the mail.</param>
        public Office365OAuthBuilder WithServiceEmail(string serviceEmail)
        {
            Config.ServiceEmail = serviceEmail;
            return this;
        }

        /// <summary>
        /// Sets up the default scopes for MS Graph access.
        /// [https://graph.microsoft.com/.default].
        /// </summary>
        public Office365OAuthBuilder WithDefaultScopes()
        {
            // Replaces any scopes set before, so calling WithScopes afterwards overrides these,
            // and vice versa.
            Config.Scopes = new string[] { "https://graph.microsoft.com/.default" };
            return this;
        }

        /// <summary>
        /// The scopes for MS Graph access.
        /// </summary>
        /// <param name="scopes">The scopes for MS Graph access.</param>
        public Office365OAuthBuilder WithScopes(string[] scopes)
        {
            // The array is stored as given; an empty or null array reaches the Graph client
            // unchanged when sending.
            Config.Scopes = scopes;
            return this;
        }

        /// <summary>
        /// Build the fluent object.
        /// </summary>
        /// <returns>The fluent object to consume to send the mail.</returns>
        public Task<Office365EmailBuilder> Build() => Task.FromResult(new Office365EmailBuilder(Config));
    }
}
