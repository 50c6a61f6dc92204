/*
 * Logs an exception, or a message with a severity taken from LogType.
 */
namespace FENNOLIN.SL.Services
{
    public interface ILoggingService
    {
        void Log(System.Exception exception);
        void Log(LogType type, string message);
    }

    public enum LogType
    {
        Info = 0,
        Warning = 1,
        Trace = 2
    }
}
