using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace FENNOLIN.SL
{
    /// <summary>
    /// Base of the handlers that answer with no value and do their work synchronously in
    /// HandleCore (the base class older MediatR releases had; MediatR 12 has only the interface).
    /// </summary>
    public abstract class RequestHandler<TRequest> : IRequestHandler<TRequest> where TRequest : IRequest
    {
        public Task Handle(TRequest request, CancellationToken cancellationToken)
        {
            HandleCore(request);
            return Task.CompletedTask;
        }

        protected abstract void HandleCore(TRequest request);
    }
}
