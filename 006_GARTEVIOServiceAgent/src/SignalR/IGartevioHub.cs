namespace GARTEVIO.ServiceAgent.SignalR
{
    using Microsoft.AspNet.SignalR.Client;

    /// <summary>
    /// Interface that represent a SignalR Hub
    /// </summary>
    public interface IGartevioHub
    {
        /// <summary>
        /// Gets the hub name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// IHubProxy instance for methods implementation.
        /// </summary>
        IHubProxy Proxy { set; }
    }
}
