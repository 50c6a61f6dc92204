/*
 * A MediatR request with no reply value, carrying a job id, an error text and an integer status.
 */
using MediatR;

namespace FENNOLIN.Entity.Api
{
    public struct UpdateJobStatusRequestModel : IRequest
    {
        public string JobId { get; set; }
        public string Error { get; set; }
        public int Status { get; set; }
    }
}
