using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: A fax job built by a gateway; the Recp* arrays hold one entry per recipient, the file arrays one per document.
    /// </summary>
    public class SendMessageGatewayRequestModel : IRequest<ResponseModel<string>>
    {
        public string UserId { get; set; }
        public string SenderName { get; set; }
        public string SenderCompName { get; set; }
        public string Subject { get; set; }
        public string Note { get; set; }
        public string BillingCode { get; set; }
        public string ScheduleDate { get; set; }
        public int Priority { get; set; }
        public bool IsOnHold { get; set; }
        public bool Msf { get; set; }
        public bool Mss { get; set; }
        public bool UseDefaultCP { get; set; }
        public string TagName { get; set; }
        public string[] TrackLabels { get; set; }
        public string[] TrackValues { get; set; }
        public string[] RecpName { get; set; }
        public string[] RecpCompName { get; set; }
        public string[] RecpAddress { get; set; }
        public bool[] RecpRawFax { get; set; }
        public bool[] RecpEmail { get; set; }
        public string[] RecpNotifyAddr { get; set; }
        public bool[] RecpIsRRFOn { get; set; }
        public bool[] RecpIsRRSOn { get; set; }
        public string[] FileNames { get; set; }
        public string[] FileGuids { get; set; }
        public bool[] DocIsMerges { get; set; }
    }
}
