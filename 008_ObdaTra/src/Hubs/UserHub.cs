using FENNOLIN.SL.Context;
using log4net;

namespace ObdaTra.Hubs
{
    /// <summary>
    /// Change notifications to connected pages. The push channel (SignalR server) is not in this
    /// build, so a notification is only logged; pages see the change on their next load.
    /// </summary>
    public class UserHub : IUserHub
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(UserHub));

        public void OnDomainUpdated(string domainId, bool notifyAll, bool refreshPage, bool active)
        {
            _log.Info($"Domain {domainId} updated (all: {notifyAll}, refresh: {refreshPage}, active: {active})");
        }

        public void OnUserUpdated(string userId, bool refreshPage, bool active)
        {
            _log.Info($"User {userId} updated (refresh: {refreshPage}, active: {active})");
        }

        public void OnUserUpdated(string[] userId, bool active)
        {
            _log.Info($"Users {string.Join(",", userId)} updated (active: {active})");
        }

        public void OnLoginEmailUpdated(string userId)
        {
            _log.Info($"User {userId} login e-mail updated");
        }
    }
}
