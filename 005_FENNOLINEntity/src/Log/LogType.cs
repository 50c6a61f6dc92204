/*
 * Log entry kinds. UserViewMsg, fixed at 960, is the only member.
 */
namespace FENNOLIN.Entity.Log
{
    public enum LogType
    {
        UserViewMsg = 960,
    }
}
