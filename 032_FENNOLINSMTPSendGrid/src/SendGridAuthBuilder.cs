/*
 * Fluent first step: Create starts an empty config, WithApiKey fills it, and Build hands that same
 * config object to a new SendGridEmailBuilder in a completed task.
 */
using FENNOLIN.SMTP.OAuth.Base;
using System.Threading.Tasks;

namespace FENNOLIN.SMTP.SendGrid
{
    public sealed class SendGridAuthBuilder : AuthBuilder<SendGridAuthBuilder, SendGridConfig>
    {
        private SendGridAuthBuilder(SendGridConfig config) : base(config)
        {
        }

        public static SendGridAuthBuilder Create()
        {
            return new SendGridAuthBuilder(new SendGridConfig());
        }

        public SendGridAuthBuilder WithApiKey(string apiKey)
        {
            // A second call replaces the key; nothing is checked here.
            Config.ApiKey = apiKey;

            return this;
        }

        public Task<SendGridEmailBuilder> Build()
        {
            return Task.FromResult(new SendGridEmailBuilder(Config));
        }
    }
}
