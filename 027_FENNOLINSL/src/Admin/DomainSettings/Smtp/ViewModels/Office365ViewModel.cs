namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels
{
    /// <summary>
    /// Hold ViewModel related to Office365
    /// </summary>
    public class Office365ViewModel : BaseSettingViewModel
    {
        /// <summary>
        /// Gets or sets the OAuth 2.0 tenant id or Azure Active directory tenant id for the application.
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// Gets or sets the OAuth 2.0 scopes requested for the application.
        /// </summary>
        public string[] Scopes { get; set; } = new string[] { "https://graph.microsoft.com/.default" };

        /// <summary>
        /// Gets or sets Email ID.
        /// </summary>
        public string ServiceAccountEmail { get; set; }

        /// <summary>
        /// True when <see cref="BaseSettingViewModel.ClientSecret"/> currently holds the encrypted
        /// blob from storage (the administrator didn't type a new secret). The backend decrypts it
        /// before saving.
        /// </summary>
        public bool ClientSecretValueEncrypted { get; set; }
    }
}
