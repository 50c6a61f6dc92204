namespace GARTEVIO.ServiceAgent.Model
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// Token answered by the OAuth token endpoint. A value type, so a failed request yields an
    /// empty token (no value, zero lifetime) instead of null.
    /// </summary>
    public struct AuthTokenModel
    {
        [JsonProperty("access_token")]
        public string Token { get; set; }

        [JsonProperty("token_type")]
        public string Type { get; set; }

        [JsonProperty(".issued")]
        public DateTime IssuedDate { get; set; }

        [JsonProperty(".expires")]
        public DateTime ExpireDate { get; set; }
    }
}
