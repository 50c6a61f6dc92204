namespace GARTEVIO.ServiceAgent.SignalR
{
    using Microsoft.AspNet.SignalR.Client;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Event arguments used in the OnError event.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Hub Exception instance
        /// </summary>
        public Exception Exception { get; set; }
    }

    /// <summary>
    /// Connection state change arguments.
    /// </summary>
    public class StateChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Old State
        /// </summary>
        public ConnectionState OldState { get; set; }

        /// <summary>
        /// New State
        /// </summary>
        public ConnectionState NewState { get; set; }
    }

    /// <summary>
    /// Hub received message.
    /// </summary>
    public class RecievedEventArgs : EventArgs
    {
        /// <summary>
        /// Recieved payload
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// A real-time SignalR connection.
    /// </summary>
    /// <typeparam name="THub">Hub type used by this connection.</typeparam>
    public sealed class GartevioConnection <THub> where THub : IGartevioHub
    {
        /// <summary>
        /// SignalR Base connectii
        /// </summary>
        private readonly HubConnection _connection;

        /// <summary>
        /// Occurs when the HubConnection connection is closed.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Occurs when the HubConnection connection is slow to respond.
        /// </summary>
        public event EventHandler ConnectionSlow;
        
        /// <summary>
        /// Occurs when an HubConnection connection error occurs.
        /// </summary>
        public event EventHandler<ErrorEventArgs> Error;
        
        /// <summary>
        /// Occurs when an HubConnection connection is reconnecting after an error.
        /// </summary>
        public event EventHandler Reconnecting;
        
        /// <summary>
        /// Occurs when a message is received on the HubConnection connection.
        /// </summary>
        public event EventHandler<RecievedEventArgs> Received;
        
        /// <summary>
        /// Occurs when HubConnection has reconnected after the underlying transport failed and the server lost the client's state and
        /// connection id.
        /// </summary>
        public event EventHandler Reconnected;
        
        /// <summary>
        /// Occurs when the state of the HubConnection connection changes.
        /// </summary>
        public event EventHandler<StateChangeEventArgs> StateChanged;

        /// <summary>
        /// Construct a SignalR connection to the given server.
        /// </summary>
        /// <param name="server">Server url.</param>
        public GartevioConnection(string server)
        {            
            // Handlers are attached before Start so that early state changes and errors are
            // forwarded to this object's events.
            this._connection = new HubConnection(server);

            // Set connection handlers.
            this._connection.Closed += this.OnClosed;
            this._connection.ConnectionSlow += this.OnConnectionSlow;
            this._connection.Error += this.OnError;
            this._connection.Reconnecting += this.OnReconnecting;
            this._connection.Received += this.OnReceived;
            this._connection.Reconnected += this.OnReconnected;
            this._connection.StateChanged += this.OnStateChanged;

            // Set our hub instance.
            this.Hub = Activator.CreateInstance<THub>();

            // SignalR requires hub proxies to be created before the connection starts. Name must
            // match the server hub name.
            this.Hub.Proxy = this._connection.CreateHubProxy(this.Hub.Name);
        }

        /// <summary>
        /// The server responds with notify only the clients subscribed to the given hub.
        /// </summary>
        public THub Hub { get; }

        /// <summary>
        /// Connect asynchronously to the hub.
        /// </summary>
        public async Task Start()
        {
            // Forwards to HubConnection.Start, so any failure from it reaches the awaiting caller.
            await this._connection.Start();
        }

        /// <summary>
        /// Stops the client connection, stopping any active transport.
        /// </summary>
        public void Stop()
        {
            this._connection.Stop();
        }

        /// <summary>
        /// Starts the reconnection process initiated by a transport error which will heartbeat the
        /// server until it either detects a timeout or it is able to reconnect.
        /// </summary>
        /// <remarks>See the Connection.Reconnected() method</remarks>
        public void Reconnect()
        {
            // Starts SignalR's own reconnect cycle, and Reconnecting and Reconnected are raised
            // through the handlers above.
            this._connection.EnsureReconnecting();
        }

        /// <summary>
        /// Handle the change state event arrived from connection.
        /// </summary>
        /// <param name="obj">State change.</param>
        private void OnStateChanged(StateChange obj)
        {
            StateChanged?.Invoke(this, new StateChangeEventArgs
            {
                OldState = obj.OldState,
                NewState = obj.NewState
            });
        }

        /// <summary>
        /// Handle the natural re-connection state.
        /// </summary>
        private void OnReconnected()
        {
            Reconnected?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Handle received message.
        /// </summary>
        /// <param name="obj">Received message.</param>
        private void OnReceived(string obj)
        {
            Received?.Invoke(this, new RecievedEventArgs { Message = obj });
        }

        /// <summary>
        /// Handle re-connection state.
        /// </summary>
        private void OnReconnecting()
        {
            Reconnecting?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Handle error state.
        /// </summary>
        /// <param name="obj">Connection error.</param>
        private void OnError(Exception obj)
        {
            Error?.Invoke(this, new ErrorEventArgs { Exception = obj });
        }

        /// <summary>
        /// Handle slow response state.
        /// </summary>
        private void OnConnectionSlow()
        {
            ConnectionSlow?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Handle connection closed state.
        /// </summary>
        private void OnClosed()
        {
            Closed?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Dispose connection.
        /// </summary>
        public void Dispose()
        {
            // Disposing the HubConnection also stops it; the event handlers are left attached.
            this._connection?.Dispose();
        }
    }
}
