/*
 * Declares four string settings on a configuration element (from, accessKey, accessSecret,
 * regionEndpoint), each read and written through the base ConfigurationElement indexer under its
 * attribute name.
 */
using System.Configuration;

namespace FENNOLIN.SMTP.AmazonSes
{
    public class AmazonConfigElement : ConfigurationElement
    {
        [ConfigurationProperty("from")]
        public string From
        {
            get => (string)this["from"];
            set => this["from"] = value;
        }

        [ConfigurationProperty("accessKey")]
        public string AccessKey
        {
            get => (string)this["accessKey"];
            set => this["accessKey"] = value;
        }

        /// <summary>
        /// The attribute in the config file is accessSecret, even though the property is named
        /// Secret.
        /// </summary>
        [ConfigurationProperty("accessSecret")]
        public string Secret
        {
            get => (string)this["accessSecret"];
            set => this["accessSecret"] = value;
        }

        /// <summary>
        /// The attribute is regionEndpoint, and its value is kept as a plain string.
        /// </summary>
        [ConfigurationProperty("regionEndpoint")]
        public string Region
        {
            get => (string)this["regionEndpoint"];
            set => this["regionEndpoint"] = value;
        }
    }
}
