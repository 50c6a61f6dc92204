/*
 * Tallies one sync run: a count of users for each outcome, a processing time, the SyncLog entries
 * gathered along the way and an error text. It is a passive serializable holder. The counters
 * start at zero and change only through their setters, so nothing here keeps TotalProcessedUsers
 * equal to the sum of the other counts.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.AD
{
    [System.Serializable]
    [NotMapped]
    public class SyncResult
    {
        private int        _TotalAbortedUsers;
        private int        _TotalAddedUsers;
        private int        _TotalProcessedUsers;
        private int        _TotalDeletedUsers;
        private int        _TotalInactivatedUsers;
        private int        _TotalSkippedUsers;
        private int        _TotalUpdatedUsers;
        private float      _ProcessingTime;
        /// <summary>
        /// Starts empty and non-null, so entries can be appended with Add at once. Assigning
        /// LogList swaps the whole list.
        /// </summary>
        private List<SyncLog> _LogList    = new List<SyncLog>();
        /// <summary>
        /// Starts as an empty string, not null, so its Length can be tested without a null check.
        /// </summary>
        private string _ErrorInfo         = string.Empty;

        public int TotalAbortedUsers
        {
            get { return _TotalAbortedUsers; }
            set { _TotalAbortedUsers = value; }
        }

        public int TotalAddedUsers
        {
            get { return _TotalAddedUsers; }
            set { _TotalAddedUsers = value; }
        }

        public int TotalProcessedUsers
        {
            get { return _TotalProcessedUsers; }
            set { _TotalProcessedUsers = value; }
        }

        public int TotalDeletedUsers
        {
            get { return _TotalDeletedUsers; }
            set { _TotalDeletedUsers = value; }
        }

        public int TotalInactivatedUsers
        {
            get { return _TotalInactivatedUsers; }
            set { _TotalInactivatedUsers = value; }
        }

        public int TotalSkippedUsers
        {
            get { return _TotalSkippedUsers; }
            set { _TotalSkippedUsers = value; }
        }

        public int TotalUpdatedUsers
        {
            get { return _TotalUpdatedUsers; }
            set { _TotalUpdatedUsers = value; }
        }

        public float ProcessingTime
        {
            get { return _ProcessingTime; }
            set { _ProcessingTime = value; }
        }

        public List<SyncLog> LogList
        {
            get { return _LogList; }
            set { _LogList = value; }
        }

        public string ErrorInfo
        {
            get { return _ErrorInfo; }
            set { _ErrorInfo = value; }
        }

        public SyncResult() { }

    }
}
