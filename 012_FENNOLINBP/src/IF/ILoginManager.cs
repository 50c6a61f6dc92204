/*
 * Exposes a user id, a user name and an auto-login flag as read-only properties, with login,
 * lookup, logoff and external authentication calls.
 */
using FENNOLIN.Entity.Dir;

namespace FENNOLIN.BP.IF
{
    public interface ILoginManager
    {
        long UserID { get; }
        string UserName { get; }
        bool AllowAutoLogin { get; }
        bool Login(string userName, string password);
        LoggedUser GetLoggedUser(string username);
        void Logoff(long userID);
        bool ExternalAuthentication(User user);
    }
}
