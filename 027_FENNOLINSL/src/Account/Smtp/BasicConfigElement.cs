/*
 * Maps the attributes of the plain SMTP server element onto typed properties: server, username,
 * password, port, SSL, sender address and the default-credentials flag. Each property reads and
 * writes the base element's value under the key named in its ConfigurationProperty attribute.
 * Renaming an attribute therefore means changing both strings.
 */
using System.Configuration;
using System.Linq;

namespace FENNOLIN.SL.Account.Smtp
{
    public class BasicConfigElement : ConfigurationElement
    {
        [ConfigurationProperty("server")]
        public string Server
        {
            get { return (string)base["server"]; }
            set { base["server"] = value; }
        }

        [ConfigurationProperty("username")]
        public string Username
        {
            get { return (string)base["username"]; }
            set { base["username"] = value; }
        }

        [ConfigurationProperty("password")]
        public string Password
        {
            get { return (string)base["password"]; }
            set { base["password"] = value; }
        }

        [ConfigurationProperty("port")]
        public int Port
        {
            // The value is unboxed directly, so it must be stored as an int here, and as a bool
            // for Ssl and DefaultCredentials.
            get { return (int)base["port"]; }
            set { base["port"] = value; }
        }

        [ConfigurationProperty("ssl")]
        public bool Ssl
        {
            get { return (bool)base["ssl"]; }
            set { base["ssl"] = value; }
        }

        [ConfigurationProperty("from")]
        public string From
        {
            get { return (string)base["from"]; }
            set { base["from"] = value; }
        }

        [ConfigurationProperty("defaultCredentials")]
        public bool DefaultCredentials
        {
            get { return (bool)base["defaultCredentials"]; }
            set { base["defaultCredentials"] = value; }
        }
    }
}
