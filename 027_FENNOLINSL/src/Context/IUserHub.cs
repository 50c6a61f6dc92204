/*
 * Notifications raised when a domain, one or more users, or a user's login email changes. Flags
 * choose whether to notify everyone, whether to refresh the page, and the active state.
 */
using FENNOLIN.BL.Data;
using System.Web;

namespace FENNOLIN.SL.Context
{
    public interface IUserHub
    {
        void OnDomainUpdated(string domainId, bool notifyAll, bool refreshPage, bool active);
        void OnUserUpdated(string userId, bool refreshPage, bool active);
        void OnUserUpdated(string[] userId, bool active);
        void OnLoginEmailUpdated(string userId);
    }
}
