using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: reads the configuration of one channel (module and port) of an agent.
    /// </summary>
    public class GetChannelConfigRequestModel : IRequest<ResponseModel<FENNOLIN.Entity.Fax.FaxChannel>>
    {
        public int AgentId { get; set; }
        public string Module { get; set; }
        public int Channel { get; set; }
    }
}
