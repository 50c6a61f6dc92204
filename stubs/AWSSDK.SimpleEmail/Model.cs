// Stands in for the request/response models of Amazon.SimpleEmail.Model (AWSSDK.SimpleEmail) that the SES client uses.
using System.IO;
using System.Net;

namespace Amazon.SimpleEmail.Model
{
    public class RawMessage
    {
        public RawMessage(MemoryStream data) { Data = data; }
        public MemoryStream Data { get; set; }
    }

    public class SendRawEmailRequest
    {
        public SendRawEmailRequest(RawMessage rawMessage) { RawMessage = rawMessage; }
        public RawMessage RawMessage { get; set; }
    }

    public class SendRawEmailResponse
    {
        public string MessageId { get; set; }
        public HttpStatusCode HttpStatusCode { get; set; }
    }
}
