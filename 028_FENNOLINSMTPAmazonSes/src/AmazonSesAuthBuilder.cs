using System.Threading.Tasks;
using FENNOLIN.SMTP.OAuth.Base;

namespace FENNOLIN.SMTP.AmazonSes
{
    /// <summary>
    /// First stage of the fluent chain: collects credentials and region into one AsesConfig, then
    /// hands that same instance to the email builder.
    /// </summary>
    public class AmazonSesAuthBuilder : AuthBuilder<AmazonSesAuthBuilder, AsesConfig>,
        IBuilder<AmazonSesEmailBuilder>
    {
        /// <summary>
        /// Private so instances come only from Create, each with a fresh config.
        /// </summary>
        private AmazonSesAuthBuilder(AsesConfig config) : base(config)
        {
        }

        /// <summary>
        /// Creates an initial builder object exposing methods required to configure the AWS credentials.
        /// </summary>
        /// <returns>AmazonSesAuthBuilder</returns>
        public static AmazonSesAuthBuilder Create()
        {
            return new AmazonSesAuthBuilder(new AsesConfig());
        }

        /// <summary>
        /// Valid AWS access key
        /// </summary>
        /// <param name="key">An access key obtained on AWS</param>
        /// <returns>AmazonSesAuthBuilder</returns>
        public AmazonSesAuthBuilder WithAccessKey(string key)
        {
            Config.AccessKey = key;
            return this;
        }

        /// <summary>
        /// The AWS Secret for the corresponding access key.
        /// </summary>
        /// <param name="secret">A valid secret for the AWS access key</param>
        /// <returns>AmazonSesAuthBuilder</returns>
        public AmazonSesAuthBuilder WithSecret(string secret)
        {
            Config.Secret = secret;
            return this;
        }

        /// <summary>
        /// The region of the AWS server where the Amazon Simple Email service will send the requests to for email sending. 
        /// </summary>
        /// <param name="region">A valid region name</param>
        /// <returns>AmazonSesAuthBuilder</returns>
        public AmazonSesAuthBuilder WithRegion(string region)
        {
            // Expects a system name such as a value from AmazonRegionEndpoints.List; it is not
            // checked here, only when sending.
            Config.Region = region;
            return this;
        }

        /// <summary>
        /// Method begins the building process for an e-mail before sending.
        /// </summary>
        /// <returns>AmazonSesEmailBuilder</returns>
        public Task<AmazonSesEmailBuilder> Build()
        {
            // Completes synchronously; the Task shape only satisfies IBuilder. The config is
            // shared, not copied, so later With calls on this builder still change it.
            return Task.FromResult(new AmazonSesEmailBuilder(Config));
        }
    }
}
