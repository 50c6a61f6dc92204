using MediatR;

namespace FENNOLIN.SL.User
{
    /// <summary>
    /// The service layer's names for MediatR requests, handlers and models, used by the address-book handlers.
    /// </summary>
    public interface ISlRequest : IRequest
    {
    }

    public interface ISlRequest<out TResponse> : IRequest<TResponse>
    {
    }

    public interface ISlRequestHandler<in TRequest, TResponse> : IRequestHandler<TRequest, TResponse>
        where TRequest : IRequest<TResponse>
    {
    }

    public interface ISlModel
    {
    }
}
