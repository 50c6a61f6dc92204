using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: asks which channels an agent is to start.
    /// </summary>
    public class InvokeFaxChannelRequestModel : IRequest<ResponseModel<string>>
    {
        public int AgentId { get; set; }
    }
}
