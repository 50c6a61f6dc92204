namespace FENNOLIN.Entity.SignalR.Messages
{
    /// <summary>
    /// Asks the clients to fetch again the data of one screen.
    /// </summary>
    public class RefreshMessageModel
    {
        public RefreshLocation Location { get; set; }
    }

    /// <summary>
    /// A notification text pushed to the connected clients.
    /// </summary>
    public class NotificationPayload
    {
        public string Message { get; set; }
    }
}
