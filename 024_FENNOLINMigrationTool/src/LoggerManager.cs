/*
 * Static front over a single log4net logger named after this class, sending info text and errors
 * with exceptions; where entries end up depends on the log4net configuration loaded at runtime.
 */
using log4net;
using log4net.Appender;
using log4net.Core;
using System;
using System.CodeDom.Compiler;
using System.Net.Mail;

namespace FENNOLIN.MigrationTool
{
    public static class LoggerManager
    {
        private static ILog log = LogManager.GetLogger(typeof(LoggerManager));

        public static void LogInfo(string text)
        {
            log.Info(text);
        }

        public static void LogError(Exception ex)
        {
            log.Error("[LogError]", ex);
        }

        public static void LogError(string text, string description, Exception ex)
        {
            // The text and description are joined into one message with a CRLF between them, and
            // the exception is passed separately so log4net can render it.
            log.Error($"[LogError] {text}.\r\nDescription: {description}", ex);
        }
    }
}
