/*
 * Maps the apikey and from attributes of a configuration element to string properties, read and
 * written through the base class indexer.
 */
using System.Configuration;

namespace FENNOLIN.SMTP.SendGrid
{
    public class SendGridConfigElement : ConfigurationElement
    {
        [ConfigurationProperty("apikey")]
        public string ApiKey
        {
            get => (string)this["apikey"];
            set => this["apikey"] = value;
        }

        [ConfigurationProperty("from")]
        public string From
        {
            get => (string)this["from"];
            set => this["from"] = value;
        }
    }
}
