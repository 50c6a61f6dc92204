using System;
using FENNOLIN.SL.Services;
using log4net;

namespace ObdaTra.Services
{
    /// <summary>
    /// ILoggingService through log4net (configured in Web.config).
    /// </summary>
    public class LoggingService : ILoggingService
    {
        private static readonly ILog _log = LogManager.GetLogger("ObdaTra");

        public void Log(Exception exception)
        {
            _log.Error(exception.Message, exception);
        }

        public void Log(LogType type, string message)
        {
            if (type == LogType.Warning) _log.Warn(message);
            else _log.Info(message);
        }
    }
}
