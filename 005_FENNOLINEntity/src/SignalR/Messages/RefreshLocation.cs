/*
 * Refresh targets numbered 1 to 5. The number 0 has no name.
 */
namespace FENNOLIN.Entity.SignalR.Messages
{
    public enum RefreshLocation
    {
        UserMessage = 1,
        UserSearch = 2,
        AdminUtilitySearch = 3,
        AdminNetworkMessageQueue = 4,
        AdminNetworkMessageSchedule = 5,
    }
}
