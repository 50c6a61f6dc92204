namespace GARTEVIO.ServiceAgent.SignalR
{
    using Microsoft.AspNet.SignalR.Client;
    using FENNOLIN.Entity.SignalR;
    using FENNOLIN.Entity.SignalR.Messages;

    /// <summary>
    /// Message hub, handle messages send via server hub bi-directional.
    /// </summary>
    public sealed class MessageHub : IServerMessageHub, IGartevioHub
    {
        /// <summary>
        /// IHubProxy instance for methods implementation
        /// </summary>
        private IHubProxy _proxy;

        /// <summary>
        /// Return the name of the hub on the server.
        /// </summary>
        public string Name => "messageHub";

        /// <summary>
        /// Set the <see cref="IHubProxy"/> instance after start hub connection.
        /// </summary>
        public IHubProxy Proxy
        {
            // Write-only; _proxy stays null until GartevioConnection assigns it, and any Invoke
            // before then throws.
            set => this._proxy = value;            
        }

        /// <summary>
        /// Send message to server to write on client view.
        /// </summary>
        /// <param name="message">Message text.</param>
        public void OnWriteToView(string message)
        {
            // Server method names are passed as strings and must match the hub methods on the
            // server. The returned Task is not awaited, so callers do not see delivery failures.
            this._proxy.Invoke("onWriteToView", message);
        }

        /// <summary>
        /// Make a request to force a refresh (fetch) data.
        /// </summary>
        /// <param name="model">Refresh message model</param>
        public void OnRefresh(RefreshMessageModel model)
        {
            this._proxy.Invoke("onRefresh", model);
        }

        /// <summary>
        /// Send notification message to client which is connected with this hub connection profile.
        /// </summary>
        /// <param name="payload">Notification paylaod</param>
        public void OnNotification(NotificationPayload payload)
        {
            this._proxy.Invoke("onNotification", payload);
        }
    }
}
