/*
 * Two void callbacks: one takes a refresh model and the other takes a notification payload.
 */
namespace FENNOLIN.Entity.SignalR.Messages
{
    public interface IServerMessageHub
    {
        void OnRefresh(RefreshMessageModel model);
        void OnNotification(NotificationPayload payload);
    }
}
