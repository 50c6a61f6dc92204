using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: reads a queued job's image by its id.
    /// </summary>
    public class GetQueueImageRequestModel : IRequest<ResponseModel<byte[]>>
    {
        public string ImgId { get; set; }
    }
}
