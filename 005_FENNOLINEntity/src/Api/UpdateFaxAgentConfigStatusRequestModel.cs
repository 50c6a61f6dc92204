using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: reports where an agent keeps its configuration and service; answered with no value.
    /// </summary>
    public class UpdateFaxAgentConfigStatusRequestModel : IRequest
    {
        public int AgentId { get; set; }
        public string ConfigPath { get; set; }
        public string ServicePath { get; set; }
    }
}
