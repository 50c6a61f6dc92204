using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: resets an agent's jobs older than MsgAge; answered with no value.
    /// </summary>
    public class ResetQueueRequestModel : IRequest
    {
        public string AgentID { get; set; }
        public int MsgAge { get; set; }
    }
}
