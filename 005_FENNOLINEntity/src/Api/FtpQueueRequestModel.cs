using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Takes the next job of the FTP dispatch queue.
    /// </summary>
    public class FtpQueueRequestModel : IRequest<ResponseModel<FENNOLIN.Entity.Job.QJob>>
    {
    }
}
