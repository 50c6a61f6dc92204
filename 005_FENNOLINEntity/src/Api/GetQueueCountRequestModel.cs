using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: counts the queued jobs of an agent's channel.
    /// </summary>
    public class GetQueueCountRequestModel : IRequest<ResponseModel<int>>
    {
        public string AgentID { get; set; }
        public string Channel { get; set; }
    }
}
