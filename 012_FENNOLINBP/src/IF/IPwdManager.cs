/*
 * Declares password retrieval by user name, returning bool, and a reset by user id.
 */
namespace FENNOLIN.BP.IF
{
    public interface IPwdManager
    {
        bool RetrievePwd(string username);
        void ResetPassword(long userID, string newPwd);
    }
}
