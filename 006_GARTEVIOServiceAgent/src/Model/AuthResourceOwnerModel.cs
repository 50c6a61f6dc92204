namespace GARTEVIO.ServiceAgent.Model
{
    using Newtonsoft.Json;

    /// <summary>
    /// Resource Owner Credential Model Implementation
    /// </summary>
    public class AuthResourceOwnerModel : AuthBaseModel
    {
        /// <summary>
        /// Gets or sets the client username.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the client password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets Grant Type.
        /// </summary>
        [JsonProperty("grant_type")]
        public override string GrantType { get { return "password"; } }
    }
}
