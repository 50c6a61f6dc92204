/*
 * Records one log entry with a level, a message and a timestamp.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.AD
{
    [NotMapped]
    public class SyncLog
    {
        private SyncLogLevel             _LogLevel     = SyncLogLevel.All;
        private string                   _Message      = string.Empty;
        private DateTime                 _LogDateTime;

        public SyncLogLevel LogLevel
        {
            get { return _LogLevel; }
            set { _LogLevel = value; }
        }

        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        public DateTime LogDateTime
        {
            get { return _LogDateTime; }
            set { _LogDateTime = value; }
        }

        /// <summary>
        /// Leaves LogLevel at All and LogDateTime at DateTime.MinValue until the properties are
        /// set.
        /// </summary>
        public SyncLog() { }
        public SyncLog(SyncLogLevel level, string message)
        {
            _LogLevel    = level;
            _Message     = message;
            // Stamps the entry in UTC, so entries made on different machines compare on one clock.
            _LogDateTime = DateTime.UtcNow;
        }
    }
}
