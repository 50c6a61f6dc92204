using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Sends a dequeued job out; Type is the dispatch kind (1 e-mail, 3 HTTP, 4 FTP, 5 file, 6 print, 11 internal).
    /// </summary>
    public class SendMessageRequestModel : IRequest<ResponseModel<bool>>
    {
        public FENNOLIN.Entity.Job.QJob Job { get; set; }
        public int Type { get; set; }
    }
}
