/*
 * Declares three struct response shapes: the status of one channel, one utilization number and one
 * fax server flag. As structs they are copied on assignment and are never null. Unset numbers and
 * flags read as 0 and false, and unset strings read as null.
 */
using MediatR;

namespace FENNOLIN.Entity.Api
{
    public struct ChannelStatusResponse
    {
        public int AgentId { get; set; }
        public string Module { get; set; }
        public int Port { get; set; }
        public int ConnectTime { get; set; }
        public int ConnectSpeed { get; set; }
        public int CurrentPage { get; set; }
        public string State { get; set; }
        public bool IsActive { get; set; }
        public int FaActiveChans { get; set; }
        public int FaUtilization { get; set; }
        public bool FaIsStarted { get; set; }
        public string RemoteId	{ get; set; }
    }
    public struct ChannelUtilizationResponse
    {
        public int Value { get; set; }
    }
    public struct FaxServerStatusResponse
    {
        public bool Value { get; set; }
    }
}
