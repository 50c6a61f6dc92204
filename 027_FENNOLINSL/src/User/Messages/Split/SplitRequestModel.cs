/*
 * Carries the split request: the total page count, the comma-separated range text such as "1-2,4",
 * the message ids and the acting delegator.
 */
using MediatR;

namespace FENNOLIN.SL.User.Messages.Split
{
    public class SplitRequestModel : IRequest<SplitModel>
    {
        public int Pages { get; set; }
        public string Split { get; set; }
        public long MessageId { get; set; }
        public long UserMsgId { get; set; }
        public long DelegatorId { get; set; }
        public long DelegatorProfileId { get; set; }
    }
}
