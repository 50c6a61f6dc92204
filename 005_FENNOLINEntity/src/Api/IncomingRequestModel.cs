using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: hands in a received fax with its TIFF.
    /// </summary>
    public class IncomingRequestModel : IRequest<ResponseModel<bool>>
    {
        public FENNOLIN.Entity.Job.FaxJobIn InJob { get; set; }
        public byte[] Tiff { get; set; }
        public string ServerIp { get; set; }
        public string Agentid { get; set; }
    }
}
