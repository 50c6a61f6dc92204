using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: reschedules an agent's jobs older than MsgAge; answered with no value.
    /// </summary>
    public class RescheduleQueueRequestModel : IRequest
    {
        public string AgentID { get; set; }
        public int MsgAge { get; set; }
    }
}
