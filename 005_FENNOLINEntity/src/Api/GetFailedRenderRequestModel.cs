/*
 * A MediatR request carrying a job id. Its handler answers with a ResponseModel of string.
 */
using MediatR;

namespace FENNOLIN.Entity.Api
{
    public struct GetFailedRenderRequestModel : IRequest<ResponseModel<string>>
    {
        public string JobId { get; set; }
    }
}
