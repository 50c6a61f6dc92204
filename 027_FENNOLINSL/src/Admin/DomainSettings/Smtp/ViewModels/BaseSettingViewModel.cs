using Newtonsoft.Json;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels
{
    /// <summary>
    /// Base class of the SMTP provider setting view models
    /// </summary>
    public abstract class BaseSettingViewModel
    {
        /// <summary>
        /// This field will not serialize in json format
        /// </summary>
        [JsonIgnore]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the OAuth 2.0 client id for the application.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Gets or sets the OAuth 2.0 client secret for the application.
        /// </summary>
        public string ClientSecret { get; set; }
    }
}
