/*
 * Holds base URL, domain and API key. Internal setters limit filling to this assembly's builders.
 */
using FENNOLIN.SMTP.OAuth.Base;

namespace FENNOLIN.SMTP.MailGun
{
    public class MailGunConfig : IBuilderConfig
    {
        public string Url { get; internal set; }

        public string Domain { get; internal set; }

        public string ApiKey { get; internal set; }
    }
}
