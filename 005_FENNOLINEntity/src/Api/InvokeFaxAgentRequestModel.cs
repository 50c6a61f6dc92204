using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: reports an agent start with its licence state; answered with no value.
    /// </summary>
    public class InvokeFaxAgentRequestModel : IRequest
    {
        public int AgentId { get; set; }
        public string LicStatus { get; set; }
        public string EvalInfo { get; set; }
        public string Plk { get; set; }
        public string Bc { get; set; }
    }
}
