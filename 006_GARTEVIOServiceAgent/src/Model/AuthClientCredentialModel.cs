namespace GARTEVIO.ServiceAgent.Model
{
    using Newtonsoft.Json;

    /// <summary>
    /// Client Credential Model Implementation
    /// </summary>
    public class AuthClientCredentialModel : AuthBaseModel
    {
        /// <summary>
        /// Gets or sets the Client Id.
        /// </summary>
        [JsonProperty("client_id")]
        public string ClientId { get; set; }

        /// <summary>
        /// Gets or sets the Client Secret.
        /// </summary>
        [JsonProperty("client_secret")]
        public string ClientSecret { get; set; }

        /// <summary>
        /// Gets the auth grant_type.
        /// </summary>
        [JsonProperty("grant_type")]
        public override string GrantType { get { return "client_credentials"; } }
    }
}
