/*
 * A MediatR request with no reply value, carrying one job's render outcome: counts, path, ids,
 * status and error. Copying the struct shares the same Xsacts list, which stays null until set.
 */
using MediatR;
using System.Collections.Generic;

namespace FENNOLIN.Entity.Api
{
    public struct UpdateWfRequestModel : IRequest
    {
        public string JobId { get; set; }
        public bool RenderDoc { get; set; }
        public int PageCount { get; set; }
        public int Size { get; set; }
        public string Path { get; set; }
        public string StorageId { get; set; }
        public int RenderStatus { get; set; }
        public string ErrorInfo { get; set; }
        public string SourceId { get; set; }
        public string RenderingId { get; set; }
        public bool IsReRender { get; set; }
        public List<string> Xsacts { get; set; }
    }
}
