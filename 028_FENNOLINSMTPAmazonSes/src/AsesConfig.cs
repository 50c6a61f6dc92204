/*
 * Holds the AWS access key, secret and region name, which only this assembly can set.
 */
using FENNOLIN.SMTP.OAuth.Base;

namespace FENNOLIN.SMTP.AmazonSes
{
    public class AsesConfig : IBuilderConfig
    {
        public string AccessKey { get; internal set; }

        public string Secret { get; internal set; }

        public string Region { get; internal set; }
    }
}
