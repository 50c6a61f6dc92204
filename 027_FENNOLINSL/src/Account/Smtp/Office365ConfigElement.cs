using System.Configuration;

namespace FENNOLIN.SL.Account.Smtp
{
    /// <summary>
    /// The "office365" element of the smtp section: the mailbox mail is sent from and the app
    /// registration (tenant, client, secret) that may send as it.
    /// </summary>
    public class Office365ConfigElement : ConfigurationElement
    {
        [ConfigurationProperty("from")]
        public string From
        {
            get => (string)this["from"];
            set => this["from"] = value;
        }

        [ConfigurationProperty("tenantId")]
        public string TenantId
        {
            get => (string)this["tenantId"];
            set => this["tenantId"] = value;
        }

        [ConfigurationProperty("clientId")]
        public string ClientId
        {
            get => (string)this["clientId"];
            set => this["clientId"] = value;
        }

        [ConfigurationProperty("clientSecret")]
        public string ClientSecret
        {
            get => (string)this["clientSecret"];
            set => this["clientSecret"] = value;
        }
    }
}
