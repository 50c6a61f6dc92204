/*
 * Declares five named levels numbered 0 to 4, DEBUG through ALL.
 */
namespace FENNOLIN.FaxAgentHost
{
    public enum Enums
    {
        DEBUG = 0,
        ERROR = 1,
        FATAL = 2,
        WARM = 3,
        ALL = 4
    }
}
