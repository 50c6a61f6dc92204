using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: reports an agent's active channels, utilization and started state; answered with no value.
    /// </summary>
    public class UpdateFaxAgentConfigRequestModel : IRequest
    {
        public int AgentId { get; set; }
        public int ActiveChans { get; set; }
        public int Utilization { get; set; }
        public bool Status { get; set; }
    }
}
