/*
 * Holds the API key, settable only from within this assembly.
 */
using FENNOLIN.SMTP.OAuth.Base;

namespace FENNOLIN.SMTP.SendGrid
{
    public class SendGridConfig : IBuilderConfig
    {
        public string ApiKey { get; internal set; }
    }
}
