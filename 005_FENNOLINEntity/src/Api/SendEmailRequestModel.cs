using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Dispatch API: sends an ad hoc e-mail on behalf of a user.
    /// </summary>
    public class SendEmailRequestModel : IRequest<ResponseModel<string>>
    {
        public long UserId { get; set; }
        public string Subject { get; set; }
        public string Note { get; set; }
        public string SenderEmail { get; set; }
        public string Recipient { get; set; }
    }
}
