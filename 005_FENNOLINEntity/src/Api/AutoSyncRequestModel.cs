using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Runs the directory auto-sync; answered with no value.
    /// </summary>
    public class AutoSyncRequestModel : IRequest
    {
        public string Id { get; set; }
    }
}
