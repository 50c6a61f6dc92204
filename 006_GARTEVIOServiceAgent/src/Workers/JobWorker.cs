namespace GARTEVIO.ServiceAgent.Workers
{
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;

    /// <summary>
    /// Represent a job in background thread.
    /// </summary>
    public class JobWorker : IDisposable
    {
        /// <summary>
        /// Background worker
        /// </summary>
        private readonly BackgroundWorker _worker;

        /// <summary>
        /// Background action
        /// </summary>
        private readonly Action _action;

        /// <summary>
        /// Time task as Time function hanlder
        /// </summary>
        private readonly Func<Task> _task;

        /// <summary>
        /// Execution timer worker.
        /// </summary>
        private DateTime _timeoutTask;

        /// <summary>
        /// timeout
        /// </summary>
        private readonly int _timeout;

        /// <summary>
        /// is disposing
        /// </summary>
        private bool _disposing = false;

        /// <summary>
        /// Set by Stop, so a waiting loop ends without sitting out its delay.
        /// </summary>
        private readonly System.Threading.ManualResetEvent _stopped = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// Event called when task is done.
        /// </summary>
        public event EventHandler Done;

        /// <summary>
        /// Base BackgroundWorker instance
        /// </summary>
        public JobWorker()
        {
            this._worker = new BackgroundWorker
            {
                WorkerSupportsCancellation = true,
                WorkerReportsProgress = true
            };
        }

        /// <summary>
        /// Construct a new background worker with parameters
        /// </summary>
        /// <param name="action">Action to call as delagate.</param>
        /// <param name="timeout">A given timeout.</param>
        /// <param name="loop">True to cycled, False to single time.</param>
        public JobWorker(Action action, double timeout, bool loop = true)
            : this()
        {
            this._action = action;
            // The value is treated as milliseconds, and the cast drops the fraction. For example,
            // 1500.9 becomes 1500.
            this._timeout = (int)timeout;
            
            // DoWork blocks on its background thread until the loop ends, so the worker stays
            // busy while the job runs.
            this._worker.DoWork += (sender, e) =>
            {
                do
                {
                    // The delay comes before each action, so the first run happens one full
                    // timeout after Start.
                    if (this._stopped.WaitOne(this._timeout)) break;
                    
                    this._action.Invoke();

                    if (!loop)
                    {
                        this.Done?.Invoke(this, System.EventArgs.Empty);
                    }
                }
                while (loop && !this._worker.CancellationPending);
            };
        }

        /// <summary>
        /// Construct a new background worker with parameters.
        /// </summary>
        /// <param name="task">Task to run when the time is reached.</param>
        /// <param name="timeoutDate">Date and time of the execution.</param>
        /// <param name="loop">True to cycled, False to single time.</param>
        public JobWorker(Func<Task> task, DateTime timeoutDate, bool loop = true)
            : this()
        {
            this._task = task;
                        
            this._timeoutTask = timeoutDate;

            this._worker.DoWork += (sender, e) =>
            {
                do
                {
                    // The remaining time is measured against UtcNow, so timeoutDate is expected to
                    // be in UTC.
                    TimeSpan timer = this._timeoutTask.Subtract(DateTime.UtcNow);

                    while (timer.TotalHours < 0.0)
                    {
                        // A time already passed moves to the same time on the next day, counted
                        // from the current target time. For example, 02:00 requested at
                        // 03:00 runs at 02:00 the next day.
                        this._timeoutTask = this._timeoutTask.AddDays(1);
                        timer = this._timeoutTask.Subtract(DateTime.UtcNow);
                    }

                    // The task runs after the delay completes, and the Task returned by _task is
                    // waited on.
                    if (this._stopped.WaitOne(timer)) break;
                    this._task.Invoke().GetAwaiter().GetResult();

                    if (!loop)
                    {
                        this.Done?.Invoke(this, System.EventArgs.Empty);
                    }
                }
                while (loop && !this._worker.CancellationPending);
            };
                        
        }

        /// <summary>
        /// Start worker
        /// </summary>
        public void Start()
        {   
            this._stopped.Reset();
            this._worker.RunWorkerAsync();
        }

        /// <summary>
        /// Start worker with new timer.
        /// </summary>
        /// <param name="timeoutDate">Date and time of the execution.</param>
        public void Start(DateTime timeoutDate)
        {
            // Replaces the target time used by the second constructor's loop; with the first
            // constructor it has no effect.
            this._timeoutTask = timeoutDate;
            this._stopped.Reset();
            this._worker.RunWorkerAsync();
        }

        /// <summary>
        /// Stop worker
        /// </summary>
        public void Stop()
        {
            this._worker.CancelAsync();
            this._stopped.Set();
        }

        /// <summary>
        /// Get worker status
        /// </summary>
        public int Status
        {
            get
            {
                // Returns 1 while the worker reports busy and 0 otherwise.
                return this._worker.IsBusy ? 1 : 0;
            }
        }

        /// <summary>
        /// Dispose this worker
        /// </summary>
        public void Dispose()
        {
            if (!this._disposing)
            {
                this._disposing = true;
                this.Stop();
            }

            this._worker.Dispose();
        }
    }
}
