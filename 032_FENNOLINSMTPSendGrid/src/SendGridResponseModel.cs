/*
 * Reads the message text of each entry in the errors array of a response body.
 */
using Newtonsoft.Json;

namespace FENNOLIN.SMTP.SendGrid
{
    public class SendGridResponseModel
    {
        [JsonProperty("errors")]
        public Errors[] Error { get; set; }

        public class Errors
        {
            [JsonProperty("message")]
            public string Message { get; set; }
        }
    }
}
