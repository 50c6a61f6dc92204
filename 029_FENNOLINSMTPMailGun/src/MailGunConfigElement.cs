/*
 * Maps the from, url, domain and apiKey attributes of a configuration element onto string
 * properties. Each getter and setter goes through the ConfigurationElement indexer, using the same
 * key as its attribute.
 */
using System.Configuration;

namespace FENNOLIN.SMTP.MailGun
{
    public class MailGunConfigElement : ConfigurationElement
    {
        /// <summary>
        /// Keep each indexer key identical to the name in its ConfigurationProperty attribute,
        /// since that name binds the attribute to the stored value.
        /// </summary>
        [ConfigurationProperty("from")]
        public string From
        {
            get
            {
                return (string)this["from"];
            }
            set
            {
                this["from"] = value;
            }
        }
        [ConfigurationProperty("url")]
        public string Url
        {
            get
            {
                return (string)this["url"];
            }
            set
            {
                this["url"] = value;
            }
        }
        [ConfigurationProperty("domain")]
        public string Domain
        {
            get
            {
                return (string)this["domain"];
            }
            set
            {
                this["domain"] = value;
            }
        }

        [ConfigurationProperty("apiKey")]
        public string ApiKey
        {
            get
            {
                return (string)this["apiKey"];
            }
            set
            {
                this["apiKey"] = value;
            }
        }
    }
}
