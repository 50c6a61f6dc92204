/*
 * Fluent first stage of sending. Create starts with an empty MailGunConfig, and WithUrl,
 * WithDomain and WithApiKey fill it and return the same builder for chaining. Build passes the
 * config to a new MailGunEmailBuilder.
 */
using FENNOLIN.SMTP.OAuth.Base;
using System.Threading.Tasks;

namespace FENNOLIN.SMTP.MailGun
{
    public sealed class MailGunAuthBuilder : AuthBuilder<MailGunAuthBuilder, MailGunConfig>, IBuilder<MailGunEmailBuilder>
    {
        private MailGunAuthBuilder(MailGunConfig config) : base(config) { }

        public static MailGunAuthBuilder Create() => new MailGunAuthBuilder(new MailGunConfig());

        public MailGunAuthBuilder WithUrl(string url)
        {
            Config.Url = url;

            return this;
        }

        public MailGunAuthBuilder WithDomain(string domain)
        {
            Config.Domain = domain;
            return this;
        }

        public MailGunAuthBuilder WithApiKey(string apiKey)
        {
            Config.ApiKey = apiKey;
            return this;
        }

        /// <summary>
        /// Wraps the result in a completed task. No request is made here and no value is checked.
        /// </summary>
        public Task<MailGunEmailBuilder> Build()
        {
            return Task.FromResult(new MailGunEmailBuilder(Config));
        }
    }
}
