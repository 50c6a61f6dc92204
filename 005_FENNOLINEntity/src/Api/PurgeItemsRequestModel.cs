using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Lists the expired items on network shares ("path|user|password").
    /// </summary>
    public class PurgeItemsRequestModel : IRequest<ResponseModel<System.Collections.ArrayList>>
    {
        public bool Debug { get; set; }
        public string Id { get; set; }
    }
}
