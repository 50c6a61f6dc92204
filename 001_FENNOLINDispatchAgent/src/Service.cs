/*
 * Runs a dispatch agent as a Windows service or console session: after authenticating with client
 * credentials it drives twelve timed JobWorker instances that send queued jobs per channel,
 * trigger schedule dispatch and sync, reset unprocessed jobs, purge logs and delete listed files.
 * OnStart validates configuration; a background thread then authenticates, builds the workers and
 * starts them. Each worker cycle except the health monitor's refreshes a near-expiry token under a
 * one-permit semaphore and skips work while the token is expired. Cycles record timestamps and
 * counts in shared concurrent dictionaries, which a one-minute health monitor checks against twice
 * each configured interval.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using Polly;
using System.Net.Http;
using System.Text;
using GARTEVIO.ServiceAgent;
using GARTEVIO.ServiceAgent.Model;
using GARTEVIO.ServiceAgent.Workers;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Job;
using FENNOLIN.Entity.Model;
using FENNOLIN.Network.IO;
using log4net;


namespace FENNOLIN.DispatchAgent
{
    
    /// <summary>
    /// All service state lives in instance fields shared by the worker callbacks, the auth event
    /// handlers and the startup thread; the concurrent dictionaries below are the ones written from
    /// every worker cycle.
    /// </summary>
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Caps the Authenticate backoff: from the 16th retry the delay is attempt×2 seconds, so it
        /// reaches this cap at retry 150 and stays there.
        /// </summary>
        private const int MAX_RETRY_DELAY_SECONDS = 300; // 5 minutes max backoff for auth
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// One client reused by every worker for all API calls; it is created in the constructor,
        /// before any worker exists.
        /// </summary>
        private readonly RequestClient _requestClient;
        /// <summary>
        /// The client credentials are read in LoadAndValidateConfiguration and reused by both
        /// Authenticate and every RefreshTokenWithBackoff attempt.
        /// </summary>
        private string _clientID;
        private string _clientSecret;
        /// <summary>
        /// Holds the next purge-log moment computed by CalcPurgeLogInterval; each calculation
        /// overwrites this initial value.
        /// </summary>
        private DateTime _nextPurgeLogDT = DateTime.Now;
        /// <summary>
        /// Sent as the Id of every purge_items request in RunPurgeAsync.
        /// </summary>
        private const string _debugID = "<PURGE_SIGNATURE_CODE>";
        /// <summary>
        /// Sent as the Id of every autosync request in RunSyncAsync.
        /// </summary>
        private const string _syncID = "<DOMAIN_SYNC_SIGN>";
        private int _port;
        /// <summary>
        /// Units differ by use: _interval is seconds for the dispatch schedule, _intervalSync is
        /// minutes for RunSync and CheckUnprocessedQueue but seconds for the per-channel job
        /// workers, and _intervalPurge is hours.
        /// </summary>
        private int _interval;
        private int _intervalSync;
        private int _intervalPurge;
        /// <summary>
        /// When true, RunPurge only counts the returned items and PurgeItems only logs paths, so
        /// nothing is deleted; the flag is also sent to the API in the purge request.
        /// </summary>
        private bool _isDebug;
        private string _purgeLogStartTime;
        private bool _purgeDisable;
        private bool _syncDisable;
        private bool _enableStuckJobDetection;
        /// <summary>
        /// Range 1–1440 minutes, default 30; within this class it is shown in the worker status
        /// summary, while FilterStuckJobs decides by reset count.
        /// </summary>
        private int _stuckJobThresholdMinutes;
        /// <summary>
        /// A job is reset at most this many times in a row; the next sighting past the limit marks
        /// it permanently stuck (default 5, range 1–100).
        /// </summary>
        private int _stuckJobMaxResets;
        /// <summary>
        /// Set only by OnStartConsole; ConsoleLog writes to stdout only when it is true.
        /// </summary>
        private bool _isConsoleMode;  // Use explicit flag instead of Environment.UserInteractive 
        private ExecuteJobs _exeJobs;
        /// <summary>
        /// Written by OnStop and read by the startup thread between its steps; volatile so that
        /// thread sees the write without a lock.
        /// </summary>
        private volatile bool _stopping;
        /// <summary>
        /// Stays null until the startup thread finishes authenticating and runs InitializeWorkers;
        /// StopWorkers checks for that.
        /// </summary>
        private IList<JobWorker> _workers;
        /// <summary>
        /// Last execution time (UTC) per worker name, seeded by InitializeWorkers and written in
        /// each worker's finally block; names must match the keys of _workerIntervals for health
        /// checks to see them.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<string, DateTime> _workerLastExecution
            = new System.Collections.Concurrent.ConcurrentDictionary<string, DateTime>();
        /// <summary>
        /// Expected period per worker name, built from configuration; a worker silent for more than
        /// twice this period is reported as stalled.
        /// </summary>
        private Dictionary<string, TimeSpan> _workerIntervals;
        /// <summary>
        /// One permit, so at most one token refresh runs at a time; a CurrentCount of zero is also
        /// how the health monitor detects REFRESHING.
        /// </summary>
        private readonly SemaphoreSlim _tokenRefreshSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Holds an entry only for workers currently skipping cycles because of an expired token;
        /// the presence of the entry, not its value, drives the enter and exit logging.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> _workerDegradedState
            = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();
        /// <summary>
        /// Cycles finished per worker, incremented in each worker's finally block, so degraded and
        /// failed cycles count as well.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<string, long> _workerCycleCount
            = new System.Collections.Concurrent.ConcurrentDictionary<string, long>();
        /// <summary>
        /// UTC time of the first failed attempt in the current refresh run; retry logs escalate to
        /// Error once it is 15 minutes old, and a success clears it.
        /// </summary>
        private DateTime? _lastRefreshFailure;
        /// <summary>
        /// Consecutive reset count per job ID for stuck job detection; an entry is removed once its
        /// job no longer appears in the unprocessed list.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<int, int> _stuckJobResetCounts
            = new System.Collections.Concurrent.ConcurrentDictionary<int, int>();
        /// <summary>
        /// Incremented once per health monitor run; every tenth value triggers the full status
        /// summary.
        /// </summary>
        private long _healthMonitorCycleCount;
        private const int WorkerStatusSummaryInterval = 10; // Log summary every N cycles (~10 minutes)
        private IContainer components;

        /// <summary>
        /// Only creates the request client and the component container; configuration and
        /// authentication wait for OnStart.
        /// </summary>
        public Service()
        {
            _requestClient = new RequestClient();
            this.InitializeComponent();
        }


        /// <summary>
        /// Collects every problem into one list rather than stopping at the first, then throws a
        /// single ConfigurationErrorsException so all bad settings are reported together; fields
        /// may hold null or 0 until that final check.
        /// </summary>
        private void LoadAndValidateConfiguration()
        {
            var errors = new List<string>();

            _clientID = GetRequiredStringSetting("api:client_id", errors);
            _clientSecret = GetRequiredStringSetting("api:client_secret", errors);
            // api:url is only checked for presence here; its value is not stored in this class.
            GetRequiredStringSetting("api:url", errors);

            // Port must lie in 1–65535; the three interval settings only have a lower bound of 1.
            _port = GetRequiredIntSetting("Port", errors, min: 1, max: 65535);
            _interval = GetRequiredIntSetting("Interval", errors, min: 1);
            _intervalSync = GetRequiredIntSetting("SyncInterval", errors, min: 1);
            _intervalPurge = GetRequiredIntSetting("PurgeInterval", errors, min: 1);

            // Read through the indexer rather than GetRequiredStringSetting so the HH:mm:ss check
            // can report an error per component.
            _purgeLogStartTime = ValidatePurgeLogStartTime(ConfigurationManager.AppSettings["PurgeLogStartTime"], errors);

            // Feature flags
            _isDebug = GetOptionalBoolSetting("PurgeDebug", false, errors);
            // A blank flag falls back to false; only a non-blank value that bool.TryParse rejects
            // adds an error.
            _purgeDisable = GetOptionalBoolSetting("PurgeDisable", false, errors);
            _syncDisable = GetOptionalBoolSetting("SyncDisable", false, errors);

            // Stuck job detection configuration
            _enableStuckJobDetection = GetOptionalBoolSetting("EnableStuckJobDetection", false, errors);
            // Defaults of 30 minutes and 5 resets apply when blank; an out-of-range value still
            // adds an error and aborts startup.
            _stuckJobThresholdMinutes = GetOptionalIntSetting("StuckJobThresholdMinutes", 30, errors, min: 1, max: 1440);
            _stuckJobMaxResets = GetOptionalIntSetting("StuckJobMaxResets", 5, errors, min: 1, max: 100);

            // Throwing here makes OnStart fail before the certificate callback or the startup
            // thread are set up. Each error is numbered, e.g. "  1. Missing required setting:
            // Port".
            if (errors.Any())
            {
                var errorMessage = "Configuration validation failed:\n" + string.Join("\n", errors.Select((e, i) => $"  {i + 1}. {e}"));
                log.Fatal(errorMessage);
                // Written to the console as well as the log so a console-mode run displays the
                // failure directly.
                Console.WriteLine(errorMessage);
                throw new ConfigurationErrorsException(errorMessage);
            }

            // The dictionary built after this line must use the names passed to
            // UpdateHealthTimestamp and the same periods as InitializeWorkers; for example
            // SyncInterval=5 makes RunSync expect a run every 5 minutes but JobEmail every 5
            // seconds.
            log.InfoFormat("Configuration loaded successfully: Interval={0}s, SyncInterval={1}s, PurgeInterval={2}h",
                _interval, _intervalSync, _intervalPurge);

            // Initialize worker interval dictionary for health monitoring
            _workerIntervals = new Dictionary<string, TimeSpan>
            {
                { "RunPurge", TimeSpan.FromHours(_intervalPurge) },
                { "PurgeLogs", TimeSpan.FromDays(1) },
                { "RunDispatchSchedule", TimeSpan.FromSeconds(_interval) },
                { "RunSync", TimeSpan.FromMinutes(_intervalSync) },
                { "CheckUnprocessedQueue", TimeSpan.FromMinutes(_intervalSync) },
                { "JobEmail", TimeSpan.FromSeconds(_intervalSync) },
                { "JobFile", TimeSpan.FromSeconds(_intervalSync) },
                { "JobFtp", TimeSpan.FromSeconds(_intervalSync) },
                { "JobInternal", TimeSpan.FromSeconds(_intervalSync) },
                { "JobPrint", TimeSpan.FromSeconds(_intervalSync) },
                { "JobHttp", TimeSpan.FromSeconds(_intervalSync) }
            };
        }

        /// <summary>
        /// Treats whitespace-only values as missing and returns null after recording the error, so
        /// the caller keeps validating the remaining keys.
        /// </summary>
        private string GetRequiredStringSetting(string key, List<string> errors)
        {
            var value = ConfigurationManager.AppSettings.Get(key);
            if (string.IsNullOrWhiteSpace(value))
            {
                errors.Add($"Missing required setting: {key}");
                return null;
            }
            return value;
        }

        /// <summary>
        /// Returns 0 for a missing or non-numeric value; an out-of-range value adds an error but
        /// the parsed number is still returned, and any error aborts startup anyway. Example:
        /// Port=70000 records "Port must be &lt;= 65535, got 70000".
        /// </summary>
        private int GetRequiredIntSetting(string key, List<string> errors, int? min = null, int? max = null)
        {
            var value = ConfigurationManager.AppSettings.Get(key);
            if (string.IsNullOrWhiteSpace(value))
            {
                errors.Add($"Missing required setting: {key}");
                return 0;
            }

            if (!int.TryParse(value, out int result))
            {
                errors.Add($"Invalid integer value for {key}: '{value}'");
                return 0;
            }

            if (min.HasValue && result < min.Value)
            {
                errors.Add($"{key} must be >= {min.Value}, got {result}");
            }
            if (max.HasValue && result > max.Value)
            {
                errors.Add($"{key} must be <= {max.Value}, got {result}");
            }

            return result;
        }

        /// <summary>
        /// bool.TryParse accepts "true" and "false" in any letter case; anything else, such as
        /// "yes" or "1", records an error and returns the default.
        /// </summary>
        private bool GetOptionalBoolSetting(string key, bool defaultValue, List<string> errors)
        {
            var value = ConfigurationManager.AppSettings.Get(key);
            if (string.IsNullOrWhiteSpace(value))
            {
                return defaultValue;
            }

            if (!bool.TryParse(value, out bool result))
            {
                errors.Add($"Invalid boolean value for {key}: '{value}' (expected: true/false)");
                return defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Same parsing and range rules as GetRequiredIntSetting, except that a blank value
        /// silently yields the default instead of an error.
        /// </summary>
        private int GetOptionalIntSetting(string key, int defaultValue, List<string> errors, int? min = null, int? max = null)
        {
            var value = ConfigurationManager.AppSettings.Get(key);
            if (string.IsNullOrWhiteSpace(value))
            {
                return defaultValue;
            }

            if (!int.TryParse(value, out int result))
            {
                errors.Add($"Invalid integer value for {key}: '{value}'");
                return defaultValue;
            }

            if (min.HasValue && result < min.Value)
            {
                errors.Add($"{key} must be >= {min.Value}, got {result}");
            }
            if (max.HasValue && result > max.Value)
            {
                errors.Add($"{key} must be <= {max.Value}, got {result}");
            }

            return result;
        }

        /// <summary>
        /// Accepts one to three colon-separated numbers (hours, then optional minutes and seconds),
        /// with spaces around each allowed. Examples: "2:30" passes and is returned unchanged;
        /// "25:00" records an hours error and returns "00:00:00"; "1:2:3:4" records a format error
        /// and returns the input as is. Any error aborts startup, so the returned text is used only
        /// when valid.
        /// </summary>
        private string ValidatePurgeLogStartTime(string value, List<string> errors)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                errors.Add("Missing required setting: PurgeLogStartTime");
                return "00:00:00";
            }

            var parts = value.Split(':');
            if (parts.Length < 1 || parts.Length > 3)
            {
                errors.Add($"PurgeLogStartTime invalid format: '{value}' (expected: HH:mm:ss)");
                return value;
            }

            // hasHourError is set by an error in any of the three components and selects the
            // "00:00:00" fallback.
            bool hasHourError = false;
            if (!int.TryParse(parts[0].Trim(), out int hours) || hours < 0 || hours > 23)
            {
                errors.Add($"PurgeLogStartTime hours invalid: '{parts[0]}' (expected: 0-23)");
                hasHourError = true;
            }

            if (parts.Length > 1)
            {
                if (!int.TryParse(parts[1].Trim(), out int minutes) || minutes < 0 || minutes > 59)
                {
                    errors.Add($"PurgeLogStartTime minutes invalid: '{parts[1]}' (expected: 0-59)");
                    hasHourError = true;
                }
            }

            if (parts.Length > 2)
            {
                if (!int.TryParse(parts[2].Trim(), out int seconds) || seconds < 0 || seconds > 59)
                {
                    errors.Add($"PurgeLogStartTime seconds invalid: '{parts[2]}' (expected: 0-59)");
                    hasHourError = true;
                }
            }

            if (hasHourError)
            {
                return "00:00:00";
            }

            return value;
        }


        /// <summary>
        /// Runs when the Service Control Manager starts the service; configuration errors propagate
        /// from here and fail the start.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            LoadAndValidateConfiguration();
            // Adds this class's check to the process-wide ServicePointManager callback, so it
            // applies to every connection made through ServicePointManager in the process, not
            // only to the dispatch API.
            ServicePointManager.ServerCertificateValidationCallback += ValidateRemoteCertificate;

            // Run authentication and worker init in background thread so the Windows
            // Service Control Manager gets its response immediately. Without this,
            // retry delays in Authenticate() exceed the SCM timeout and block shutdown.
            var startupThread = new Thread(() =>
            {
                // Authenticate retries without limit, so workers are never built before a token
                // exists; _stopping is checked only between these steps, not during the retries.
                Authenticate();
                if (_stopping) return;
                InitializeWorkers();
                if (_stopping) return;
                StartWorkers();
            })
            {
                // Marked as background so a thread still retrying authentication does not keep the
                // process alive once the foreground threads end.
                IsBackground = true,
                Name = "AuthRetry"
            };
            startupThread.Start();
        }

        /// <summary>
        /// Entry point for running outside the SCM; the flag is set before OnStart so ConsoleLog
        /// output from the startup thread is shown. DisplayWorkerStatus runs as soon as OnStart
        /// returns while authentication may still be in progress, so the token line appears only if
        /// a token is already held.
        /// </summary>
        internal void OnStartConsole(string[] args)
        {
            _isConsoleMode = true;
            DisplayConsoleBanner();
            this.OnStart(args);
            DisplayWorkerStatus();
        }

        /// <summary>
        /// Reads the raw settings because it runs before OnStart loads the validated fields; absent
        /// values print "(not set)" or "false".
        /// </summary>
        private void DisplayConsoleBanner()
        {
            Console.WriteLine("═══════════════════════════════════════════════════");
            Console.WriteLine("  DispatchAgent Console Mode");
            Console.WriteLine($"  Version: {Assembly.GetExecutingAssembly().GetName().Version}");
            Console.WriteLine("═══════════════════════════════════════════════════");
            Console.WriteLine();
            Console.WriteLine("Configuration:");
            Console.WriteLine($"  API URL:          {ConfigurationManager.AppSettings["api:url"] ?? "(not set)"}");
            // The client ID is shortened by MaskSensitive before printing.
            Console.WriteLine($"  Client ID:        {MaskSensitive(ConfigurationManager.AppSettings.Get("api:client_id"))}");
            Console.WriteLine($"  Polling Interval: {ConfigurationManager.AppSettings["Interval"] ?? "(not set)"} seconds");
            Console.WriteLine($"  Sync Interval:    {ConfigurationManager.AppSettings["SyncInterval"] ?? "(not set)"} seconds");
            Console.WriteLine($"  Purge Interval:   {ConfigurationManager.AppSettings["PurgeInterval"] ?? "(not set)"} hours");
            Console.WriteLine($"  Purge Disabled:   {ConfigurationManager.AppSettings["PurgeDisable"] ?? "false"}");
            Console.WriteLine($"  Sync Disabled:    {ConfigurationManager.AppSettings["SyncDisable"] ?? "false"}");
            Console.WriteLine($"  Stuck Detection:  {ConfigurationManager.AppSettings["EnableStuckJobDetection"] ?? "false"}");
            Console.WriteLine();
            Console.WriteLine("Authenticating...");
        }

        /// <summary>
        /// Keeps the first eight characters and replaces the rest with "****"; values of eight
        /// characters or fewer are hidden entirely. Examples: "abcdefghij" becomes "abcdefgh****",
        /// "abc" becomes "****", and null or empty becomes "(not set)".
        /// </summary>
        private string MaskSensitive(string value)
        {
            if (string.IsNullOrEmpty(value)) return "(not set)";
            if (value.Length <= 8) return "****";
            return value.Substring(0, 8) + "****";
        }

        /// <summary>
        /// Prints a fixed list in the order InitializeWorkers builds it, with periods taken from
        /// the validated fields; the count and names are literal text, so they need editing by hand
        /// whenever the workers change.
        /// </summary>
        private void DisplayWorkerStatus()
        {
            Console.WriteLine();
            Console.WriteLine("═══════════════════════════════════════════════════");
            Console.WriteLine("  Workers Initialized: 12");
            Console.WriteLine("═══════════════════════════════════════════════════");
            Console.WriteLine($"  [1]  RunPurge               ({_intervalPurge}h)");
            Console.WriteLine("  [2]  PurgeLogs              (24h)");
            Console.WriteLine($"  [3]  RunDispatchSchedule    ({_interval}s)");
            Console.WriteLine($"  [4]  RunSync                ({_intervalSync}m)");
            Console.WriteLine($"  [5]  CheckUnprocessedQueue  ({_intervalSync}m)");
            Console.WriteLine($"  [6]  JobEmail               ({_intervalSync}s)");
            Console.WriteLine($"  [7]  JobFile                ({_intervalSync}s)");
            Console.WriteLine($"  [8]  JobFtp                 ({_intervalSync}s)");
            Console.WriteLine($"  [9]  JobInternal            ({_intervalSync}s)");
            Console.WriteLine($"  [10] JobPrint               ({_intervalSync}s)");
            Console.WriteLine($"  [11] JobHttp                ({_intervalSync}s)");
            Console.WriteLine("  [12] HealthMonitor           (1m)");
            Console.WriteLine();

            // ExpiresAtLocalTime and DateTime.Now are both local time; a negative minute count
            // means the token has already expired.
            if (AuthContextSession.Instance.HasToken)
            {
                DateTime expiry = AuthContextSession.Instance.ExpiresAtLocalTime;
                TimeSpan remaining = expiry - DateTime.Now;
                Console.WriteLine($"Token Expires: {expiry:yyyy-MM-dd HH:mm:ss} ({remaining.TotalMinutes:F0} minutes)");
            }

            Console.WriteLine();
            Console.WriteLine("Press ENTER to stop service...");
            Console.WriteLine();
        }

        /// <summary>
        /// Does nothing when running as a service, so callers can log to it unconditionally;
        /// timestamps are local time to the second.
        /// </summary>
        private void ConsoleLog(string message)
        {
            if (_isConsoleMode)
            {
                Console.WriteLine($"[{DateTime.Now:HH:mm:ss}] {message}");
            }
        }

        /// <summary>
        /// Logs a worker exception with structured context (jobType, queueId, addressType)
        /// so observability tools can filter by JobType, correlate with specific queue items,
        /// and categorize failures by addressType.
        /// Set structured properties in ThreadContext.Properties so the appender picks them up.
        /// </summary>
        private void LogStructuredError(string jobType, int? queueId, string addressType, Exception ex)
        {
            // The properties are set on the calling thread's log4net context before logging so
            // both events below carry them.
            ThreadContext.Properties["JobType"] = jobType;
            ThreadContext.Properties["QueueId"] = queueId?.ToString() ?? "null";
            ThreadContext.Properties["AddressType"] = addressType ?? "unknown";
            ThreadContext.Properties["ExceptionType"] = ex.GetType().Name;

            // Log with structured context - appender will include properties
            log.Error($"[{jobType}] Worker exception", ex);
            // The second event repeats the context in its message text, so it stays readable where
            // an appender ignores the properties; the Clear that follows removes every property on
            // this thread's context, not just these four.
            log.ErrorFormat("[{0}] Job failed - QueueId={1}, AddressType={2}, Exception={3}, Message={4}",
                jobType, queueId?.ToString() ?? "null", addressType ?? "unknown",
                ex.GetType().Name, ex.Message);

            // Clear for next call
            ThreadContext.Properties.Clear();
        }

        /// <summary>
        /// AddOrUpdate inserts on first use and overwrites afterwards; UTC keeps daylight-saving
        /// shifts out of the twice-the-interval comparison.
        /// </summary>
        private void UpdateHealthTimestamp(string workerName)
        {
            _workerLastExecution.AddOrUpdate(workerName, DateTime.UtcNow, (key, oldValue) => DateTime.UtcNow);
        }

        /// <summary>
        /// Checks if token is near expiry (less than 5 minutes remaining) or latched expired.
        /// </summary>
        private bool IsTokenNearExpiry()
        {
            // The session's latched IsTokenExpired flag wins even when the timestamp is still in
            // the future. Example: expiry at 10:04 with the time now 10:00 leaves 4 minutes, under
            // 5, so this returns true.
            if (AuthContextSession.Instance.IsTokenExpired) return true;
            var remaining = AuthContextSession.Instance.ExpiresAtLocalTime - DateTime.Now;
            return remaining.TotalMinutes < 5;
        }

        /// <summary>
        /// Checks if token is fully expired or latched expired (IsTokenExpired flag set).
        /// </summary>
        private bool IsTokenExpired()
        {
            // Unlike IsTokenNearExpiry there is no five-minute margin: a token with 30 seconds
            // left still counts as valid, so workers keep working after a failed refresh until the
            // real expiry.
            if (AuthContextSession.Instance.IsTokenExpired) return true;
            return AuthContextSession.Instance.ExpiresAtLocalTime <= DateTime.Now;
        }

        /// <summary>
        /// Proactively checks token expiry and refreshes if needed before API calls.
        /// Uses SemaphoreSlim to ensure only one worker refreshes at a time.
        /// </summary>
        private async Task CheckAndRefreshTokenIfNeeded()
        {
            // Checked without the lock so the common valid-token path never touches the semaphore.
            if (!IsTokenNearExpiry())
                return;

            // Try to acquire the refresh lock
            // Use TryWait with timeout to prevent infinite blocking
            var acquired = await _tokenRefreshSemaphore.WaitAsync(TimeSpan.FromSeconds(30));
            // After 30 seconds the caller gives up without refreshing and goes on to its own
            // IsTokenExpired check. While RefreshTokenWithBackoff retries, the holder keeps the
            // permit for the whole retry run, so other callers keep timing out here.
            if (!acquired)
            {
                log.DebugFormat("[TokenRefresh] Timed out waiting for another worker's refresh attempt");
                return;
            }

            try
            {
                // Double-check: another worker may have refreshed while we waited
                if (!IsTokenNearExpiry())
                    return;

                // An exception from the final failed attempt propagates to the calling worker,
                // whose catch logs it; the finally block still releases the permit.
                await RefreshTokenWithBackoff();
            }
            finally
            {
                _tokenRefreshSemaphore.Release();
            }
        }

        /// <summary>
        /// Attempts token refresh with exponential backoff (10s to 300s max delay).
        /// Retries up to 50 times.
        /// </summary>
        private async Task RefreshTokenWithBackoff()
        {
            // A new Random per call feeds the jitter. Base delays for retries 1 to 6 are 10, 20,
            // 40, 80, 160 and 300 seconds, then 300 for the rest, so 50 retries take about 3.8
            // hours on average before the last exception escapes.
            Random random = new Random();

            // Handle<Exception> retries every failure, including the explicit throw below for an
            // unsuccessful response; after 50 retries (51 attempts) the last exception is rethrown
            // to the caller.
            await Policy
                .Handle<Exception>()
                .WaitAndRetryAsync(
                    50,
                    attemptNumber =>
                    {
                        // Example: retry 3 gives 10×2² = 40 seconds; retry 6 would give 320 and is
                        // capped at 300.
                        double baseDelay = Math.Min(10.0 * Math.Pow(2, attemptNumber - 1), 300.0);
                        // Multiplies by a random factor in [0.75, 1.25), so retry 3 waits between
                        // 30 and 50 seconds.
                        double jitter = 0.75 + (random.NextDouble() * 0.5);
                        return TimeSpan.FromSeconds(baseDelay * jitter);
                    },
                    (exception, sleepDuration, attemptNumber, context) =>
                    {
                        // Log at warn for first attempt, escalate for persistent failures
                        if (attemptNumber == 1)
                        {
                            // Marks the start of this failure run; the Error branch below measures
                            // from here.
                            _lastRefreshFailure = DateTime.UtcNow;
                            log.WarnFormat("[TokenRefresh] Token refresh failed: {0}. Retrying in {1:F1}s (attempt {2})",
                                exception.Message, sleepDuration.TotalSeconds, attemptNumber);
                            ConsoleLog($"WARNING: Token refresh failed: {exception.Message}");
                        }
                        else if (_lastRefreshFailure.HasValue &&
                                 (DateTime.UtcNow - _lastRefreshFailure.Value).TotalMinutes >= 15)
                        {
                            // Once failures have lasted 15 minutes, every further retry logs at
                            // Error; with 300-second waits that is roughly one Error line every
                            // five minutes.
                            log.ErrorFormat("[TokenRefresh] Token refresh failing for {0:F0} minutes: {1}. Retrying in {2:F1}s (attempt {3})",
                                (DateTime.UtcNow - _lastRefreshFailure.Value).TotalMinutes,
                                exception.Message, sleepDuration.TotalSeconds, attemptNumber);
                        }
                        else
                        {
                            // Retries within the first 15 minutes stay at Debug.
                            log.DebugFormat("[TokenRefresh] Token refresh retry in {0:F1}s (attempt {1})",
                                sleepDuration.TotalSeconds, attemptNumber);
                        }
                    })
                .ExecuteAsync(async () =>
                {
                    // A fresh credential model is built for each attempt from the stored client ID
                    // and secret.
                    var credentialModel = new AuthClientCredentialModel()
                    {
                        ClientId = _clientID,
                        ClientSecret = _clientSecret
                    };

                    // On success the new token lives on AuthContextSession.Instance, the shared
                    // session that every IsToken* check and the health monitor read.
                    var response = await AuthenticationFactory.Instance.CreateSession(credentialModel, autoRefresh: false);
                    if (!response.IsSuccess())
                    {
                        // Throwing turns an unsuccessful response into a failure the policy
                        // handles, so it is retried like a network error.
                        throw new Exception($"Token refresh failed: {response.Message}");
                    }

                    // Clear failure tracking on success
                    _lastRefreshFailure = null;

                    // Clearing _lastRefreshFailure just before this line resets the 15-minute
                    // escalation for the next outage.
                    log.InfoFormat("[TokenRefresh] Token successfully refreshed. Expires: {0:yyyy-MM-dd HH:mm:ss}",
                        AuthContextSession.Instance.ExpiresAtLocalTime);
                    ConsoleLog($"Token refreshed. Expires: {AuthContextSession.Instance.ExpiresAtLocalTime:yyyy-MM-dd HH:mm:ss}");
                });
        }

        /// <summary>
        /// Marks a worker as being in degraded mode and logs a single warning.
        /// Subsequent calls are silent — only transitions trigger log messages.
        /// </summary>
        private void EnterDegradedMode(string workerName)
        {
            // TryAdd succeeds only when the worker has no entry, so the Warn line appears once per
            // outage and later skipped cycles log at Debug; the entry stays until
            // ExitDegradedModeIfApplicable removes it.
            if (_workerDegradedState.TryAdd(workerName, true))
            {
                log.WarnFormat("[{0}] Entering degraded mode: token expired, refresh failing", workerName);
                ConsoleLog($"WARNING: {workerName} entering degraded mode (token expired)");
            }
            else
            {
                log.DebugFormat("[{0}] Skipping dispatch cycle: degraded mode (token expired)", workerName);
            }
        }

        /// <summary>
        /// Logs recovery from degraded mode and removes the worker from tracking.
        /// </summary>
        private void ExitDegradedModeIfApplicable(string workerName)
        {
            // The non-short-circuit & evaluates both sides; wasDegraded is false when TryRemove
            // finds nothing, and entries are only added with true, so this logs on the first good
            // cycle after degradation.
            if (_workerDegradedState.TryRemove(workerName, out var wasDegraded) & wasDegraded)
            {
                log.WarnFormat("[{0}] Exiting degraded mode: token refreshed successfully", workerName);
                ConsoleLog($"{workerName} recovered from degraded mode");
            }
        }

        /// <summary>
        /// Executes an API call with exponential backoff retry (2s, 4s, 8s) and jitter.
        /// Returns the response on success, or null on failure after all retries.
        /// Refreshes the token before a retry when the failure mentions authentication.
        /// </summary>
        private async Task<(TResponse response, int retryCount)> ExecuteWithRetry<TResponse>(
            Func<Task<TResponse>> apiCall,
            string operationName,
            string workerName)
            where TResponse : class
        {
            // Random and retryCount are captured by the lambdas below; retryCount ends as the
            // number of the last retry made, 0 when the first attempt succeeded and at most 3.
            Random random = new Random();
            int retryCount = 0;

            // A null response and three transport exception types are retried; any other exception
            // is not handled by the policy and reaches the caller at once. After the last retry a
            // null result comes back as null, while a handled exception is rethrown.
            TResponse result = await Policy<TResponse>
                .HandleResult(response => response == null)
                .Or<HttpRequestException>()
                .Or<System.Net.Sockets.SocketException>()
                .Or<System.Threading.Tasks.TaskCanceledException>()
                .WaitAndRetryAsync(
                    3,  // 3 retries total (4 attempts)
                    attemptNumber => 
                    {
                        // The 30-second cap is never reached with three retries; with jitter the
                        // third wait falls between 6 and 10 seconds.
                        double baseDelay = Math.Min(2.0 * Math.Pow(2, attemptNumber - 1), 30.0); // 2s, 4s, 8s
                        double jitter = 0.75 + (random.NextDouble() * 0.5);
                        return TimeSpan.FromSeconds(baseDelay * jitter);
                    },
                    async (outcome, sleepDuration, attemptNumber, context) => 
                    {
                        // Records the retry number so callers can count cycles that needed at
                        // least one retry.
                        retryCount = attemptNumber;
                        var reason = outcome.Exception != null ? outcome.Exception.Message : "null response (API call failed)";
                        // The log line counts attempts out of 4 including the first call, while
                        // the console line counts retries out of 3; both describe the same retry.
                        log.WarnFormat("[{0}] {1} failed (attempt {2}/4), retrying in {3:F1}s: {4}",
                            workerName, operationName, attemptNumber, sleepDuration.TotalSeconds, reason);
                        ConsoleLog($"{workerName} {operationName} retry {attemptNumber}/3 in {sleepDuration.TotalSeconds:F1}s: {reason}");
                        
                        // Token check before retry - if 401, force token refresh
                        if (outcome.Exception != null && outcome.Exception.Message.Contains("authentication"))
                        {
                            // Triggered only when the exception text contains lowercase
                            // "authentication"; CheckAndRefreshTokenIfNeeded then refreshes only
                            // if the token is near or past expiry.
                            await CheckAndRefreshTokenIfNeeded();
                        }
                    })
                .ExecuteAsync(apiCall);

            // The tuple lets callers tell a first-try success from one that needed retries.
            return (result, retryCount);
        }

        /// <summary>
        /// Filters jobs by stuck job threshold. Returns jobs to reset and permanently stuck job IDs.
        /// </summary>
        private (List<int> jobsToReset, List<int> permanentlyStuckJobs) FilterStuckJobs(List<int> jobIds)
        {
            // When detection is off the same list instance is returned for reset and no counts are
            // recorded, so CleanupStuckJobTracking has nothing to clear.
            if (!_enableStuckJobDetection)
            {
                // Feature disabled - reset all jobs
                return (jobIds, new List<int>());
            }

            var jobsToReset = new List<int>();
            var permanentlyStuckJobs = new List<int>();

            // Each sighting increments the job's count, including after it is already permanently
            // stuck, so the count keeps rising while the job stays in the list. Example with max
            // 5: sightings 1 to 5 reset the job, the sixth and later skip it.
            foreach (var jobId in jobIds)
            {
                // Increment reset count for this job
                var resetCount = _stuckJobResetCounts.AddOrUpdate(jobId, 1, (key, existing) => existing + 1);

                // Strictly greater, so a job gets exactly _stuckJobMaxResets resets before it is
                // skipped.
                if (resetCount > _stuckJobMaxResets)
                {
                    // Permanently stuck - give up
                    permanentlyStuckJobs.Add(jobId);
                    log.ErrorFormat("[StuckJobDetection] Job {0} permanently stuck: reset {1} times (max: {2}). Skipping reprocessing.",
                        jobId, resetCount, _stuckJobMaxResets);
                    ConsoleLog($"ERROR: Job {jobId} permanently stuck after {resetCount} resets");
                }
                else
                {
                    jobsToReset.Add(jobId);
                    log.WarnFormat("[StuckJobDetection] Job {0} unprocessed, resetting for reprocessing (reset #{1}/{2})",
                        jobId, resetCount, _stuckJobMaxResets);
                }
            }

            return (jobsToReset, permanentlyStuckJobs);
        }

        /// <summary>
        /// Removes job IDs from the reset tracking dictionary when they are successfully reprocessed.
        /// Called after queue processing to clean up stale tracking entries.
        /// </summary>
        private void CleanupStuckJobTracking(List<int> currentUnprocessedIds)
        {
            // Removes every tracked ID missing from the current unprocessed list, permanently
            // stuck ones included; if such a job reappears later its count restarts at 1 and it is
            // reset again.
            if (!_enableStuckJobDetection)
                return;

            // ToList takes a snapshot of the keys before anything is removed; Contains is a linear
            // search over the current list, run once per tracked ID.
            var keysToRemove = _stuckJobResetCounts.Keys
                .Where(id => !currentUnprocessedIds.Contains(id))
                .ToList();

            foreach (var key in keysToRemove)
            {
                if (_stuckJobResetCounts.TryRemove(key, out var resetCount))
                {
                    log.DebugFormat("[StuckJobDetection] Job {0} no longer stuck, clearing reset count ({1} resets)",
                        key, resetCount);
                }
            }
        }

        /// <summary>
        /// Each worker is handed an async void wrapper like this one; control returns to the
        /// JobWorker at the first await that does not complete synchronously, and the Async method
        /// catches its own exceptions so none escape the wrapper.
        /// </summary>
        private async void HealthMonitor()
        {
            await HealthMonitorAsync();
        }

        /// <summary>
        /// Nothing in this method awaits despite its async signature, so the whole check runs
        /// synchronously inside the wrapper call.
        /// </summary>
        private async Task HealthMonitorAsync()
        {
            try
            {
                _healthMonitorCycleCount++; // Increment for periodic summary
                // One UTC "now" is used for every worker so all elapsed values are comparable.
                var now = DateTime.UtcNow;
                var stalledWorkers = new List<string>();

                // Check all workers
                foreach (var workerKvp in _workerIntervals)
                {
                    var workerName = workerKvp.Key;
                    var interval = workerKvp.Value;

                    if (_workerLastExecution.TryGetValue(workerName, out var lastExec))
                    {
                        var elapsed = now - lastExec;
                        // Example: RunDispatchSchedule with Interval=30 has a 60-second threshold,
                        // and a last run 75 seconds ago marks it stalled. Because
                        // InitializeWorkers seeds every timestamp, a worker that has not run yet
                        // is measured from startup.
                        var threshold = TimeSpan.FromTicks(interval.Ticks * 2);
                        if (elapsed > threshold)
                        {
                            stalledWorkers.Add(workerName);
                            log.WarnFormat("[HealthMonitor] Worker '{0}' has not executed in {1:F1} minutes (threshold: {2:F1} minutes, last: {3:yyyy-MM-dd HH:mm:ss})",
                                workerName, elapsed.TotalMinutes, threshold.TotalMinutes, lastExec);
                            ConsoleLog($"WARNING: Worker '{workerName}' silent for {elapsed.TotalMinutes:F1} min (threshold: {threshold.TotalMinutes:F1} min)");
                        }
                    }
                    else
                    {
                        // A name with no recorded timestamp counts as stalled.
                        stalledWorkers.Add(workerName);
                        log.WarnFormat("[HealthMonitor] Worker '{0}' has never executed", workerName);
                        ConsoleLog($"WARNING: Worker '{workerName}' has never executed");
                    }
                }

                // Token state summary in health check. Log which branch was matched
                // so a silent "still valid" placeholder can't mask stale-but-healthy
                // workers during a failed refresh cycle (IsTokenExpired latch).
                var tokenValue = AuthContextSession.Instance.Token;
                // The token values are copied into locals once so every status branch below works
                // from the same snapshot.
                var tokenExpiryLocal = AuthContextSession.Instance.ExpiresAtLocalTime;
                var tokenRemaining = tokenExpiryLocal - DateTime.Now;
                var tokenSessionExpired = AuthContextSession.Instance.IsTokenExpired;

                string tokenStatus;
                // Branch order matters: the latched flag outranks the timestamp, an already
                // negative remaining time outranks a running refresh, and REFRESHING outranks
                // EXPIRING_SOON. Example: 3.2 minutes left with no refresh running gives
                // "EXPIRING_SOON (3.2m)".
                if (tokenSessionExpired)
                {
                    // Session died even if the raw timestamp still looks fresh
                    tokenStatus = $"UNAUTHENTICATED (session latched expired; expires local {tokenExpiryLocal:yyyy-MM-dd HH:mm:ss})";
                }
                else if (tokenRemaining.TotalMinutes < 0)
                {
                    tokenStatus = "EXPIRED";
                }
                else if (_tokenRefreshSemaphore.CurrentCount == 0)
                {
                    // CurrentCount is 0 while any caller holds the single permit, including one
                    // sitting in the long refresh backoff.
                    tokenStatus = "REFRESHING";
                }
                else if (tokenRemaining.TotalMinutes < 5)
                {
                    tokenStatus = $"EXPIRING_SOON ({tokenRemaining.TotalMinutes:F1}m)";
                }
                else
                {
                    tokenStatus = $"VALID ({tokenRemaining.TotalMinutes:F0}m remaining)";
                }

                // Stalled workers take precedence over the session state in this log line; the
                // Debug all-healthy line appears only with no stalls and a live session.
                if (stalledWorkers.Count > 0)
                {
                    log.WarnFormat("[HealthMonitor] Health check: {0}/{1} workers unhealthy ({2}). Token: {3}",
                        stalledWorkers.Count, _workerIntervals.Count, string.Join(", ", stalledWorkers), tokenStatus);
                }
                else if (tokenSessionExpired)
                {
                    // Workers alive but session dead: no dispatches are possible.
                    log.WarnFormat("[HealthMonitor] Health check: workers responsive but session is UNAUTHENTICATED — no work is being dispatched. Token: {0}",
                        tokenStatus);
                }
                else
                {
                    log.DebugFormat("[HealthMonitor] Health check: All {0} workers healthy. Token: {1}",
                        _workerIntervals.Count, tokenStatus);
                }

                // Periodic worker status summary (every N cycles)
                if (_healthMonitorCycleCount % WorkerStatusSummaryInterval == 0)
                {
                    // With the one-minute schedule, cycles 10, 20, 30 and so on produce the
                    // summary, roughly every ten minutes; it reuses this run's "now" and token
                    // status.
                    LogWorkerStatusSummary(now, tokenStatus);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so the async void wrapper never receives an
                // exception.
                LogStructuredError("HealthMonitor", null, "HealthCheck", ex);
                ConsoleLog($"HealthMonitor error: {ex.Message}");
            }
            finally
            {
                // HealthMonitor is not a key of _workerIntervals, so this timestamp is recorded
                // but not examined by the loop above.
                UpdateHealthTimestamp("HealthMonitor");
            }
        }

        /// <summary>
        /// Logs a comprehensive worker status summary for console and logs.
        /// Includes worker last execution times, execution counts, and status indicators.
        /// </summary>
        private void LogWorkerStatusSummary(DateTime now, string tokenStatus)
        {
            // The whole table is built into one string so it lands in a single log event.
            var summary = new StringBuilder();
            summary.AppendLine("=== Worker Status Summary ===");
            summary.AppendFormat("  Uptime cycles: {0} | Token: {1}", _healthMonitorCycleCount, tokenStatus);
            summary.AppendLine();

            // The stuck-job line appears only when detection is on; its count includes permanently
            // stuck IDs still present in the dictionary.
            if (_enableStuckJobDetection)
            {
                int stuckJobCount = _stuckJobResetCounts.Count;
                summary.AppendFormat("  Stuck job tracking: {0} jobs tracked | Threshold: {1}m | Max resets: {2}",
                    stuckJobCount, _stuckJobThresholdMinutes, _stuckJobMaxResets);
                summary.AppendLine();
            }

            summary.AppendLine("  Worker                    | Last Exec          | Cycles | Status");
            summary.AppendLine("  --------------------------+--------------------+--------+---------");

            foreach (var kvp in _workerIntervals)
            {
                var workerName = kvp.Key;
                var interval = kvp.Value;
                string lastExecStr;
                string status;

                if (_workerLastExecution.TryGetValue(workerName, out var lastExec))
                {
                    var elapsed = now - lastExec;
                    var threshold = TimeSpan.FromTicks(interval.Ticks * 2);
                    lastExecStr = $"{elapsed.TotalSeconds:F1}s ago";
                    // Uses the same twice-the-interval rule as HealthMonitorAsync; the two must
                    // stay in step or the table and the warnings disagree.
                    status = elapsed > threshold ? "STALLED" : "OK";
                }
                else
                {
                    lastExecStr = "never";
                    status = "UNKNOWN";
                }

                long cycleCount = 0;
                // TryGetValue leaves cycleCount at 0 for a worker that has not yet finished a
                // cycle.
                _workerCycleCount.TryGetValue(workerName, out cycleCount);

                // Check degraded state
                bool isDegraded;
                // DEGRADED overrides STALLED, OK and UNKNOWN, since degraded workers still update
                // their timestamps in their finally blocks.
                if (_workerDegradedState.TryGetValue(workerName, out isDegraded) && isDegraded)
                {
                    status = "DEGRADED";
                }

                // Names are padded to 27, times to 19 and counts to 7 characters; longer values
                // push the later columns to the right.
                summary.AppendFormat("  {0,-27}| {1,-19}| {2,-7}| {3}",
                    workerName, lastExecStr, cycleCount, status);
                summary.AppendLine();
            }

            // Log at INFO level so it's visible in production logs (~10 min intervals)
            log.InfoFormat("[HealthMonitor] {0}", summary.ToString());

            // Console mode: show abbreviated version every N cycles
            if (_isConsoleMode)
            {
                // ConsoleLog repeats the console-mode check, so the surrounding if only saves
                // building these lines when running as a service.
                ConsoleLog("--- Worker Status Summary ---");
                foreach (var kvp in _workerIntervals)
                {
                    long cycles = 0;
                    _workerCycleCount.TryGetValue(kvp.Key, out cycles);
                    DateTime lastExec;
                    string elapsedStr = _workerLastExecution.TryGetValue(kvp.Key, out lastExec)
                        ? $"{(now - lastExec).TotalSeconds:F0}s ago"
                        : "never";
                    ConsoleLog($"  {kvp.Key}: {cycles} cycles, last {elapsedStr}");
                }
            }
        }

        /// <summary>
        /// The flag is set first so a startup thread between steps stops before building or
        /// starting workers; then whatever workers exist are stopped.
        /// </summary>
        protected override void OnStop()
        {
            _stopping = true;
            StopWorkers();
        }

        private void StartWorkers()
        {
            // Each worker gets a Done handler that disposes the worker raising it, subscribed once
            // here just before that worker starts.
            foreach (var wkr in  _workers)
            {
                wkr.Done += new EventHandler((object sender, EventArgs e) =>
                {
                    var jwk = (JobWorker)sender;
                    jwk.Dispose();
                });
                wkr.Start(); 
            }
        }

        private void StopWorkers()
        {
            // _workers is null when the service stops before authentication finished and
            // InitializeWorkers ran.
            if (_workers == null) return;

            foreach (var wkr in _workers)
            {
                // Calls Stop repeatedly until the worker reports Status 0, handling one worker
                // after another in list order.
                do 
                {
                    wkr.Stop();
                
                } while (wkr.Status != 0);
            }
        }

        /// <summary>
        /// Returns true only when the platform reported no SSL policy errors, so the default chain
        /// and name checks decide whether a connection proceeds.
        /// </summary>
        private bool ValidateRemoteCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        private void InitializeWorkers()
        {
            // Each JobWorker receives a method and its period in milliseconds; these periods must
            // match _workerIntervals for the health checks. Example: SyncInterval=5 gives RunSync
            // 300,000 ms and JobEmail 5,000 ms.
            _workers = new List<JobWorker>() { new JobWorker(RunPurge, TimeSpan.FromHours(_intervalPurge).TotalMilliseconds, true),
                                               new JobWorker(PurgeLogs, TimeSpan.FromDays(1).TotalMilliseconds, true),
                                               new JobWorker(RunDispatchSchedule, TimeSpan.FromSeconds(_interval).TotalMilliseconds, true),
                                               new JobWorker(RunSync, TimeSpan.FromMinutes(_intervalSync).TotalMilliseconds, true),
                                               new JobWorker(CheckUnprocessedQueue, TimeSpan.FromMinutes(_intervalSync).TotalMilliseconds, true),
                                               new JobWorker(JobEmail, TimeSpan.FromSeconds(_intervalSync).TotalMilliseconds, true),
                                               new JobWorker(JobFile, TimeSpan.FromSeconds(_intervalSync).TotalMilliseconds, true),
                                               new JobWorker(JobFtp, TimeSpan.FromSeconds(_intervalSync).TotalMilliseconds, true),
                                               new JobWorker(JobInternal, TimeSpan.FromSeconds(_intervalSync).TotalMilliseconds, true),
                                               new JobWorker(JobPrint, TimeSpan.FromSeconds(_intervalSync).TotalMilliseconds, true),
                                               new JobWorker(JobHttp, TimeSpan.FromSeconds(_intervalSync).TotalMilliseconds, true)
                                             };
            // Initialize all worker last execution times to current time
            var initTime = DateTime.UtcNow;
            // Seeds every monitored name with the same start time so the first health checks
            // measure from startup; HealthMonitor is appended after this loop and is not among the
            // seeded names.
            foreach (var name in _workerIntervals.Keys)
            {
                _workerLastExecution[name] = initTime;
            }

            // Add health monitor worker
            _workers.Add(new JobWorker(HealthMonitor, TimeSpan.FromMinutes(1).TotalMilliseconds, true));
        }

        private void Authenticate()
        {
            // The secret is masked in the debug line; the third value logged is the request's
            // GrantType.
            AuthClientCredentialModel request = new AuthClientCredentialModel() { ClientId = _clientID, ClientSecret = _clientSecret };
            log.DebugFormat("clientid:{0} | clientsecret:{1} | url:{2}" , request.ClientId, "****", request.GrantType);

            // Retries forever on any exception: 30-second waits for the first 15 retries, then
            // attempt×2 seconds capped at MAX_RETRY_DELAY_SECONDS, so retry 20 waits 40 seconds.
            // It returns only after a successful session, blocking the startup thread until then.
            Policy.Handle<Exception>()
                .WaitAndRetryForever(attemptCount =>
                {
                    return TimeSpan.FromSeconds(attemptCount <= 15 ? 30 : Math.Min(attemptCount * 2, MAX_RETRY_DELAY_SECONDS));
                }, (exception, attemptNumber, sleepDuration) =>
                {
                    log.Error($"Auth fault, retrying in {sleepDuration}. Attempt {attemptNumber}", exception);
                })
                .Execute(() =>
                {
                    // The continuation is waited on synchronously with GetAwaiter().GetResult(); a
                    // faulted CreateSession task surfaces when model.Result is read, so it is
                    // retried like the explicit throws below.
                    AuthenticationFactory.Instance.CreateSession(request, autoRefresh : false).ContinueWith(model =>
                    {
                        if (model.IsCompleted)
                        {
                            // Success needs both a successful response and a token stored on the
                            // shared session.
                            if (model.Result.IsSuccess() && AuthContextSession.Instance.HasToken == true)
                            {
                                log.Debug("New token acquired");
                                // Removing each handler before adding it keeps a single
                                // subscription even if Authenticate succeeds more than once.
                                AuthContextSession.Instance.TokenExpired -= new EventHandler<EventArgs>(Instance_TokenExpired);
                                AuthContextSession.Instance.TokenExpired += new EventHandler<EventArgs>(Instance_TokenExpired);
                                AuthContextSession.Instance.AuthDiagnostic -= new EventHandler<AuthDiagnosticEventArgs>(Instance_AuthDiagnostic);
                                AuthContextSession.Instance.AuthDiagnostic += new EventHandler<AuthDiagnosticEventArgs>(Instance_AuthDiagnostic);
                            }
                            else throw new Exception("Unable to connect to OAuth server");
                        }
                        else throw new Exception("Authentication incomplete.");
                    }).GetAwaiter().GetResult();
                });

        }

        /// <summary>
        /// Maps the session's diagnostic levels onto log4net; any level other than Warn or Error is
        /// logged at Debug.
        /// </summary>
        private void Instance_AuthDiagnostic(object sender, AuthDiagnosticEventArgs e)
        {
            switch (e.Level)
            {
                case AuthDiagnosticLevel.Warn:
                    log.Warn(e.Message);
                    break;
                case AuthDiagnosticLevel.Error:
                    log.Error(e.Message);
                    break;
                default:
                    log.Debug(e.Message);
                    break;
            }
        }
        private void Instance_TokenExpired(object sender, EventArgs e)
        {
            // The handler returns to the event raiser at once and does the refresh on a
            // thread-pool task.
            log.WarnFormat("[TokenExpired] Token expiry event fired. Re-authenticating now.");
            ConsoleLog("Token expiry event — re-authenticating");

            // Fire-and-forget: use awaited refresh with SemaphoreSlim guard (same as periodic check)
            _ = Task.Run(async () =>
            {
                // Try immediate acquisition first (non-blocking if another worker is refreshing)
                if (!await _tokenRefreshSemaphore.WaitAsync(TimeSpan.Zero))
                {
                    // WaitAsync with TimeSpan.Zero succeeds only if the permit is free, so an
                    // expiry event during another refresh is dropped rather than queued.
                    log.Info("[TokenExpired] A token refresh is already in progress; not starting another.");
                    return;
                }

                try
                {
                    // Unlike CheckAndRefreshTokenIfNeeded, this path skips the near-expiry test
                    // and refreshes whenever it holds the permit.
                    await RefreshTokenWithBackoff();
                }
                catch (Exception ex)
                {
                    // Reached only after all 51 attempts fail; the exception is logged here
                    // because nothing awaits this task.
                    log.ErrorFormat("[TokenExpired] Re-authentication failed after all retries: {0}: {1}", ex.GetType().Name, ex.Message);
                    ConsoleLog($"ERROR: re-authentication failed: {ex.GetType().Name}");
                }
                finally
                {
                    _tokenRefreshSemaphore.Release();
                }
            });
        }

        private async void RunSync()
        {
            await RunSyncAsync();
        }

        private async Task RunSyncAsync()
        {
            // The stopwatch covers the whole cycle, including any wait for a token refresh, and is
            // reported in the finally block.
            var stopwatch = Stopwatch.StartNew();
            bool syncExecuted = false;

            try
            {
                // Every worker begins in this order: refresh if near expiry, skip the cycle as
                // degraded if the token is truly expired, otherwise clear any degraded state.
                await CheckAndRefreshTokenIfNeeded();
                if (IsTokenExpired())
                {
                    EnterDegradedMode("RunSync");
                    return;
                }
                ExitDegradedModeIfApplicable("RunSync");

                // With sync disabled the cycle still checks the token and updates the health data;
                // only the API call is skipped.
                if (!_syncDisable)
                {
                    var request = new AutoSyncRequestModel() { Id = _syncID };
                    // Not wrapped in ExecuteWithRetry, so a failure waits for the next cycle; the
                    // response is only echoed to the console.
                    var response = await _requestClient.Execute<AutoSyncRequestModel, HttpResponseDetail>(request, "/api/dispatch/autosync", RequestType.Post);
                    ConsoleLog($"RunSync: {response.StatusDescription}-{response.ErrorMessage} {response.Content}");
                    syncExecuted = true;
                }
            }
            catch (Exception ex)
            {
                LogStructuredError("RunSync", null, "Sync", ex);
                ConsoleLog($"RunSync error: {ex.Message}");
            }
            finally
            {
                stopwatch.Stop();
                UpdateHealthTimestamp("RunSync");
                _workerCycleCount.AddOrUpdate("RunSync", 1, (key, count) => count + 1);

                // The last branch covers every enabled cycle where the call did not complete,
                // which includes a degraded return and an exception.
                if (_syncDisable)
                {
                    log.DebugFormat("[RunSync] Cycle skipped: sync disabled ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                }
                else if (syncExecuted)
                {
                    log.InfoFormat("[RunSync] Cycle complete: sync executed ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                    ConsoleLog($"RunSync: sync executed ({stopwatch.Elapsed.TotalSeconds:F2}s)");
                }
                else
                {
                    log.DebugFormat("[RunSync] Cycle incomplete: degraded mode ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                }
            }
        }

        private async void RunDispatchSchedule()
        {
            await RunDispatchScheduleAsync();
        }

        private async Task RunDispatchScheduleAsync()
        {
            var stopwatch = Stopwatch.StartNew();

            try
            {
                await CheckAndRefreshTokenIfNeeded();
                if (IsTokenExpired())
                {
                    EnterDegradedMode("RunDispatchSchedule");
                    return;
                }
                ExitDegradedModeIfApplicable("RunDispatchSchedule");

                // A single POST with an empty request model and no retry wrapper; exceptions go to
                // the catch and the next cycle tries again.
                var response = await _requestClient.Execute<QueryScheduleRequestModel, ResponseModel<string>>(new QueryScheduleRequestModel(), "/api/dispatch/schedule", RequestType.Post);

                // Only a case-insensitive "Success" status is logged at Info; a null response or
                // any other status is reported as an idle cycle.
                if (response != null && response.Status != null && response.Status.Equals("Success", StringComparison.OrdinalIgnoreCase))
                {
                    log.InfoFormat("[RunDispatchSchedule] Schedule dispatched: {0} ({1:F2}s)", response.Message, stopwatch.Elapsed.TotalSeconds);
                    ConsoleLog($"RunDispatchSchedule: {response.Status}-{response.Message}");
                }
                else
                {
                    log.DebugFormat("[RunDispatchSchedule] Cycle idle ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                }
            }
            catch (Exception ex)
            {
                LogStructuredError("RunDispatchSchedule", null, "Schedule", ex);
                ConsoleLog($"RunDispatchSchedule error: {ex.Message}");
            }
            finally
            {
                stopwatch.Stop();
                UpdateHealthTimestamp("RunDispatchSchedule");
                _workerCycleCount.AddOrUpdate("RunDispatchSchedule", 1, (key, count) => count + 1);
            }
        }

        private void ExecuteJobs()
        {
        }

        private async void JobEmail()
        {
            await JobEmailAsync();
        }

        private async Task JobEmailAsync()
        {
            var stopwatch = Stopwatch.StartNew();
            // Each cycle handles at most one email job, so dispatched and failed end at 0 or 1
            // (failed reaches 2 if an exception follows a failed send), and retried counts the
            // calls, up to two, that needed any retry.
            int dispatched = 0, failed = 0, skipped = 0, retried = 0;

            try
            {
                await CheckAndRefreshTokenIfNeeded();
                if (IsTokenExpired())
                {
                    EnterDegradedMode("JobEmail");
                    return;
                }
                ExitDegradedModeIfApplicable("JobEmail");

                // Execute GetEmailQueue with retry (3 attempts, exponential backoff)
                var apiResult = await ExecuteWithRetry(
                    () => _requestClient.Execute<EmailQueueRequestModel, ResponseModel<QJob>>(new EmailQueueRequestModel(), "/api/dispatch/emailq", RequestType.Get),
                    "GetEmailQueue",
                    "JobEmail");

                // A null response here means all four attempts returned null; a transport
                // exception after the last retry skips this and lands in the catch.
                var emailJob = apiResult.response;
                if (apiResult.retryCount > 0) retried++;

                // Returning inside try still runs the finally, so the failure is counted and the
                // health timestamp updated.
                if (emailJob == null)
                {
                    failed++;
                    log.ErrorFormat("[JobEmail] GetEmailQueue failed after retries - null response");
                    return;
                }

                // Null Data means no email job was waiting; no counter changes and the cycle logs
                // as idle.
                if (emailJob.Data != null)
                {
                    // Execute SendMessage with retry (3 attempts, exponential backoff)
                    var sendResult = await ExecuteWithRetry(
                        () => _requestClient.Execute<SendMessageRequestModel, ResponseModel<bool>>(
                            new SendMessageRequestModel() { Job = emailJob.Data, Type = (int)QJobType.Email }, "/api/dispatch/send_message", RequestType.Post),
                        "SendMessage",
                        "JobEmail");

                    // The same send_message endpoint serves every channel; only the Type field,
                    // QJobType.Email here, tells them apart.
                    var smtpFlag = sendResult.response;
                    if (sendResult.retryCount > 0) retried++;

                    // Success is judged by a case-insensitive "Success" status alone; the bool
                    // Data of the response is not read.
                    if (smtpFlag != null && smtpFlag.Status != null && smtpFlag.Status.Equals("Success", StringComparison.OrdinalIgnoreCase))
                    {
                        dispatched++;
                    }
                    else
                    {
                        failed++;
                        // TransmitID identifies the job in the log; the message falls back to
                        // fixed text when the send produced no response.
                        log.ErrorFormat("[JobEmail] SendMessage failed for TransmitID={0}: Status={1}, Message={2}",
                            emailJob.Data.TransmitID, smtpFlag?.Status ?? "null", smtpFlag?.Message ?? "null response after retries");
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception counts as one failure even when it happened before any job was
                // fetched.
                failed++;
                LogStructuredError("JobEmail", null, "Email", ex);
                ConsoleLog($"Email job error: {ex.Message}");
            }
            finally
            {
                stopwatch.Stop();
                UpdateHealthTimestamp("JobEmail");
                _workerCycleCount.AddOrUpdate("JobEmail", 1, (key, count) => count + 1);

                // Info only when something happened; an empty queue or a degraded return leaves
                // all counters at 0 and logs at Debug.
                if (dispatched + failed + skipped > 0)
                {
                    log.InfoFormat("[JobEmail] Cycle complete: dispatched={0}, failed={1}, skipped={2}, retried={3} ({4:F2}s)",
                        dispatched, failed, skipped, retried, stopwatch.Elapsed.TotalSeconds);
                    ConsoleLog($"JobEmail: {dispatched} dispatched, {failed} failed, {skipped} skipped, {retried} retried ({stopwatch.Elapsed.TotalSeconds:F2}s)");
                }
                else
                {
                    log.DebugFormat("[JobEmail] Cycle idle: no pending jobs ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                }
            }
        }

        private async void JobFtp()
        {
            await JobFtpAsync();
        }

        private async Task JobFtpAsync()
        {
            // Same fetch-then-send cycle as JobEmailAsync, against the ftpq endpoint with
            // QJobType.Ftp; counters, retries and logging behave the same way.
            var stopwatch = Stopwatch.StartNew();
            int dispatched = 0, failed = 0, skipped = 0, retried = 0;

            try
            {
                await CheckAndRefreshTokenIfNeeded();
                if (IsTokenExpired())
                {
                    EnterDegradedMode("JobFtp");
                    return;
                }
                ExitDegradedModeIfApplicable("JobFtp");

                var apiResult = await ExecuteWithRetry(
                    () => _requestClient.Execute<FtpQueueRequestModel, ResponseModel<QJob>>(new FtpQueueRequestModel(), "/api/dispatch/ftpq", RequestType.Get),
                    "GetFtpQueue",
                    "JobFtp");

                var ftpJob = apiResult.response;
                if (apiResult.retryCount > 0) retried++;

                // A null queue response after all retries counts as a failure and ends the cycle;
                // the finally still records the health data.
                if (ftpJob == null)
                {
                    failed++;
                    log.ErrorFormat("[JobFtp] GetFtpQueue failed after retries - null response");
                    return;
                }

                // No FTP job waiting leaves every counter at 0, which the finally reports as idle.
                if (ftpJob.Data != null)
                {
                    var sendResult = await ExecuteWithRetry(
                        () => _requestClient.Execute<SendMessageRequestModel, ResponseModel<bool>>(
                            new SendMessageRequestModel() { Job = ftpJob.Data, Type = (int)QJobType.Ftp }, "/api/dispatch/send_message", RequestType.Post),
                        "SendMessage",
                        "JobFtp");

                    var ftpFlag = sendResult.response;
                    if (sendResult.retryCount > 0) retried++;

                    // Only a case-insensitive "Success" status counts as dispatched; anything
                    // else, including no response, is a failure.
                    if (ftpFlag != null && ftpFlag.Status != null && ftpFlag.Status.Equals("Success", StringComparison.OrdinalIgnoreCase))
                    {
                        dispatched++;
                    }
                    else
                    {
                        failed++;
                        log.ErrorFormat("[JobFtp] SendMessage failed for TransmitID={0}: Status={1}, Message={2}",
                            ftpJob.Data.TransmitID, ftpFlag?.Status ?? "null", ftpFlag?.Message ?? "null response after retries");
                    }
                }
            }
            catch (Exception ex)
            {
                // Transport exceptions that outlast the final retry end up here and count as one
                // failure.
                failed++;
                LogStructuredError("JobFtp", null, "FTP", ex);
                ConsoleLog($"FTP job error: {ex.Message}");
            }
            finally
            {
                stopwatch.Stop();
                UpdateHealthTimestamp("JobFtp");
                _workerCycleCount.AddOrUpdate("JobFtp", 1, (key, count) => count + 1);

                if (dispatched + failed + skipped > 0)
                {
                    log.InfoFormat("[JobFtp] Cycle complete: dispatched={0}, failed={1}, skipped={2}, retried={3} ({4:F2}s)",
                        dispatched, failed, skipped, retried, stopwatch.Elapsed.TotalSeconds);
                    ConsoleLog($"JobFtp: {dispatched} dispatched, {failed} failed, {skipped} skipped, {retried} retried ({stopwatch.Elapsed.TotalSeconds:F2}s)");
                }
                else
                {
                    log.DebugFormat("[JobFtp] Cycle idle: no pending jobs ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                }
            }
        }

        private async void JobHttp()
        {
            await JobHttpAsync();
        }

        private async Task JobHttpAsync()
        {
            // Same fetch-then-send cycle as JobEmailAsync, against the httpq endpoint with
            // QJobType.Http.
            var stopwatch = Stopwatch.StartNew();
            int dispatched = 0, failed = 0, skipped = 0, retried = 0;

            try
            {
                await CheckAndRefreshTokenIfNeeded();
                if (IsTokenExpired())
                {
                    EnterDegradedMode("JobHttp");
                    return;
                }
                ExitDegradedModeIfApplicable("JobHttp");

                var apiResult = await ExecuteWithRetry(
                    () => _requestClient.Execute<HttpQueueRequestModel, ResponseModel<QJob>>(new HttpQueueRequestModel(), "/api/dispatch/httpq", RequestType.Get),
                    "GetHttpQueue",
                    "JobHttp");

                var httpJob = apiResult.response;
                if (apiResult.retryCount > 0) retried++;

                // A null queue response after all retries counts as one failure and ends the cycle
                // early.
                if (httpJob == null)
                {
                    failed++;
                    log.ErrorFormat("[JobHttp] GetHttpQueue failed after retries - null response");
                    return;
                }

                if (httpJob.Data != null)
                {
                    var sendResult = await ExecuteWithRetry(
                        () => _requestClient.Execute<SendMessageRequestModel, ResponseModel<bool>>(
                            new SendMessageRequestModel() { Job = httpJob.Data, Type = (int)QJobType.Http }, "/api/dispatch/send_message", RequestType.Post),
                        "SendMessage",
                        "JobHttp");

                    var httpFlag = sendResult.response;
                    if (sendResult.retryCount > 0) retried++;

                    // Status "Success" in any letter case is the only outcome counted as
                    // dispatched.
                    if (httpFlag != null && httpFlag.Status != null && httpFlag.Status.Equals("Success", StringComparison.OrdinalIgnoreCase))
                    {
                        dispatched++;
                    }
                    else
                    {
                        failed++;
                        log.ErrorFormat("[JobHttp] SendMessage failed for TransmitID={0}: Status={1}, Message={2}",
                            httpJob.Data.TransmitID, httpFlag?.Status ?? "null", httpFlag?.Message ?? "null response after retries");
                    }
                }
            }
            catch (Exception ex)
            {
                // "HTTP" is the addressType tag attached to this worker's structured error events.
                failed++;
                LogStructuredError("JobHttp", null, "HTTP", ex);
                ConsoleLog($"HTTP job error: {ex.Message}");
            }
            finally
            {
                stopwatch.Stop();
                UpdateHealthTimestamp("JobHttp");
                _workerCycleCount.AddOrUpdate("JobHttp", 1, (key, count) => count + 1);

                if (dispatched + failed + skipped > 0)
                {
                    log.InfoFormat("[JobHttp] Cycle complete: dispatched={0}, failed={1}, skipped={2}, retried={3} ({4:F2}s)",
                        dispatched, failed, skipped, retried, stopwatch.Elapsed.TotalSeconds);
                    ConsoleLog($"JobHttp: {dispatched} dispatched, {failed} failed, {skipped} skipped, {retried} retried ({stopwatch.Elapsed.TotalSeconds:F2}s)");
                }
                else
                {
                    log.DebugFormat("[JobHttp] Cycle idle: no pending jobs ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                }
            }
        }

        private async void JobFile()
        {
            await JobFileAsync();
        }

        private async Task JobFileAsync()
        {
            // Same fetch-then-send cycle as JobEmailAsync, against the fileq endpoint with
            // QJobType.File.
            var stopwatch = Stopwatch.StartNew();
            int dispatched = 0, failed = 0, skipped = 0, retried = 0;

            try
            {
                await CheckAndRefreshTokenIfNeeded();
                if (IsTokenExpired())
                {
                    EnterDegradedMode("JobFile");
                    return;
                }
                ExitDegradedModeIfApplicable("JobFile");

                var apiResult = await ExecuteWithRetry(
                    () => _requestClient.Execute<FileQueueRequestModel, ResponseModel<QJob>>(new FileQueueRequestModel(), "/api/dispatch/fileq", RequestType.Get),
                    "GetFileQueue",
                    "JobFile");

                var fileJob = apiResult.response;
                if (apiResult.retryCount > 0) retried++;

                // A null queue response after all retries counts as one failure; the finally still
                // updates the timestamp and cycle count.
                if (fileJob == null)
                {
                    failed++;
                    log.ErrorFormat("[JobFile] GetFileQueue failed after retries - null response");
                    return;
                }

                if (fileJob.Data != null)
                {
                    var sendResult = await ExecuteWithRetry(
                        () => _requestClient.Execute<SendMessageRequestModel, ResponseModel<bool>>(
                            new SendMessageRequestModel() { Job = fileJob.Data, Type = (int)QJobType.File }, "/api/dispatch/send_message", RequestType.Post),
                        "SendMessage",
                        "JobFile");

                    var fileFlag = sendResult.response;
                    if (sendResult.retryCount > 0) retried++;

                    // Status "Success" in any letter case is the only outcome counted as
                    // dispatched; other statuses are logged with the job's TransmitID.
                    if (fileFlag != null && fileFlag.Status != null && fileFlag.Status.Equals("Success", StringComparison.OrdinalIgnoreCase))
                    {
                        dispatched++;
                    }
                    else
                    {
                        failed++;
                        log.ErrorFormat("[JobFile] SendMessage failed for TransmitID={0}: Status={1}, Message={2}",
                            fileJob.Data.TransmitID, fileFlag?.Status ?? "null", fileFlag?.Message ?? "null response after retries");
                    }
                }
            }
            catch (Exception ex)
            {
                failed++;
                // "File" is the addressType tag attached to this worker's structured error events.
                LogStructuredError("JobFile", null, "File", ex);
                ConsoleLog($"File job error: {ex.Message}");
            }
            finally
            {
                stopwatch.Stop();
                UpdateHealthTimestamp("JobFile");
                _workerCycleCount.AddOrUpdate("JobFile", 1, (key, count) => count + 1);

                if (dispatched + failed + skipped > 0)
                {
                    log.InfoFormat("[JobFile] Cycle complete: dispatched={0}, failed={1}, skipped={2}, retried={3} ({4:F2}s)",
                        dispatched, failed, skipped, retried, stopwatch.Elapsed.TotalSeconds);
                    ConsoleLog($"JobFile: {dispatched} dispatched, {failed} failed, {skipped} skipped, {retried} retried ({stopwatch.Elapsed.TotalSeconds:F2}s)");
                }
                else
                {
                    log.DebugFormat("[JobFile] Cycle idle: no pending jobs ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                }
            }
        }

        private async void JobPrint()
        {
            await JobPrintAsync();
        }

        private async Task JobPrintAsync()
        {
            // Same fetch-then-send cycle as JobEmailAsync, against the printq endpoint with
            // QJobType.Print.
            var stopwatch = Stopwatch.StartNew();
            int dispatched = 0, failed = 0, skipped = 0, retried = 0;

            try
            {
                await CheckAndRefreshTokenIfNeeded();
                if (IsTokenExpired())
                {
                    EnterDegradedMode("JobPrint");
                    return;
                }
                ExitDegradedModeIfApplicable("JobPrint");

                var apiResult = await ExecuteWithRetry(
                    () => _requestClient.Execute<PrintQueueRequestModel, ResponseModel<QJob>>(new PrintQueueRequestModel(), "/api/dispatch/printq", RequestType.Get),
                    "GetPrintQueue",
                    "JobPrint");

                var printJob = apiResult.response;
                if (apiResult.retryCount > 0) retried++;

                // A null queue response after all retries counts as one failure and ends the cycle
                // early.
                if (printJob == null)
                {
                    failed++;
                    log.ErrorFormat("[JobPrint] GetPrintQueue failed after retries - null response");
                    return;
                }

                if (printJob.Data != null)
                {
                    var sendResult = await ExecuteWithRetry(
                        () => _requestClient.Execute<SendMessageRequestModel, ResponseModel<bool>>(
                            new SendMessageRequestModel() { Job = printJob.Data, Type = (int)QJobType.Print }, "/api/dispatch/send_message", RequestType.Post),
                        "SendMessage",
                        "JobPrint");

                    var printFlag = sendResult.response;
                    if (sendResult.retryCount > 0) retried++;

                    // Status "Success" in any letter case is the only outcome counted as
                    // dispatched.
                    if (printFlag != null && printFlag.Status != null && printFlag.Status.Equals("Success", StringComparison.OrdinalIgnoreCase))
                    {
                        dispatched++;
                    }
                    else
                    {
                        failed++;
                        log.ErrorFormat("[JobPrint] SendMessage failed for TransmitID={0}: Status={1}, Message={2}",
                            printJob.Data.TransmitID, printFlag?.Status ?? "null", printFlag?.Message ?? "null response after retries");
                    }
                }
            }
            catch (Exception ex)
            {
                failed++;
                // "Printer" is the addressType tag attached to this worker's structured error
                // events.
                LogStructuredError("JobPrint", null, "Printer", ex);
                ConsoleLog($"Print job error: {ex.Message}");
            }
            finally
            {
                stopwatch.Stop();
                UpdateHealthTimestamp("JobPrint");
                _workerCycleCount.AddOrUpdate("JobPrint", 1, (key, count) => count + 1);

                if (dispatched + failed + skipped > 0)
                {
                    log.InfoFormat("[JobPrint] Cycle complete: dispatched={0}, failed={1}, skipped={2}, retried={3} ({4:F2}s)",
                        dispatched, failed, skipped, retried, stopwatch.Elapsed.TotalSeconds);
                    ConsoleLog($"JobPrint: {dispatched} dispatched, {failed} failed, {skipped} skipped, {retried} retried ({stopwatch.Elapsed.TotalSeconds:F2}s)");
                }
                else
                {
                    log.DebugFormat("[JobPrint] Cycle idle: no pending jobs ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                }
            }
        }

        private async void JobInternal()
        {
            await JobInternalAsync();
        }

        private async Task JobInternalAsync()
        {
            // Same fetch-then-send cycle as JobEmailAsync, against the internalq endpoint with
            // QJobType.Internal.
            var stopwatch = Stopwatch.StartNew();
            int dispatched = 0, failed = 0, skipped = 0, retried = 0;

            try
            {
                await CheckAndRefreshTokenIfNeeded();
                if (IsTokenExpired())
                {
                    EnterDegradedMode("JobInternal");
                    return;
                }
                ExitDegradedModeIfApplicable("JobInternal");

                var apiResult = await ExecuteWithRetry(
                    () => _requestClient.Execute<InternalQueueRequestModel, ResponseModel<QJob>>(new InternalQueueRequestModel(), "/api/dispatch/internalq", RequestType.Get),
                    "GetInternalQueue",
                    "JobInternal");

                var internalJob = apiResult.response;
                if (apiResult.retryCount > 0) retried++;

                // A null queue response after all retries counts as one failure and ends the cycle
                // early.
                if (internalJob == null)
                {
                    failed++;
                    log.ErrorFormat("[JobInternal] GetInternalQueue failed after retries - null response");
                    return;
                }

                if (internalJob.Data != null)
                {
                    var sendResult = await ExecuteWithRetry(
                        () => _requestClient.Execute<SendMessageRequestModel, ResponseModel<bool>>(
                            new SendMessageRequestModel() { Job = internalJob.Data, Type = (int)QJobType.Internal }, "/api/dispatch/send_message", RequestType.Post),
                        "SendMessage",
                        "JobInternal");

                    var internalFlag = sendResult.response;
                    if (sendResult.retryCount > 0) retried++;

                    // Status "Success" in any letter case is the only outcome counted as
                    // dispatched.
                    if (internalFlag != null && internalFlag.Status != null && internalFlag.Status.Equals("Success", StringComparison.OrdinalIgnoreCase))
                    {
                        dispatched++;
                    }
                    else
                    {
                        failed++;
                        log.ErrorFormat("[JobInternal] SendMessage failed for TransmitID={0}: Status={1}, Message={2}",
                            internalJob.Data.TransmitID, internalFlag?.Status ?? "null", internalFlag?.Message ?? "null response after retries");
                    }
                }
            }
            catch (Exception ex)
            {
                failed++;
                // "InternalUser" is the addressType tag attached to this worker's structured error
                // events.
                LogStructuredError("JobInternal", null, "InternalUser", ex);
                ConsoleLog($"Internal job error: {ex.Message}");
            }
            finally
            {
                stopwatch.Stop();
                UpdateHealthTimestamp("JobInternal");
                _workerCycleCount.AddOrUpdate("JobInternal", 1, (key, count) => count + 1);

                if (dispatched + failed + skipped > 0)
                {
                    log.InfoFormat("[JobInternal] Cycle complete: dispatched={0}, failed={1}, skipped={2}, retried={3} ({4:F2}s)",
                        dispatched, failed, skipped, retried, stopwatch.Elapsed.TotalSeconds);
                    ConsoleLog($"JobInternal: {dispatched} dispatched, {failed} failed, {skipped} skipped, {retried} retried ({stopwatch.Elapsed.TotalSeconds:F2}s)");
                }
                else
                {
                    log.DebugFormat("[JobInternal] Cycle idle: no pending jobs ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                }
            }
        }

        private async void CheckUnprocessedQueue()
        {
            await CheckUnprocessedQueueAsync();
        }

        private async Task CheckUnprocessedQueueAsync()
        {
            var stopwatch = Stopwatch.StartNew();
            // jobsReprocessed counts the IDs sent for reset, not confirmed resets; skipped counts
            // the permanently stuck IDs.
            int jobsReprocessed = 0, skipped = 0;

            try
            {
                await CheckAndRefreshTokenIfNeeded();
                if (IsTokenExpired())
                {
                    EnterDegradedMode("CheckUnprocessedQueue");
                    return;
                }
                ExitDegradedModeIfApplicable("CheckUnprocessedQueue");

                // A plain call without ExecuteWithRetry; on failure the next attempt comes a full
                // _intervalSync minutes later.
                var unprocessedJob = await _requestClient.Execute<UnproccessedQueueModel, ResponseModel<List<int>>>(new UnproccessedQueueModel(), "/api/dispatch/unprocessed_queue", RequestType.Get);
                // A null response, null Data and an empty list all take the else branch, which
                // clears all stuck tracking; otherwise tracking is cleaned against this list after
                // the reset request.
                if (unprocessedJob != null && unprocessedJob.Data != null && unprocessedJob.Data.Count > 0)
                {
                    // Filter by stuck job threshold
                    var (jobsToReset, permanentlyStuckJobs) = FilterStuckJobs(unprocessedJob.Data);
                    // Example with max resets 5: Data [7, 9], where job 9 was already reset 5
                    // times, gives jobsToReset [7] and permanently stuck [9].
                    skipped = permanentlyStuckJobs.Count;

                    if (jobsToReset.Count > 0)
                    {
                        // The whole filtered list goes in one POST; its status is only logged, and
                        // jobsReprocessed is set whatever that status is.
                        var processResult = await _requestClient.Execute<ProcessFailedQueueModel, ResponseModel<bool>>(
                            new ProcessFailedQueueModel { JobIds = jobsToReset },
                            "/api/dispatch/processed_failed_queue", RequestType.Post);

                        jobsReprocessed = jobsToReset.Count;
                        log.InfoFormat("[CheckUnprocessedQueue] Reprocessed {0} jobs, skipped {1} permanently stuck: Status={2} ({3:F2}s)",
                            jobsReprocessed, skipped, processResult?.Status ?? "null", stopwatch.Elapsed.TotalSeconds);
                        ConsoleLog($"CheckUnprocessedQueue: reprocessed {jobsReprocessed}, skipped {skipped} stuck");
                    }
                    else if (skipped > 0)
                    {
                        // Every ID was over the limit, so no reset request is sent this cycle.
                        log.WarnFormat("[CheckUnprocessedQueue] All {0} unprocessed jobs permanently stuck, none reset ({1:F2}s)",
                            skipped, stopwatch.Elapsed.TotalSeconds);
                    }

                    // Clean up tracking for jobs no longer unprocessed
                    CleanupStuckJobTracking(unprocessedJob.Data);
                }
                else
                {
                    // Cleaning against an empty list removes every tracked ID.
                    log.DebugFormat("[CheckUnprocessedQueue] Cycle idle: no unprocessed jobs ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);

                    // No unprocessed jobs at all — clear all stuck tracking
                    CleanupStuckJobTracking(new List<int>());
                }
            }
            catch (Exception ex)
            {
                // An exception leaves the tracking untouched, so counts survive until a cycle
                // completes.
                LogStructuredError("CheckUnprocessedQueue", null, "UnprocessedQueue", ex);
                ConsoleLog($"CheckUnprocessedQueue error: {ex.Message}");
            }
            finally
            {
                stopwatch.Stop();
                UpdateHealthTimestamp("CheckUnprocessedQueue");
                _workerCycleCount.AddOrUpdate("CheckUnprocessedQueue", 1, (key, count) => count + 1);
            }
        }

        private async void PurgeLogs()
        {
            await PurgeLogsAsync();
        }

        private async Task PurgeLogsAsync()
        {
            // The two counters count calls whose Data came back true, reported as purged batches.
            var stopwatch = Stopwatch.StartNew();
            int auditPurged = 0, errorLogPurged = 0;

            try
            {
                await CheckAndRefreshTokenIfNeeded();
                if (IsTokenExpired())
                {
                    EnterDegradedMode("PurgeLogs");
                    return;
                }
                ExitDegradedModeIfApplicable("PurgeLogs");

                log.DebugFormat("[PurgeLogs]Start purging audit trail.");
                bool next = true;

                // Purge audit trail
                try
                {
                    // Repeats the POST while the API returns Data true and stops at the first
                    // false. Example: true, true, false makes three calls and counts two batches.
                    // A null response throws on num.Status and ends the loop in the catch.
                    while (next == true)
                    {
                        var num = await _requestClient.Execute<PurgeLogsRequestModel, ResponseModel<bool>>(new PurgeLogsRequestModel(), "/api/dispatch/purge_logs", RequestType.Post);

                        ConsoleLog($"PurgeLogs: {num.Status}-{num.Message}");

                        next = num.Data;
                        if (next) auditPurged++;
                    }
                }
                catch (Exception ex)
                {
                    // Each loop has its own catch so the error-log purge still runs after an
                    // audit-trail failure.
                    LogStructuredError("PurgeLogs", null, "AuditTrail", ex);
                    ConsoleLog($"PurgeLogs audit trail error: {ex.Message}");
                }

                // Purge error logs
                try
                {
                    log.DebugFormat("[PurgeLogs]Start purging error logs.");
                    bool nextError = true;
                    // Same loop shape for the error logs against the purge_error endpoint.
                    while (nextError == true)
                    {
                        var num = await _requestClient.Execute<PurgeErrorLogsRequestModel, ResponseModel<bool>>(new PurgeErrorLogsRequestModel(), "/api/dispatch/purge_error", RequestType.Post);

                        ConsoleLog($"PurgeErrorLogs: {num.Status}-{num.Message}");

                        nextError = num.Data;
                        if (nextError) errorLogPurged++;
                    }
                }
                catch (Exception ex)
                {
                    LogStructuredError("PurgeLogs", null, "ErrorLog", ex);
                    ConsoleLog($"PurgeLogs error log error: {ex.Message}");
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers the token check, which sits outside both inner try
                // blocks.
                LogStructuredError("PurgeLogs", null, "PurgeLogs", ex);
                ConsoleLog($"PurgeLogs unexpected error: {ex.Message}");
            }
            finally
            {
                stopwatch.Stop();
                UpdateHealthTimestamp("PurgeLogs");
                _workerCycleCount.AddOrUpdate("PurgeLogs", 1, (key, count) => count + 1);

                // Only calls that returned true are counted; the final false call of each loop is
                // not.
                if (auditPurged + errorLogPurged > 0)
                {
                    log.InfoFormat("[PurgeLogs] Cycle complete: audit={0} batches, errorLog={1} batches ({2:F2}s)",
                        auditPurged, errorLogPurged, stopwatch.Elapsed.TotalSeconds);
                    ConsoleLog($"PurgeLogs: {auditPurged} audit batches, {errorLogPurged} error log batches ({stopwatch.Elapsed.TotalSeconds:F2}s)");
                }
                else
                {
                    log.DebugFormat("[PurgeLogs] Cycle idle: no logs to purge ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                }
            }
        }

        /// <summary>
        /// Returns the milliseconds until the next occurrence of PurgeLogStartTime in local time
        /// and stores that moment in _nextPurgeLogDT. Example: "02:30:00" at 14:00 gives tomorrow
        /// 02:30, 12.5 hours or 45,000,000 ms; at 01:00 it gives today 02:30, 5,400,000 ms.
        /// </summary>
        private double CalcPurgeLogInterval()
        {
            // Parse HH:mm:ss with validation
            string[] parts = _purgeLogStartTime.Split(':');
            // Blank components become 0; any other text goes to Convert.ToInt32, which throws for
            // non-numbers, so this depends on ValidatePurgeLogStartTime having accepted the
            // setting.
            int hour = string.IsNullOrWhiteSpace(parts[0].Trim()) ? 0 : Convert.ToInt32(parts[0].Trim());
            int minute = parts.Length > 1 ? (string.IsNullOrWhiteSpace(parts[1].Trim()) ? 0 : Convert.ToInt32(parts[1].Trim())) : 0;
            int second = parts.Length > 2 ? (string.IsNullOrWhiteSpace(parts[2].Trim()) ? 0 : Convert.ToInt32(parts[2].Trim())) : 0;
            _nextPurgeLogDT = new DateTime(
                DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                hour, minute, second);
            int compare = DateTime.Compare(DateTime.Now, _nextPurgeLogDT);

            log.DebugFormat("nextPurgeLogDt(1): {0}", _nextPurgeLogDT);
            log.DebugFormat("Compare: {0}", compare);
            // An exact match also rolls forward a day, so a calculation made at the start time
            // targets the next day instead of returning zero.
            if (compare >= 0) _nextPurgeLogDT = _nextPurgeLogDT.AddDays(1);

            log.DebugFormat("nextPurgeLogDt: {0}", _nextPurgeLogDT);
            log.DebugFormat("currentDt: {0}", DateTime.Now);

            // DateTime.Now is read again here, so the result can be a few milliseconds shorter
            // than the comparison above implied.
            var interval = (_nextPurgeLogDT - DateTime.Now).TotalMilliseconds;
            log.DebugFormat("interval: {0}", interval);
            return interval;
        }

        private async void RunPurge()
        {
            await RunPurgeAsync();
        }

        private async Task RunPurgeAsync()
        {
            var stopwatch = Stopwatch.StartNew();
            // filesAttempted is the number of items the API returned; filesPurged counts the items
            // handed to PurgeItems.
            int filesPurged = 0;
            int filesAttempted = 0;

            try
            {
                await CheckAndRefreshTokenIfNeeded();
                if (IsTokenExpired())
                {
                    EnterDegradedMode("RunPurge");
                    return;
                }
                ExitDegradedModeIfApplicable("RunPurge");

                // A disabled purge still checks the token and records the health data; only the
                // API request and the deletions are skipped.
                if (!_purgeDisable)
                {
                    // The debug flag is sent to the API together with _debugID.
                    var request = new PurgeItemsRequestModel() { Debug = _isDebug, Id = _debugID };
                    var response = await _requestClient.Execute<PurgeItemsRequestModel, ResponseModel<ArrayList>>(request, "/api/dispatch/purge_items", RequestType.Post);

                    // A null response throws when Data is read and is logged by the catch; null
                    // Data means nothing to purge.
                    if (response.Data != null)
                    {
                        filesAttempted = response.Data.Count;
                        ConsoleLog($"RunPurge: {response.Status}-{response.Message} {response.Data.Count}");

                        // In debug mode the items are only counted and nothing is deleted, so
                        // filesPurged stays 0 and the cycle logs as idle.
                        if (_isDebug)
                        {
                            log.DebugFormat("[PurgeDebug]Get purge items completed. Total items:{0}", response.Data.Count);
                        }
                        else
                        {
                            log.DebugFormat("[Purge]Total items to purge: {0}", response.Data.Count);
                            foreach (var item in response.Data)
                            {
                                // Each item's text is split on '|' into path, user and password,
                                // in that order; an item with fewer than three fields throws,
                                // which ends the loop for the remaining items.
                                var attribs = item.ToString().Split('|');
                                var path = attribs[0].ToString();
                                var user = attribs[1].ToString();
                                var pwd = attribs[2].ToString();

                                PurgeItems(path, user, pwd);
                                // Counted after PurgeItems returns; PurgeItems catches its own
                                // errors, so this counts attempts rather than confirmed deletions.
                                filesPurged++;
                            }
                        }
                    }
                    else
                    {
                        log.DebugFormat("[Purge]Total items to purge: 0");
                    }
                }
            }
            catch (Exception ex)
            {
                LogStructuredError("RunPurge", null, "Purge", ex);
                ConsoleLog($"RunPurge error: {ex.Message}");
            }
            finally
            {
                stopwatch.Stop();
                UpdateHealthTimestamp("RunPurge");
                _workerCycleCount.AddOrUpdate("RunPurge", 1, (key, count) => count + 1);

                if (_purgeDisable)
                {
                    log.DebugFormat("[RunPurge] Cycle skipped: purge disabled ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                }
                else if (filesPurged > 0)
                {
                    log.InfoFormat("[RunPurge] Cycle complete: purged={0}/{1} files ({2:F2}s)",
                        filesPurged, filesAttempted, stopwatch.Elapsed.TotalSeconds);
                    ConsoleLog($"RunPurge: {filesPurged}/{filesAttempted} files purged ({stopwatch.Elapsed.TotalSeconds:F2}s)");
                }
                else
                {
                    log.DebugFormat("[RunPurge] Cycle idle: no files to purge ({0:F2}s)", stopwatch.Elapsed.TotalSeconds);
                }
            }
        }

        private void PurgeItems(string path, string user, string pwd)
        {
            // Stays empty when the user name has no backslash, and FileManager then receives an
            // empty domain.
            string domain = string.Empty;

            try
            {
                if (_isDebug)
                {
                    log.DebugFormat("[PurgeDebug]Remove-{0}", path);
                }
                else
                {
                    log.DebugFormat("[Purge]Path:{0}", path);

                    if (user.Contains("\\"))
                    {
                        domain = user.Split('\\')[0];
                        user = user.Split('\\')[1];
                    }

                    // The FileManager is built from the split credentials and disposed as soon as
                    // the delete returns.
                    using (var fs = new FileManager(user, domain, pwd))
                    {
                        var flag = fs.DeleteFile(path);

                        // The delete result is only logged; PurgeItems returns nothing to the
                        // caller.
                        log.InfoFormat("[Purge]File purge: {0}", flag);
                    }
                }

            }
            catch (Exception e)
            {
                // Errors are logged with the path and not rethrown, so one bad item does not stop
                // the loop over the remaining items.
                log.ErrorFormat("PurgeItems: {0} at file: {1}", e.Message, path);
                ConsoleLog($"PurgeItems: {e.Message} at file: {path}");
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the System.ServiceProcess.ServiceBase and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates the container that Dispose releases and sets the ServiceName reported to the
        /// Service Control Manager.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "Service";
        }
    }
}
