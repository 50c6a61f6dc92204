using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Reports a gateway start with its licence state; answered with no value.
    /// </summary>
    public class InvokeGatewayRequestModel : IRequest
    {
        public int AgentId { get; set; }
        public string EvalInfo { get; set; }
        public string LicenseCode { get; set; }
        public string LicenseStatus { get; set; }
    }
}
