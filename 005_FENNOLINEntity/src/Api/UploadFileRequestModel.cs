using MediatR;
using System.Collections.Generic;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Dispatch API: stores the files of the current multipart request; the files come from the request body, not from the model.
    /// </summary>
    public class UploadFileRequestModel : IRequest<ResponseModel<IEnumerable<FileResult>>>
    {
    }
}
