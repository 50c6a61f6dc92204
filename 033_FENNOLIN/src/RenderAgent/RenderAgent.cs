/*
 * Runs as a Windows service that polls a remote API for render jobs, converts each job's documents
 * into TIFF files through a shared document render server, and reports the results back. The
 * constructor sets up the config watcher, the queue timer and the certificate callback. OnStart
 * checks the service account, starts the render server, loads settings and resets the in-progress
 * job file. A background thread then authenticates and starts the timer. Each timer tick stops the
 * timer, takes one job, records it in JobInProc.xml, runs DoRenderJob and clears the record before
 * polling resumes. Per-job settings live in instance fields that CheckQAsync writes and the
 * RenderDoc overloads and the TIFF join read, so they depend on only one job running at a time.
 */
namespace RenderAgent
{
    using GARTEVIO;
    using GARTEVIO.ServiceAgent;
    using GARTEVIO.ServiceAgent.Model;
    using FENNOLIN.BL.UT.Parser;
    using FENNOLIN.DocumentFactory;
    using FENNOLIN.Entity.Api;
    using FENNOLIN.Entity.Job;
    using FENNOLIN.Img.Util;
    using FENNOLIN.Network.IO;
    using FENNOLIN.RenderAgent;
    using FENNOLIN.Secure;
    using Polly;
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Configuration.Install;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Net;
    using System.Net.Security;
    using System.Reflection;
    using System.ServiceProcess;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;

    public class RenderAgent : ServiceBase
    {
        #region Variables
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set to true by OnStop. The authentication thread and Instance_TokenExpired read it so
        /// that a stop that begins during a long authentication retry does not restart the queue
        /// timer afterwards.
        /// </summary>
        private volatile bool _stopping;
        /// <summary>
        /// A single render-server instance used by every RenderDoc overload and by JoinTif. Its
        /// engine, encoding, resolution, page size and timeout properties are set before each
        /// conversion. Its LastFailure and DetectPageSize are read after the conversion, so calls
        /// on it must not overlap.
        /// </summary>
        private FENNOLIN.DocumentFactory.Render docServer = new FENNOLIN.DocumentFactory.Render();
        /// <summary>
        /// Poll timer whose Elapsed event runs CheckQAsync. Its interval comes from the "Timer"
        /// setting in LoadRenderConfig, and it is only started once authentication has succeeded.
        /// </summary>
        private System.Timers.Timer qTimer;
        private IContainer components;

        private bool _enableColorImg = false;
        /// <summary>
        /// Poll interval in milliseconds as last loaded by LoadRenderConfig. CheckQAsync writes it
        /// back to the timer when the queue is empty.
        /// </summary>
        private double _qInterval;

        private const int MaxStatusUpdateRetries = 3;
        /// <summary>
        /// Base for the final status retry backoff in DoRenderJob. The wait is this value shifted
        /// left by the attempt index, giving 1000 ms and then 2000 ms.
        /// </summary>
        private const int InitialBackoffMs = 1000;

        // HTTP status codes considered transient (retry-eligible).
        // 401/403 are NOT here — those are fatal auth/permission failures, not retried.
        // A status of 0 (no HTTP response) is retried only when the response status is transient.
        private static readonly HashSet<int> TransientHttpStatusCodes = new HashSet<int>
        {
            408,  // Request Timeout
            429,  // Too Many Requests
            500,  // Internal Server Error
            502,  // Bad Gateway
            503,  // Service Unavailable
            504,  // Gateway Timeout
        };

        /// <summary>
        /// Checked against RequestClientException.ResponseStatus only when the HTTP status is 0.
        /// The default string comparer of HashSet is ordinal and case-sensitive, so "timedout"
        /// would not match "TimedOut".
        /// </summary>
        private static readonly HashSet<string> TransientResponseStatuses = new HashSet<string>
        {
            "TimedOut",
            "Error",
        };
        string _deDitherMode = string.Empty;
        /// <summary>
        /// Defaults to true and is overridden by the ManipulateTif setting. When false, a recipient
        /// with exactly one .tif input skips the join and has its bytes copied as they are. The
        /// value is also passed to TiffMgr.JoinTiff.
        /// </summary>
        private bool _manipulateTiff = true;

        private string _server = string.Empty;
        /// <summary>
        /// Adds a trailing backslash to the base directory when it lacks one. For example, "C:\Svc"
        /// becomes "C:\Svc\JobInProc.xml" and "C:\Svc\" gives the same result. The file holds the
        /// job currently in progress so that a restart can report it.
        /// </summary>
        private static string _counterPath = $"{(AppDomain.CurrentDomain.BaseDirectory.EndsWith("\\") ? AppDomain.CurrentDomain.BaseDirectory : $"{AppDomain.CurrentDomain.BaseDirectory}\\")}JobInProc.xml";
        /// <summary>
        /// Watches the base directory for last-write changes to files matching
        /// "*renderagent.exe.config". It raises nothing until OnStart sets EnableRaisingEvents.
        /// </summary>
        private System.IO.FileSystemWatcher watcher;
        /// <summary>
        /// The three engine names default to "Aspose" and are replaced by the matching config keys
        /// when present. The string-ID RenderDoc overload may switch the PDF engine on docServer
        /// for a single retry.
        /// </summary>
        private string _pdfRenderEngine = "Aspose";
        private string _docRenderEngine = "Aspose";
        private string _xlsRenderEngine = "Aspose";
        private string _downloadURL = string.Empty;
        /// <summary>
        /// _pageType, _outputFileType and _resolution are reset from each job in CheckQAsync. The
        /// string-ID RenderDoc overloads read them, and RenderDoc overwrites _pageType with the
        /// page size it detected.
        /// </summary>
        private PageTypes _pageType = PageTypes.A4;
        private TIFEncodingModes _outputFileType = TIFEncodingModes.CCITT4;
        private int _interval;
        /// <summary>
        /// Copied into docServer.JobTimeout before every conversion. It is loaded from the
        /// "Timeout" setting.
        /// </summary>
        private int _timeout;
        private OutputResolutions _resolution = OutputResolutions.Normal;
        /// <summary>
        /// paperSize, renderOPT and faxReso hold the current job's raw settings and are handed to
        /// TiffMgr at join time. paperSize is also overwritten by RenderDoc's page-size detection,
        /// so the join sees the size detected for the last rendered document.
        /// </summary>
        private FENNOLIN.Entity.Job.RenderPaperSize paperSize;
        private FENNOLIN.Entity.Job.RenderOutputType renderOPT;
        private FENNOLIN.Entity.Job.RenderResolution faxReso = FENNOLIN.Entity.Job.RenderResolution.FINE;
        /// <summary>
        /// Per-job flag taken from the queue response. When true, RenderDoc runs BlankPageStep
        /// after each conversion and uses the page count it returns.
        /// </summary>
        private bool _skipBlank;
        /// <summary>
        /// Remover given to BlankPageStep.Run. It is internal and settable, so another
        /// implementation can be substituted.
        /// </summary>
        internal IBlankPageRemover BlankPageRemover { get; set; } = new TiffSkipRemover();
        /// <summary>
        /// Assigned only inside the constructor's try block. If construction failed earlier it
        /// stays null, but OnStart throws before anything can use it.
        /// </summary>
        private readonly RequestClient _request;
        /// <summary>
        /// Only GetJob uses this factory, to open the job XML storage with the job's credentials.
        /// Other paths create FileManager directly.
        /// </summary>
        internal Func<string, string, string, FENNOLIN.Network.IO.FileManager> FileManagerFactory { get; set; } = DefaultFileManagerFactory;
        internal static readonly Func<string, string, string, FENNOLIN.Network.IO.FileManager> DefaultFileManagerFactory =
            (string user, string domain, string pwd) => new FENNOLIN.Network.IO.FileManager(user, domain, pwd);
        /// <summary>
        /// Poll interval in seconds read from the "Timer" setting. LoadRenderConfig converts it to
        /// milliseconds for the timer.
        /// </summary>
        private int _timer;

        // Set in the constructor's catch block, never cleared. Read by OnStart
        // as its first statement to fail fast on a partially-initialised instance.
        private Exception _initFailure;

        // Bounded retry cadence for GetJob: 2s, then 5s.
        internal TimeSpan[] GetJobRetryDelays { get; set; } = (TimeSpan[])DefaultGetJobRetryDelays.Clone();
        /// <summary>
        /// The instance property starts with a clone of this array, so replacing or changing an
        /// instance's delays never alters the shared default. Two delays give GetJobWithRetry three
        /// attempts in total.
        /// </summary>
        internal static readonly TimeSpan[] DefaultGetJobRetryDelays = new[] { TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(5) };

        // Caps the retry delay of the authentication loop.
        private const int MAX_RETRY_DELAY_SECONDS = 300;
        #endregion

        #region Local Methods
        /// <summary>
        /// Does not throw. Any failure while wiring logging, the watcher, the timer or the
        /// certificate callback is stored in _initFailure so the service host can still create the
        /// instance and OnStart can report the cause.
        /// </summary>
        public RenderAgent()
        {
            try
            {
                InitializeComponent();
                _request = new GARTEVIO.ServiceAgent.RequestClient();

                // Loads logging settings from RenderAgentlog.config in the base directory and
                // reloads them whenever that file changes.
                log4net.Config.XmlConfigurator.ConfigureAndWatch(new System.IO.FileInfo(AppDomain.CurrentDomain.BaseDirectory + "RenderAgentlog.config"));

                watcher = new System.IO.FileSystemWatcher();
                watcher.Path = AppDomain.CurrentDomain.BaseDirectory;
                watcher.NotifyFilter = NotifyFilters.LastWrite;
                watcher.Filter = "*renderagent.exe.config";
                // A change to the service's own config file triggers LoadRenderConfig, which
                // re-reads all settings including the poll interval.
                watcher.Changed += new System.IO.FileSystemEventHandler(Watcher_Changed);

                qTimer = new System.Timers.Timer();
                // The timer's interval is not set here. LoadRenderConfig sets it during OnStart,
                // before StartTimer is first called.
                qTimer.Elapsed += new ElapsedEventHandler(QTimer_Elapsed);

                // The callback is installed only when no process-wide validation callback exists
                // yet. It accepts a server certificate only when there are no SSL policy errors.
                if (ServicePointManager.ServerCertificateValidationCallback == null)
                {
                    ServicePointManager.ServerCertificateValidationCallback = ValidateRemoteCertificate;
                }
            }
            catch (Exception ex)
            {
                _initFailure = ex;
                try { log.Error("Error initialize svc", ex); } catch { /* log4net unavailable in constructor; _initFailure carries the cause */ }
            }
        }

        /// <summary>
        /// The steps run in this order: construction check, service-account preflight, render
        /// server start, config load, watcher enable, in-progress file reset, then authentication
        /// and polling on a background thread. Any exception from these steps is rethrown so the
        /// service fails to start.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            if (_initFailure != null)
            {
                throw new InvalidOperationException(
                    "RenderAgent service initialization failed during construction.",
                    _initFailure);
            }

            // The preflight messages go through ServiceAccountPreflight.WriteBootstrapLog as well
            // as log4net. RunAll returns null on success, or a failure text that becomes the
            // exception message.
            ServiceAccountPreflight.WriteBootstrapLog("OnStart preflight starting");
            var preflightFailure = ServiceAccountPreflight.RunAll();
            if (preflightFailure != null)
            {
                ServiceAccountPreflight.WriteBootstrapLog($"OnStart preflight FAILED:{Environment.NewLine}{preflightFailure}");
                try { log.Error("Preflight failed:" + Environment.NewLine + preflightFailure); } catch { }
                throw new InvalidOperationException(preflightFailure);
            }
            ServiceAccountPreflight.WriteBootstrapLog("OnStart preflight passed; continuing to docServer.StartServerProcess()");

            try
            {
                // The render server is started before the config is loaded. The engine and timeout
                // settings are only pushed to docServer later, at each conversion.
                docServer.StartServerProcess();
                log.Info("Render agent started");

                LoadRenderConfig();

                log.Info("Render configuration loaded");

                // Enabled only after the first LoadRenderConfig, so a config change event cannot
                // run before the initial load.
                watcher.EnableRaisingEvents = true;

                // An existing file with a non-empty JobID means an earlier run stopped in the
                // middle of a job. The job is only reported as a warning and not re-queued, and
                // the file is then overwritten with an empty CurrentJob. ReadCounterFile deletes
                // an unreadable file and returns null, which skips the warning.
                if (new System.IO.FileInfo(_counterPath).Exists)
                {
                    log.DebugFormat("reading current job file {0}", _counterPath.Trim());
                    FENNOLIN.RenderAgent.CurrentJob cj = ReadCounterFile();
                    if (cj != null && !string.IsNullOrEmpty(cj.JobID.Trim()))
                    {
                        log.WarnFormat("Previously in-progress job found on startup: {0}. " + "Job will need to be manually re-queued.", cj.JobID.Trim());
                    }

                    CreateCounterFile(new FENNOLIN.RenderAgent.CurrentJob());
                }
                else
                {
                    log.DebugFormat("Create current job file {0}", _counterPath.Trim());
                    CreateCounterFile(new FENNOLIN.RenderAgent.CurrentJob());
                }

                // Authenticate can retry without end, so it runs on a background thread to let
                // OnStart return. IsBackground keeps this thread from holding the process open.
                // _stopping is checked after authentication so that a stop issued meanwhile
                // prevents the timer from starting.
                Thread retryThread = new System.Threading.Thread(() =>
                {
                    Authenticate();
                    if (_stopping) return;
                    log.Debug("queue monitor starting");
                    if (_stopping) return;
                    StartTimer();
                });
                retryThread.IsBackground = true;
                retryThread.Name = "AuthRetry";
                retryThread.Start();
            }
            catch (Exception ex)
            {
                try { log.Error("Start error", ex); } catch { /* svc init error */ }
                throw;
            }
        }

        /// <summary>
        /// Sets the stop flag first, then stops config reloads and polling. A CheckQAsync already
        /// running is not awaited or cancelled here.
        /// </summary>
        protected override void OnStop()
        {
            _stopping = true;
            watcher.EnableRaisingEvents = false;
            StopTimer();
        }

        /// <summary>
        /// Lets a console host drive the same start sequence that the service control manager uses.
        /// </summary>
        internal void OnStartConsole(string[] args)
        {
            OnStart(args);
        }

        /// <summary>
        /// Runs on a watcher thread. An exception from LoadRenderConfig, such as a missing required
        /// key, is raised on that thread rather than to a caller.
        /// </summary>
        private void Watcher_Changed(object sender, System.IO.FileSystemEventArgs e)
        {
            log.Info("config file change detected");
            LoadRenderConfig();
        }

        /// <summary>
        /// Maps the authentication library's diagnostic levels onto log levels. Debug and any
        /// unknown level are logged at Debug.
        /// </summary>
        private void Instance_AuthDiagnostic(object sender, GARTEVIO.ServiceAgent.AuthDiagnosticEventArgs e)
        {
            switch (e.Level)
            {
                case GARTEVIO.ServiceAgent.AuthDiagnosticLevel.Warn:
                    {
                        log.Warn(e.Message);
                        break;
                    }
                case GARTEVIO.ServiceAgent.AuthDiagnosticLevel.Error:
                    {
                        log.Error(e.Message);
                        break;
                    }
                case GARTEVIO.ServiceAgent.AuthDiagnosticLevel.Debug:
                default:
                    {
                        log.Debug(e.Message);
                        break;
                    }
            }
        }

        private void Instance_TokenExpired(object sender, EventArgs e)
        {
            log.Debug("Token Expires");
            // The queue timer is stopped for the whole re-authentication, and re-authentication
            // can retry indefinitely. Polling resumes after a new token is obtained, only if it
            // was running before and no stop has begun; a running job restarts it itself.
            var wasEnabled = qTimer.Enabled;
            // Authenticate blocks the thread that raised TokenExpired until a new token is
            // obtained.
            StopTimer();
            Authenticate();
            if (wasEnabled && !_stopping)
            {
                StartTimer();
            }
        }

        /// <summary>
        /// Only logs. Authenticate subscribes this handler after each successful session.
        /// </summary>
        private void Instance_TokenSet(object sender, EventArgs e)
        {
            log.Debug("Token Setup");
        }

        /// <summary>
        /// The Task returned by CheckQAsync is discarded. CheckQAsync catches its own exceptions,
        /// and its finally block restarts the timer.
        /// </summary>
        private void QTimer_Elapsed(object sender, ElapsedEventArgs e) => CheckQAsync();

        /// <summary>
        /// Handles one timer tick. It stops polling, asks the API for one job and copies that job's
        /// rendering settings into the shared fields. If there is a job, it records the job in the
        /// in-progress file, renders it and clears the record. Every exit path, including "no job"
        /// and exceptions, goes through the finally block that restarts the timer.
        /// </summary>
        private async System.Threading.Tasks.Task CheckQAsync()
        {
            ResponseModel<PickAndDropJob> apiResp = null;
            string jobID = string.Empty;
            string jobPath = string.Empty;
            bool isReRender = false;
            long messageID = 0;
            bool renderUploadDocument = false;


            // suspend queue checking while processing
            StopTimer();

            try
            {

                // The as cast yields null for any other response type. Null or unsuccessful
                // responses leave jobID and jobPath empty and are treated as an empty queue.
                apiResp = await CallService(ServiceMethod.RetrieveRenderJobQ, null) as ResponseModel<PickAndDropJob>;
                StringBuilder logMsg = new StringBuilder();
                if (apiResp != null && apiResp.IsSuccess() && apiResp.Data != null && !apiResp.Data.IsError)
                {
                    jobID = apiResp.Data.RenderJobID.ToString();
                    jobPath = apiResp.Data.XmlJobFilePath.Trim();
                    isReRender = apiResp.Data.IsReRender;
                    renderUploadDocument = apiResp.Data.RenderDoc;
                    messageID = apiResp.Data.MessageID;
                    // These fields are shared. They stay set for the rest of the job and are read
                    // later by RenderDoc and by the TiffMgr join.
                    faxReso = apiResp.Data.FaxReso;
                    renderOPT = apiResp.Data.RenderType;
                    paperSize = apiResp.Data.PageType;
                    _skipBlank = apiResp.Data.SkipBlank;

                    log.DebugFormat("Job's rendering config: Resolution={0}; OutputType={1}; PageType={2}",
                                              apiResp.Data.FaxReso,
                                              apiResp.Data.RenderType,
                                              apiResp.Data.PageType);

                    //tiff resolution
                    if (faxReso == RenderResolution.FINE)
                    {
                        _resolution = OutputResolutions.Fine;
                    }
                    else if (faxReso == RenderResolution.STANDARD)
                    {
                        _resolution = OutputResolutions.Normal;
                    }

                    //tiff pagesize
                    if (paperSize == FENNOLIN.Entity.Job.RenderPaperSize.A4)
                    {
                        _pageType = PageTypes.A4;
                    }
                    else
                    {
                        _pageType = PageTypes.Letter;
                    }

                    //tiff output type
                    if (renderOPT == FENNOLIN.Entity.Job.RenderOutputType.G4)
                    {
                        _outputFileType = TIFEncodingModes.CCITT4;
                    }
                    else
                    {
                        _outputFileType = TIFEncodingModes.None;
                    }

                    log.Debug(logMsg.ToString());
                }

                // A response without both an ID and an XML path counts as no job. The return still
                // runs the finally block, so polling resumes at the configured interval.
                if (string.IsNullOrEmpty(jobID) || string.IsNullOrEmpty(jobPath))
                {
                    log.DebugFormat($"[CHECKQ]No job in queue");
                    qTimer.Interval = _qInterval;
                    return;
                }

                log.DebugFormat($"[CHECKQ]Job picked");
                logMsg.AppendFormat("[CHECKQ]JobID: {0}; ", jobID);
                logMsg.AppendFormat("JobPath: {0}; ", jobPath);
                logMsg.AppendFormat("IsRender: {0}; ", isReRender.ToString());
                logMsg.AppendFormat("RenderUploadDoc: {0}; ", renderUploadDocument);
                logMsg.AppendFormat("MessageID: {0}; ", messageID);
                logMsg.AppendFormat("FaxResolution: {0}; ", faxReso.ToString());
                logMsg.AppendFormat("OutputType: {0}; ", renderOPT.ToString());
                logMsg.AppendFormat("PaperSize: {0}; ", paperSize.ToString());
                logMsg.AppendFormat("Skipblankpage: {0};", _skipBlank);

                FENNOLIN.RenderAgent.CurrentJob cj = new FENNOLIN.RenderAgent.CurrentJob();
                cj.JobID = jobID;
                cj.IsReRender = isReRender;
                cj.Path = jobPath;
                cj.RenderDoc = renderUploadDocument;
                cj.MessageID = messageID;

                // Written before rendering so that a crash mid-job leaves this job's ID in
                // JobInProc.xml for the next OnStart to warn about. A failure to write it goes to
                // the catch block and the job is not rendered.
                CreateCounterFile(cj);

                await DoRenderJob(isReRender, jobID, jobPath, renderUploadDocument, messageID);

                // Cleared only after DoRenderJob returns. DoRenderJob catches its own rendering
                // failures, so a failed job is cleared as well.
                CreateCounterFile(new FENNOLIN.RenderAgent.CurrentJob());

            }
            catch (Exception ex)
            {
                log.Error("Check render queue error", ex);
            }
            finally
            {
                StartTimer();
            }
        }

        /// <summary>
        /// Terminates every process named "printdisp" outside session 0 and waits up to 5 seconds
        /// for each to exit. A failure to kill one process is logged and the loop goes on, and this
        /// method never throws. It runs before each docServer conversion.
        /// </summary>
        private void KillActmask()
        {
            try
            {
                foreach (Process proc in Process.GetProcessesByName("printdisp"))
                {
                    using (proc)
                    {
                        if (proc.SessionId != 0)
                        {
                            try
                            {
                                proc.Kill();
                                proc.WaitForExit(5000);
                            }
                            catch (Exception inner)
                            {
                                log.Warn($"Failed to kill printdisp process {proc.Id}", inner);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Kill Actmask exception", ex);
            }
        }

        /// <summary>
        /// Renders one job and reports on it. An uploaded-document job renders a single file and
        /// posts one progress update. A message job renders each recipient's inputs, adds cover
        /// pages, joins the pages into one TIFF per recipient and posts progress per recipient. Any
        /// failure clears success, which makes the final status 1. The temp folder is removed in
        /// the finally block, and the overall status is then posted with retries for transient
        /// faults.
        /// </summary>
        private async Task DoRenderJob(bool isReRender, string jobID, string path, bool renderUploadDocument, long messageID)
        {
            var logInformation = new StringBuilder();
            var success = true;
            var returnCode = 0;

            log.DebugFormat("[RENDERING]Rendering start @ {0}", jobID);

            var baseDir = AppDomain.CurrentDomain.BaseDirectory.EndsWith("\\") ? AppDomain.CurrentDomain.BaseDirectory : $"{AppDomain.CurrentDomain.BaseDirectory}\\";
            // Upload documents share "Temp\Documents\". Message jobs get
            // "Temp\<yyyyMMdd>\<messageID>\" using today's local date, so messageID 42 renders
            // under a folder named "42" inside that day's folder.
            var tempDir = $"{baseDir}Temp\\{(renderUploadDocument ? "Documents" : $"{DateTime.Now.ToString("yyyyMMdd")}\\{messageID.ToString()}")}\\";
            log.DebugFormat("[RENDERING]Temp directory: {0}", tempDir);

            try
            {
                // Synchronous call that retries only transient network faults. If every attempt
                // fails, the exception reaches the outer catch and the whole job is reported as
                // failed.
                var job = GetJobWithRetry(path, messageID);

                // The stored value goes through InfoSecure.GARTEVIODecrypt with the message ID as
                // second argument. If the result has no "||" separator, the raw job value is kept
                // instead. GetInputList and GetJob use the same fallback.
                var outputPath = InfoSecure.GARTEVIODecrypt(job.OutputFile, messageID.ToString());
                if (outputPath.Split(new[] { "||" }, StringSplitOptions.None).Length == 1)
                {
                    outputPath = job.OutputFile;
                }

                var sid = job.SID;

                log.DebugFormat("[RENDERING]Type of render: {0}", renderUploadDocument ? "Document" : "Message");

                if (renderUploadDocument)
                {
                    string updateWfMessage = string.Empty;
                    int wfRenderStatus = 0;
                    int pageCount = 0;
                    int filesize = 0;
                    // Upload documents always render with CCITT4, whatever the job's RenderType
                    // was.
                    _outputFileType = TIFEncodingModes.CCITT4;

                    var epp = new ExtPathParser(outputPath);

                    // recpID is the output file name without its extension. For an encrypted path
                    // a second extension is stripped as well, so "abc.tif.enc" gives "abc".
                    var recpID = System.IO.Path.GetFileNameWithoutExtension(epp.FilePath);
                    if (epp.IsEncrypted && epp.FilePath.ToLower().EndsWith(".enc"))
                    {
                        recpID = System.IO.Path.GetFileNameWithoutExtension(recpID.Trim()).Trim();
                    }

                    log.DebugFormat("[RENDERING]Start rendering upload document @ {0}", recpID);

                    try
                    {

                        //re-render doc
                        var docConfig = job.InputFiles[0];
                        // For uploaded documents, the first input path is decoded with recpID as
                        // the second argument, not the message ID.
                        var sourcePath = InfoSecure.GARTEVIODecrypt(docConfig.Path, recpID);

                        if (sourcePath.Split(new[] { "||" }, StringSplitOptions.None).Length == 1)
                        {
                            sourcePath = docConfig.Path;
                        }

                        var inep = new ExtPathParser(sourcePath);
                        var inputPath = FilePath.GetUNCPath(inep.FilePath);

                        // The output location doubles as the render target. If a file already
                        // exists there, its bytes are reused and no conversion or blank-page step
                        // runs. outputStorage is epp, so a fresh render is dropped with the output
                        // location's credentials.
                        var stream = GetInputStream(inep, inputPath, epp.FilePath, epp, tempDir, out pageCount, jobID, BlankPageRoute.UploadDocument, out var blankResult);
                        // blankResult is non-null only after a fresh conversion with _skipBlank
                        // on. Its ErrorInfoText is added to the message posted to the API.
                        if (blankResult != null)
                        {
                            if (blankResult.IsWarning)
                            {
                                log.WarnFormat("[RENDERING_WARN|812]{0}", blankResult.LogText);
                            }
                            else
                            {
                                log.Debug(blankResult.LogText);
                            }

                            if (blankResult.ErrorInfoText != null)
                            {
                                updateWfMessage += blankResult.ErrorInfoText;
                            }
                        }

                        if (stream != null)
                        {
                            // GetInputStream returns a MemoryStream on every shown path, so
                            // ToArray gives the rendered size in bytes that is reported as the
                            // file size.
                            filesize = (stream as MemoryStream).ToArray().Length;
                            stream.Close();
                            stream.Dispose();
                            stream = null;
                        }
                    }
                    catch (Exception inner)
                    {
                        // A failure replaces any blank-page text in the message with the exception
                        // message and sets status 1. The upload progress update below is still
                        // posted.
                        success = false;
                        wfRenderStatus = 1;
                        updateWfMessage = inner.Message;
                        log.Error($"[RENDERING_ERROR|332]Error rendering page @ doc {recpID}", inner);
                    }

                    // cap updateWfMessage at 255 characters
                    updateWfMessage = RenderFailureReporter.Cap(updateWfMessage, 255);

                    // call ws to update status
                    object[] wfInput = new object[]
                    {
                        jobID,
                        true, //both re-render and render can store in same folder,
                        null,
                        pageCount,
                        filesize,
                        outputPath,
                        sid,
                        wfRenderStatus,
                        updateWfMessage,
                        recpID,
                        string.Empty,
                        false,
                    };
                    // A failed progress update is only logged and does not mark the job as failed.
                    // Exceptions of other types propagate to the outer catch.
                    try
                    {
                        await CallService(ServiceMethod.UpdateWFRendering, wfInput);
                    }
                    catch (GARTEVIO.ServiceAgent.RequestClientException httpEx)
                    {
                        log.WarnFormat(
                            "[RENDERING_WARN|414]UpdateWFRendering merge-mode progress failed: JobID={0} HttpStatus={1} ResponseStatus={2} ExceptionType={3} ExceptionMessage={4} RequestUri={5} ResponseBody={6}",
                            jobID,
                            httpEx.HttpStatusCode,
                            httpEx.ResponseStatus,
                            httpEx.ExceptionType,
                            httpEx.ExceptionMessage,
                            httpEx.RequestUri,
                            httpEx.ResponseBodyTruncated);
                    }
                }
                else
                {
                    // The failed-render list is fetched for every message job but only consulted
                    // when the job is a re-render.
                    var rerenderList = await GetReRenderList(jobID);

                    var updateWf = false;
                    var addPC = false;
                    var pageCountToken = string.Empty;

                    // Job.Properties has the form "flag||token". For example, "1||{pc}" gives
                    // addPC true and pageCountToken "{pc}". Any non-empty value turns on merge
                    // mode, where each recipient is rendered separately. A non-numeric flag or a
                    // missing token field throws and fails the whole job.
                    if (!string.IsNullOrEmpty(job.Properties))
                    {
                        updateWf = true;
                        var props = job.Properties.Split(new[] { "||" }, StringSplitOptions.None);
                        addPC = Convert.ToBoolean(int.Parse(props[0].Trim()));
                        pageCountToken = props[1].Trim();
                    }

                    log.DebugFormat("[RENDERING]Job Properties: WithMergeFile={0}; HasPageCountToken={1}; PageCountToken={2}", updateWf.ToString(), addPC.ToString(), pageCountToken);

                    //Input file list
                    List<RenderInputFile> inputList = GetInputList(job.InputFiles, messageID);

                    // In merge mode this one-element array is overwritten with each recipient's
                    // ID. Otherwise it holds every recipient ID. Because that case renders only
                    // the first recipient, overwriting slot 0 with the first ID keeps the list
                    // unchanged. For recipients A, B and C without merge files, one TIFF is
                    // rendered for A and reported for [A, B, C].
                    string[] recpList = new string[1];

                    if (!updateWf)
                    {
                        recpList = new string[job.Recipients.Count];
                        for (int i = 0; i < job.Recipients.Count; i++)
                        {
                            recpList[i] = job.Recipients[i].ID.ToString();
                        }
                    }

                    // Keeps the job's output type. _outputFileType is forced to CCITT4 while each
                    // input is rendered, and this saved value is put back just before the join.
                    var outputFileType = _outputFileType;

                    log.DebugFormat("[RENDERING]Total recipients: {0}", job.Recipients.Count.ToString());

                    for (int i = 0; i < job.Recipients.Count; i++)
                    {
                        var pageCount = 0;
                        var updateWfMessage2 = string.Empty;
                        var wfRenderStatus2 = 0;
                        RenderRecp recp = job.Recipients[i];
                        // Each recipient gets its own temp subfolder, which its finally block
                        // deletes.
                        var renderTempDir = $"{tempDir}{recp.ID.ToString()}\\";
                        var isRerender2 = false;
                        var renderingID = string.Empty;
                        var outputFile = recp.OutputFileName;
                        var fileSize = 0;
                        var tifPath = string.Empty;
                        recpList[0] = recp.ID;

                        var inputs = new Stream[inputList.Count];
                        _outputFileType = TIFEncodingModes.CCITT4;

                        try
                        {
                            // Takes the first unused failed rendering whose SourceID equals this
                            // recipient's OutputFileName. Setting HasRender stops a later
                            // recipient from reusing the same RenderingID.
                            if (isReRender)
                            {
                                foreach (var r in rerenderList)
                                {
                                    if (r.HasRender == false && r.SourceID.Equals(outputFile))
                                    {
                                        renderingID = r.RenderingID;
                                        r.HasRender = true;
                                        isRerender2 = true;
                                        break;
                                    }
                                }
                                log.DebugFormat("[RENDERING]Rerender = {0}", isRerender2.ToString());
                            }

                            log.DebugFormat("[RENDERING]Rendering xsact {0}: {1}", i.ToString(), recp.ID);

                            var pickInput = string.Empty;

                            for (int j = 0; j < inputList.Count; j++)
                            {

                                RenderInputFile file = inputList[j];

                                // A merge input takes a recipient-specific name built from the
                                // recipient ID plus MergeFileName, which GetInputList prefixes
                                // with "_", and MergeFileExt. Recipient "R7" with merge name
                                // "letter" therefore uses "R7_letter", with ".enc" appended when
                                // the storage is encrypted.
                                var epp = new ExtPathParser(file.InputPath);
                                if (epp.IsValid)
                                {
                                    if (file.IsMerge)
                                    {
                                        epp.SetFilePath($"{recp.ID}{file.MergeFileName}", file.MergeFileExt);
                                        if (epp.IsEncrypted && !System.IO.Path.GetExtension(epp.FilePath).ToLower().Equals(".enc"))
                                        {
                                            epp.FilePath = $"{epp.FilePath.Trim()}.enc";
                                        }
                                    }

                                    var inputPath = FilePath.GetUNCPath(epp.FilePath);
                                    // Keeps the first input's path. Only that path's extension
                                    // decides whether the join can be bypassed.
                                    if (j == 0)
                                    {
                                        pickInput = inputPath;
                                    }

                                    // The rendered TIFF is placed next to its input. For an
                                    // encrypted input, ".enc" is removed, the extension becomes
                                    // ".tif" and ".enc" is added back, so "doc.pdf.enc" becomes
                                    // "doc.tif.enc".
                                    var outputTifPath = FilePath.GetUNCPath(System.IO.Path.ChangeExtension(epp.FilePath, ".tif"));
                                    if (epp.IsEncrypted)
                                    {
                                        outputTifPath = System.IO.Path.ChangeExtension(inputPath.Remove(inputPath.Length - ".enc".Length), ".tif.enc");
                                    }

                                    // ParseCoverPage later renders the cover page to this same
                                    // path.
                                    file.OutputPath = outputTifPath;

                                    var documentPageCount = 0;
                                    // outputStorage is null here, so a fresh render is dropped
                                    // using the input storage credentials. An existing TIFF at
                                    // outputTifPath is reused as it is.
                                    inputs[j] = GetInputStream(epp, inputPath, outputTifPath, null, renderTempDir, out documentPageCount, jobID, BlankPageRoute.RecipientDocument, out var attachResult);
                                    if (attachResult != null)
                                    {
                                        if (attachResult.IsWarning)
                                        {
                                            log.WarnFormat("[RENDERING_WARN|812]{0}", attachResult.LogText);
                                        }
                                        else
                                        {
                                            log.Debug(attachResult.LogText);
                                        }
                                        if (attachResult.ErrorInfoText != null)
                                        {
                                            updateWfMessage2 += attachResult.ErrorInfoText;
                                        }
                                    }
                                    pageCount += documentPageCount;
                                    log.DebugFormat("[RENDERING]Remove first page: {0}", file.Remove1stPage);
                                    // The first page is removed only from non-merge inputs with
                                    // more than one page. The page count drops by one, and the
                                    // stream is replaced with the remaining pages read from the
                                    // rendered TIFF.
                                    if (file.Remove1stPage && documentPageCount > 1 && !file.IsMerge)
                                    {
                                        log.Debug("[RENDERING]Removing first page");
                                        pageCount--;
                                        using (var imgSelect = new ImgSelection(outputTifPath))
                                        {
                                            var pageList = new List<int>();
                                            pageList.Add(0);
                                            var strm = imgSelect.RemovePage(pageList, EncoderValue.CompressionRle);
                                            inputs[j] = strm;
                                        }
                                    }

                                    var sb = new StringBuilder();
                                    sb.AppendFormat("[RENDERING]Doc rendered[{0}]: ", j.ToString());
                                    sb.AppendFormat("input: {0}", inputPath);
                                    sb.AppendFormat("output: {0}", outputTifPath);
                                    sb.AppendFormat("docPageCount: {0}", documentPageCount.ToString());
                                    log.Debug(sb.ToString());
                                }
                                else
                                {
                                    // An input that cannot be parsed fails only this recipient. In
                                    // merge mode the loop moves on to the next recipient.
                                    throw new Exception($"Invalid input storage: {recp.ID.ToString()}[{j.ToString()}]");
                                }
                            }

                            log.DebugFormat("[RENDERING]Total page count: {0}", pageCount.ToString());

                            //cover page
                            if (addPC)
                            {
                                for (int j = 0; j < inputList.Count; j++)
                                {
                                    RenderInputFile file = inputList[j];

                                    if (file.HasPCToken)
                                    {
                                        log.Debug("[RENDERING]Rendering cover page with page count token");

                                        inputs[j] = ParseCoverPage(pageCountToken, recp.ID, file, pageCount, renderTempDir, j, jobID);
                                    }
                                }
                            }

                            // The final TIFF goes to the job's output location under the
                            // recipient's OutputFileName with a ".tif" extension. An invalid
                            // output location fails the recipient with the parser's error text.
                            var op = new ExtPathParser(outputPath);
                            if (!op.IsValid)
                            {
                                throw new Exception(op.ErrorInfo);
                            }

                            op.SetFilePath(recp.OutputFileName, ".tif");
                            tifPath = FilePath.GetUNCPath(op.FilePath);

                            log.DebugFormat("[RENDERING]Final tif: {0}", tifPath);

                            using (var fm = new FileManager(op.LoginName, op.LoginDomain, op.LoginPwd))
                            {
                                // The bypass applies only when TIFF manipulation is off, there is
                                // exactly one input and its extension is ".tif". An encrypted
                                // "x.tif.enc" has the extension ".enc", so it is always joined.
                                // fileSize is not set on this path.
                                if (!_manipulateTiff && inputList.Count == 1 && System.IO.Path.GetExtension(pickInput).ToLower().Equals(".tif"))
                                {
                                    log.Debug("[RENDERING]Bypass tif");
                                    fm.DropFile(tifPath, (inputs[0] as MemoryStream).ToArray());
                                }
                                else
                                {
                                    // The join uses the job's output type and resolution.
                                    // paperSize may already have been replaced by the size
                                    // RenderDoc detected.
                                    var tiffMgr = new TiffMgr();

                                    tiffMgr.OutputType = this.renderOPT;
                                    tiffMgr.PaperSize = this.paperSize;
                                    tiffMgr.Resolution = this.faxReso;
                                    _outputFileType = outputFileType;

                                    // The temp join file is named after the final TIFF, minus
                                    // ".enc" when the output location is encrypted. It is deleted
                                    // first so no earlier result remains.
                                    var finalTemp = $"{renderTempDir}{(op.IsEncrypted ? System.IO.Path.GetFileName(tifPath.Remove(tifPath.Length - ".enc".Length)) : System.IO.Path.GetFileName(tifPath))}";

                                    using (var tempFm = new FileManager())
                                    {
                                        // The temp directory is created with a FileManager that
                                        // has no credentials, unlike the storage operations.
                                        CreateDirectory(renderTempDir, tempFm);
                                    }
                                    DeleteFile(finalTemp);

                                    log.DebugFormat("[RENDERING]Temp final tif: {0}", finalTemp);

                                    var imgList = new Image[inputs.Length];
                                    for (int imgCount = 0; imgCount < inputs.Length; imgCount++)
                                    {
                                        imgList[imgCount] = Image.FromStream(inputs[imgCount]);
                                    }

                                    tiffMgr.JoinTiff(imgList, finalTemp, this._manipulateTiff);

                                    var file = new System.IO.FileInfo(finalTemp);
                                    if (file.Exists)
                                    {
                                        using (var fs = file.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                                        {
                                            // Limit of 104857600 bytes, which is 100 MB. A larger
                                            // joined TIFF fails this recipient before anything is
                                            // dropped.
                                            if (fs.Length > 104857600)
                                            {
                                                throw new InvalidOperationException(
                                                    $"Rendered file size ({fs.Length} bytes) exceeds 100 MB limit");
                                            }
                                            var byts = new byte[fs.Length];
                                            fs.Read(byts, 0, byts.Length);
                                            fileSize = byts.Length;

                                            fm.DropFile(tifPath, byts);
                                        }
                                        // The temp join file is deleted only after the bytes have
                                        // been written to the output location.
                                        DeleteFile(finalTemp);
                                    }
                                    else
                                    {
                                        throw new Exception("Final tif not found after join!");
                                    }
                                }
                            }
                        }
                        catch (System.Exception inner)
                        {
                            // A failure replaces any blank-page text with the exception message
                            // and sets status 1. "index: message." is added to the text sent with
                            // the final job status. In merge mode the remaining recipients are
                            // still rendered.
                            success = false;
                            updateWfMessage2 = inner.Message;
                            wfRenderStatus2 = 1;
                            logInformation.AppendFormat("{0}: {1}.", i.ToString(), inner.Message);
                            log.Error($"[RENDERING_ERROR|522]Error render page @ recp: {i.ToString()}", inner);
                        }
                        finally
                        {
                            // Runs for success and failure alike. It removes the recipient's temp
                            // folder, closes every input stream and then posts this recipient's
                            // progress. tifPath is still empty if the failure happened before the
                            // output path was built.
                            var dirInfo = new DirectoryInfo(renderTempDir);
                            if (dirInfo.Exists)
                            {
                                log.DebugFormat("[RENDERING]Deleting files in temp dir: {0}", renderTempDir);
                                try
                                {
                                    dirInfo.Delete(true);
                                    log.DebugFormat("Temp file deleted: {0}", dirInfo.FullName);
                                }
                                catch (System.Exception ex2)
                                { log.Warn($"[RENDERING_WARN|111]Delete temp dir: {renderTempDir}", ex2); }
                            }

                            if (inputs != null && inputs.Length > 0)
                            {
                                foreach (var strm in inputs)
                                {
                                    if (strm != null)
                                    {
                                        strm.Close();
                                        strm.Dispose();
                                    }
                                }
                            }
                            inputs = null;

                            // cap updateWfMessage2 at 255 characters
                            updateWfMessage2 = RenderFailureReporter.Cap(updateWfMessage2, 255);

                            // call ws to update status
                            object[] wfInput = new object[]
                            {
                        jobID,
                        false,
                        recpList,
                        pageCount,
                        fileSize,
                        tifPath,
                        sid,
                        wfRenderStatus2,
                        updateWfMessage2,
                        outputFile,
                        renderingID,
                        isRerender2
                            };
                            try
                            {
                                await CallService(ServiceMethod.UpdateWFRendering, wfInput);
                            }
                            catch (GARTEVIO.ServiceAgent.RequestClientException httpEx)
                            {
                                var recipientId = (recpList != null && recpList.Length > 0) ? (recpList[0] ?? "(none)") : "(none)";
                                log.WarnFormat(
                                    "[RENDERING_WARN|703]UpdateWFRendering per-recipient progress failed: JobID={0} RecipientID={1} HttpStatus={2} ResponseStatus={3} ExceptionType={4} ExceptionMessage={5} RequestUri={6} ResponseBody={7}",
                                    jobID,
                                    recipientId,
                                    httpEx.HttpStatusCode,
                                    httpEx.ResponseStatus,
                                    httpEx.ExceptionType,
                                    httpEx.ExceptionMessage,
                                    httpEx.RequestUri,
                                    httpEx.ResponseBodyTruncated);
                            }
                        }

                        // without merge files all recipients share one rendering
                        if (!updateWf)
                        {
                            break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                success = false;
                logInformation.AppendLine(ex.Message);
                log.Error("[RENDERING_ERROR|571]", ex);
            }
            finally
            {
                // For uploaded documents this removes the shared "Temp\Documents\" folder. For
                // message jobs it removes the date and message folder.
                var dirInfo = new DirectoryInfo(tempDir);
                if (dirInfo.Exists)
                {
                    try
                    {
                        log.DebugFormat("[RENDERING]Delete temp dir at the end of render job: {0}", tempDir);
                        dirInfo.Delete(true);
                    }
                    catch (System.Exception ex2)
                    { log.Warn($"[RENDERING_WARN|589]Delete temp dir: {tempDir}", ex2); }
                }
            }

            if (!success)
            {
                returnCode = 1;
            }

            log.DebugFormat("[RENDERING]Call ws to update render job status. Overall status: {0}", returnCode.ToString());
            // Report the overall job status. Transient transport failures (408 / 429 / 5xx, or no
            // HTTP status with a timed-out / error response) are retried up to three times with
            // exponential backoff; exhaustion logs [RENDERING_ERROR|604].
            object[] jobStatusInput = new object[]
            {
                    jobID,
                    logInformation.ToString(),
                    returnCode
            };

            // With three attempts, a run of 503 responses waits 1000 ms and then 2000 ms, and the
            // third failure logs the stuck-job error. A non-transient status such as 401 logs the
            // error at once without waiting.
            const int maxStatusUpdateRetries = 3;
            var updateStatusSucceeded = false;
            for (var updateStatusAttempt = 0; updateStatusAttempt < maxStatusUpdateRetries; updateStatusAttempt++)
            {
                try
                {
                    await CallService(ServiceMethod.UpdateRenderJobStatus, jobStatusInput);
                    updateStatusSucceeded = true;
                    break;
                }
                catch (GARTEVIO.ServiceAgent.RequestClientException httpEx)
                {
                    // Status 0 counts as transient only when the response status is "TimedOut" or
                    // "Error". Status 0 with any other response status is not retried.
                    var isTransient =
                        TransientHttpStatusCodes.Contains(httpEx.HttpStatusCode)
                        || (httpEx.HttpStatusCode == 0
                            && TransientResponseStatuses.Contains(httpEx.ResponseStatus));
                    var isLastAttempt = updateStatusAttempt == maxStatusUpdateRetries - 1;
                    if (!isTransient || isLastAttempt)
                    {
                        log.ErrorFormat(
                            "[RENDERING_ERROR|604]Stuck job: final status update failed after {0} retries for JobID={1}. Job will remain in Rendering status (xRenderStatus is not modified by this code path). Manual remediation or reaper extension required. HttpStatus={2} ResponseStatus={3} ExceptionType={4} ExceptionMessage={5} RequestUri={6} ResponseBody={7}",
                            maxStatusUpdateRetries,
                            jobID,
                            httpEx.HttpStatusCode,
                            httpEx.ResponseStatus,
                            httpEx.ExceptionType,
                            httpEx.ExceptionMessage,
                            httpEx.RequestUri,
                            httpEx.ResponseBodyTruncated);
                        break;
                    }

                    var delayMs = InitialBackoffMs * (1 << updateStatusAttempt);
                    log.WarnFormat(
                        "[RENDERING_WARN|604_RETRY]Update final status attempt {0}/{1} transient failure, backing off {2}ms: JobID={3} HttpStatus={4} ResponseStatus={5} ExceptionType={6} ExceptionMessage={7}",
                        updateStatusAttempt + 1,
                        maxStatusUpdateRetries,
                        delayMs,
                        jobID,
                        httpEx.HttpStatusCode,
                        httpEx.ResponseStatus,
                        httpEx.ExceptionType,
                        httpEx.ExceptionMessage);
                    await Task.Delay(delayMs);
                }
                catch (Exception ex)
                {
                    // Non-transport exception - don't keep trying.
                    var message = ex.Message;
                    // A message longer than 512 characters keeps its first 499 characters and then
                    // "...[truncated]", for 513 characters in total.
                    var truncated = message != null && message.Length > 512 ? message.Substring(0, 512 - 13) + "...[truncated]" : message;
                    log.ErrorFormat(
                        "[RENDERING_ERROR|604]Stuck job: final status update failed with unexpected exception for JobID={0}. Job will remain in Rendering status (xRenderStatus is not modified by this code path). Manual remediation or reaper extension required. ExceptionType={1} ExceptionMessage={2}",
                        jobID,
                        ex.GetType().Name,
                        truncated);
                    break;
                }
            }

            // "Rendering ends" is logged only when the final status was accepted by the API.
            if (updateStatusSucceeded)
            {
                log.DebugFormat("[RENDERING]Rendering ends @ {0}", jobID);
            }
        }

        /// <summary>
        /// Locates the recipient-specific cover file the same way merge inputs are named. It
        /// replaces the page-count token in that stored file, writes the file back to storage and
        /// then renders it to the input's output TIFF. Any failure is logged and rethrown, which
        /// fails the recipient.
        /// </summary>
        private Stream ParseCoverPage(string pageCountToken, string recpID, RenderInputFile file, int pageCount, string tempDir, int index, string jobID)
        {
            Stream strm = null;
            try
            {
                log.DebugFormat("[PARSE_CP]Parsing cover page:{0}", recpID);
                var epp = new ExtPathParser(file.InputPath);
                if (epp.IsValid)
                {
                    epp.SetFilePath($"{recpID}{file.MergeFileName}", file.MergeFileExt);
                    if (epp.IsEncrypted && !System.IO.Path.GetExtension(epp.FilePath).ToLower().Equals(".enc"))
                    {
                        epp.FilePath = $"{epp.FilePath.Trim()}.enc";
                    }

                    var content = string.Empty;

                    var cpPath = FilePath.GetUNCPath(epp.FilePath);
                    using (var fm = new FileManager(epp.LoginName, epp.LoginDomain, epp.LoginPwd))
                    {
                        // For an encrypted file the real type comes from the second extension, so
                        // "cp.html.enc" gives ".ENC" and then ".HTML". Comparisons use upper-case
                        // invariant text.
                        var fEXT = System.IO.Path.GetExtension(cpPath).ToUpperInvariant().Trim();
                        if (fEXT.Equals(".ENC"))
                        {
                            fEXT = System.IO.Path.GetExtension(cpPath.Substring(0, cpPath.Length - fEXT.Length)).ToUpperInvariant().Trim();
                        }

                        log.DebugFormat("[PARSE_CP]CP Path: {0}", cpPath);

                        // get cv
                        if (fEXT.Equals(".HTML") || fEXT.Equals(".TXT"))
                        {
                            if (!fm.ReadToEnd(cpPath, out content))
                            {
                                throw new Exception(fm.Error);
                            }

                            if (!string.IsNullOrEmpty(content))
                            {
                                // Replaces every occurrence of the token in the text. The updated
                                // content is written over the stored cover file before rendering.
                                content = content.Replace(pageCountToken, pageCount.ToString());
                                var writeLength = 0;
                                fm.WriteFile(cpPath, content, out writeLength);
                            }
                            else
                            {
                                // An empty text cover fails the recipient rather than rendering a
                                // blank page.
                                throw new Exception("Cover page's content is empty");
                            }
                        }
                        else
                        {
                            var helper = new Helper();
                            var fInfo = new FileMetaInfo();
                            var replaceList = new List<KeyValuePair<string, string>>();
                            replaceList.Add(
                                new KeyValuePair<string, string>(pageCountToken, pageCount.ToString()));

                            var isSuccess = false;
                            byte[] newBytes = null;

                            if (fm.GetFileInfo(cpPath, out fInfo))
                            {
                                if (fEXT.Equals(".PDF"))
                                {
                                    newBytes = helper.PDFCoverPage(fInfo.FileBytes, replaceList, out isSuccess);
                                }
                                else if (fEXT.Equals(".DOCX"))
                                {
                                    newBytes = helper.DOCXCoverPage(fInfo.FileBytes, replaceList, out isSuccess);
                                }
                                else
                                {
                                    // Other extensions are written back unchanged and rendered
                                    // without any token replacement.
                                    newBytes = fInfo.FileBytes;
                                    log.Debug("[PARSE_CP]Extension not supported for parsing!");
                                }

                                if (newBytes != null)
                                {
                                    fm.DropFile(cpPath, newBytes);
                                }
                                else
                                {
                                    // A null result from the PDF or DOCX helper fails the
                                    // recipient. The stored cover file is then left as it was.
                                    throw new Exception("PDF/DOCX rendered failed!");
                                }
                            }
                            else
                            {
                                throw new Exception(fm.Error);
                            }
                        }

                        var coverPageTotalPageCount = 0;
                        // outputStorage is null, so the rendered cover is dropped using the cover
                        // location's credentials, overwriting the TIFF produced in the first pass.
                        strm = RenderDoc(tempDir, epp, cpPath, file.OutputPath, null, out coverPageTotalPageCount, jobID, BlankPageRoute.CoverPage, out var cpResult);
                        if (cpResult != null)
                        {
                            if (cpResult.IsWarning)
                            {
                                log.WarnFormat("[RENDERING_WARN|812][PARSE_CP]{0}", cpResult.LogText);
                            }
                            else
                            {
                                log.DebugFormat("[PARSE_CP]{0}", cpResult.LogText);
                            }
                        }
                    }
                }
                else
                {
                    throw new Exception($"Invalid Storage to parse page count token: {recpID}[{index.ToString()}]");
                }
            }
            catch (System.Exception ex)
            {
                log.Error("[PARSE_CP]Exception thrown", ex);
                throw;
            }
            return strm;
        }

        /// <summary>
        /// Returns an in-memory copy of the TIFF at output. If that TIFF already exists, its bytes
        /// are reused, pageCount is its frame count and blankResult is null. Otherwise the input is
        /// rendered. The existence check uses the input storage's credentials even for the output
        /// path.
        /// </summary>
        private Stream GetInputStream(ExtPathParser inputStorage, string inputPath, string output, ExtPathParser outputStorage, string tempDir, out int pageCount, string jobID, BlankPageRoute route, out BlankPageStepResult blankResult)
        {
            Stream strm = null;
            try
            {
                using (var fm = new FileManager(inputStorage.LoginName, inputStorage.LoginDomain, inputStorage.LoginPwd))
                {
                    var isPathExist = false;
                    var fInfo = new FileMetaInfo();

                    if (fm.CheckPathExist(output, out isPathExist))
                    {
                        if (isPathExist)
                        {
                            if (!fm.GetFileInfo(output, out fInfo))
                            {
                                throw new Exception(fm.Error);
                            }

                            pageCount = ImgConvert.GetFrameCount(fInfo.FileBytes);
                            strm = new MemoryStream(fInfo.FileBytes);
                            blankResult = null;
                        }
                        else
                        {
                            strm = RenderDoc(tempDir, inputStorage, inputPath, output, outputStorage, out pageCount, jobID, route, out blankResult);
                        }
                    }
                    else
                    {
                        throw new Exception(fm.Error);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return strm;
        }

        /// <summary>
        /// Copies the input into a local temp file, converts it to a TIFF beside that file and
        /// drops the TIFF bytes at output. It then deletes both temp files and returns the bytes as
        /// a MemoryStream. A missing TIFF after conversion throws with the render server's last
        /// failure text.
        /// </summary>
        private Stream RenderDoc(string tempDir, ExtPathParser inputStorage, string inputPath, string output, ExtPathParser outputStorage, out int pageCount, string jobID, BlankPageRoute route, out BlankPageStepResult blankResult)
        {
            Stream strm = null;
            var inputFileInfo = new FileMetaInfo();
            try
            {
                log.DebugFormat("[RENDER_DOC]Rendering document: i={0}; o={1}", inputPath, output);

                // The local temp name is the input file name, minus ".enc" when the input storage
                // is encrypted. "\\srv\in\a.docx.enc" becomes "<tempDir>a.docx".
                var outputPath = $"{tempDir}{System.IO.Path.GetFileName(inputStorage.IsEncrypted ? System.IO.Path.GetFileName((inputPath.Remove(inputPath.Length - ".enc".Length)).Trim()) : System.IO.Path.GetFileName((inputPath).Trim()))}";
                log.DebugFormat("[RENDER_DOC]Temp doc: {0}", outputPath);

                using (var tempFm = new FileManager())
                {
                    CreateDirectory(System.IO.Path.GetDirectoryName(outputPath), tempFm);
                }

                log.DebugFormat("[RENDER_DOC]Dir Temp doc created: {0}", outputPath);

                // Any stale copy from an earlier run is removed before the fresh bytes are
                // written.
                DeleteFile(outputPath);

                log.DebugFormat("[RENDER_DOC]Temp doc deleted: {0}", outputPath);

                var inputFM = new FileManager(inputStorage.LoginName, inputStorage.LoginDomain, inputStorage.LoginPwd);
                if (!inputFM.GetFileInfo(inputPath, out inputFileInfo))
                {
                    log.ErrorFormat("[RENDER_DOC]Error in getfileinfo: {0}", inputFM.Error);
                    throw new Exception(inputFM.Error);
                }

                using (var newFS = new System.IO.FileStream(outputPath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite))
                {
                    log.DebugFormat("[[RENDER_DOC]Jump in create file: " + outputPath);
                    newFS.Write(inputFileInfo.FileBytes, 0, inputFileInfo.FileBytes.Length);
                    newFS.Close();
                    newFS.Dispose();
                }

                var outputTifPath = System.IO.Path.ChangeExtension(outputPath, ".tif");
                // Converts the local copy with the current shared settings. The blank-page step
                // and the page-size detection also run in that call.
                pageCount = RenderDoc(string.Empty, outputPath, outputTifPath, jobID, route, out blankResult);

                log.DebugFormat("[[RENDER_DOC]Pass page count: " + pageCount.ToString());

                var collectFile = new FileInfo(outputTifPath);

                if (collectFile.Exists)
                {
                    // The output location's credentials are used for the drop when they are given.
                    // Otherwise the input storage's credentials are used.
                    if (outputStorage != null)
                    {
                        inputFM = new FileManager(outputStorage.LoginName, outputStorage.LoginDomain, outputStorage.LoginPwd);
                    }

                    CreateDirectory(System.IO.Path.GetDirectoryName(output), inputFM);

                    // Probes whether the new TIFF can be opened. On failure it waits 500 ms once,
                    // and the open that follows is not retried.
                    try
                    {
                        using (var tmp = collectFile.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)) { }
                    }
                    catch (Exception ex)
                    {
                        log.Debug($"[RENDER_DOC]File is being accessed, waiting 500ms: {outputTifPath}", ex);

                        Thread.Sleep(500);
                    }

                    using (var srcFS = collectFile.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        // Applies the same 100 MB limit as the join. An oversized TIFF is neither
                        // dropped nor returned.
                        if (srcFS.Length > 104857600)
                        {
                            throw new InvalidOperationException(
                                $"Rendered file size ({srcFS.Length} bytes) exceeds 100 MB limit");
                        }
                        var bytes = new byte[srcFS.Length];
                        srcFS.Read(bytes, 0, bytes.Length);
                        inputFM.DropFile(output, bytes);
                        strm = new MemoryStream(bytes);
                        srcFS.Close();
                        srcFS.Dispose();
                    }

                    inputFM.Dispose();

                    DeleteFile(outputTifPath);
                    DeleteFile(outputPath);
                }
                else
                {
                    throw new Exception(RenderFailureReporter.MissingOutputMessage(docServer.LastFailure));
                }
            }
            catch (Exception ex)
            {
                log.Error("[RENDER_DOC|ERROR]", ex);
                throw;
            }
            return strm;
        }

        /// <summary>
        /// Delete file if exisit
        /// </summary>
        /// <param name="path"></param>
        private void DeleteFile(string path)
        {
            // Failures are logged as warnings and never thrown, so a cleanup problem cannot fail a
            // render.
            try
            {
                var fi = new System.IO.FileInfo(path);
                if (fi.Exists)
                {
                    fi.Delete();
                }
            }
            catch (System.Exception ex)
            { log.Warn($"[DeleteFile_Warn]Error during delete file: {path}", ex); }
        }

        /// <summary>
        /// Create directory if not exisit
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="fm"></param>
        private void CreateDirectory(string dir, FileManager fm)
        {
            fm.CreateDirectory(dir);
        }

        /// <summary>
        /// Builds one RenderInputFile per job input in the same order, so index j here matches
        /// inputs[j] in DoRenderJob. Properties has the form "name||ext||flag": "letter||.docx||1"
        /// gives MergeFileName "_letter", MergeFileExt ".docx", IsMerge true and HasPCToken true.
        /// The first "||" field of AdditionalProperties is an integer, and a non-zero value sets
        /// Remove1stPage. A malformed field throws and fails the job.
        /// </summary>
        private List<RenderInputFile> GetInputList(List<RenderDoc> inputFiles, long messageID)
        {
            List<RenderInputFile> inputList = new List<RenderInputFile>();
            try
            {
                StringBuilder jobLog = new StringBuilder();
                log.DebugFormat("[GETINPUTLIST]Total Input: {0}", inputFiles.Count.ToString());
                jobLog.Append("[GETINPUTLIST]");

                for (int i = 0; i < inputFiles.Count; i++)
                {
                    RenderDoc input = inputFiles[i];

                    var _hasPCToken = false;
                    var _mergeFileExt = string.Empty;

                    RenderInputFile file = new RenderInputFile();
                    log.Debug("[GETINPUTLIST]Additional properties: " + input.AdditionalProperties);
                    log.Debug("[GETINPUTLIST]Path: " + input.Path);
                    log.Debug("[GETINPUTLIST]Properties: " + input.Properties);
                    log.Debug("[GETINPUTLIST]Seq: " + input.Seq.ToString());
                    if (!string.IsNullOrEmpty(input.Path.Trim()))
                    {
                        var inputPath = InfoSecure.GARTEVIODecrypt(input.Path.Trim(), messageID.ToString());
                        if (inputPath.Split(new[] { "||" }, StringSplitOptions.None).Length == 1)
                        {
                            inputPath = input.Path.Trim();
                        }
                        file.InputPath = inputPath;
                    }

                    if (!string.IsNullOrEmpty(input.Properties))
                    {
                        var props = input.Properties.Split(new[] { "||" }, StringSplitOptions.None);
                        var _mergeFileName = props[0].Trim();
                        _mergeFileExt = props[1].Trim();
                        _hasPCToken = Convert.ToBoolean(int.Parse(props[2].Trim()));

                        file.MergeFileName = $"_{_mergeFileName}";
                        file.IsMerge = true;
                        file.MergeFileExt = _mergeFileExt;
                    }

                    if (!string.IsNullOrEmpty(input.AdditionalProperties))
                    {
                        var props = input.AdditionalProperties.Split(new[] { "||" }, StringSplitOptions.None);
                        file.Remove1stPage = Convert.ToBoolean(Convert.ToInt32(props[0].Trim()));
                    }

                    file.HasPCToken = _hasPCToken;

                    inputList.Add(file);

                    jobLog.AppendFormat("Doc {0} added", i.ToString());
                    jobLog.AppendLine();
                }

                log.Debug(jobLog.ToString());
            }
            catch (Exception)
            {
                throw;
            }

            return inputList;
        }

        /// <summary>
        /// Asks the API for the job's failed renderings. The data has the form
        /// "renderingId&amp;&amp;sourceId||renderingId&amp;&amp;sourceId".
        /// "r1&amp;&amp;A.tif||r2&amp;&amp;B.tif" gives two entries, and entries without exactly
        /// one "&amp;&amp;" are skipped. Empty data gives an empty list.
        /// </summary>
        private async Task<List<WFRender>> GetReRenderList(string jobID)
        {
            List<WFRender> rerenderList = new List<WFRender>();
            try
            {
                object[] callInput = new object[]{
                    jobID
                };

                var apiResp = await CallService(ServiceMethod.GetFailedRender, callInput) as ResponseModel<string>;

                StringBuilder jobLog = new StringBuilder();
                jobLog.Append("[GETRERENDERLIST]");

                if (!string.IsNullOrEmpty(apiResp.Data))
                {
                    string[] rerenderString = apiResp.Data.Split(new[] { "||" }, StringSplitOptions.None);
                    jobLog.Append("Rerender list:");
                    for (int i = 0; i < rerenderString.Length; i++)
                    {
                        string xsact = rerenderString[i].Trim();
                        jobLog.AppendFormat("xsact {0}[{1}];", i.ToString(), xsact.Trim());

                        string[] xsactProp = xsact.Trim().Split(new[] { "&&" }, StringSplitOptions.None);
                        if (xsactProp.Length == 2)
                        {
                            var wfRendering = new WFRender();
                            wfRendering.RenderingID = xsactProp[0].Trim();
                            wfRendering.SourceID = xsactProp[1].Trim();
                            rerenderList.Add(wfRendering);
                        }
                    }

                    log.Debug(jobLog.ToString());
                }
            }
            catch (Exception)
            {
                throw;
            }
            return rerenderList;
        }

        // Wraps GetJob with a bounded retry. attempt>1 emits a retry log so the
        // failure-then-recovery sequence is greppable in the job log.
        internal FENNOLIN.Entity.Job.RenderJob GetJobWithRetry(string path, long messageID)
        {
            // With the default delays this makes three attempts, waiting 2 s and then 5 s. onRetry
            // reports the attempt that just failed, for example "attempt 1 of 3 failed", and the
            // next execution logs "attempt 2 of 3". Non-transient exceptions and the last failure
            // propagate to the caller.
            var delays = GetJobRetryDelays;
            var maxAttempts = delays.Length + 1;
            var attempt = 0;

            var policy = Policy
                .Handle<Exception>(IsTransientNetworkFault)
                .WaitAndRetry(
                    sleepDurations: delays,
                    onRetry: (ex, delay, retryCount, ctx) =>
                    {
                        log.WarnFormat("[GETJOB_RETRY|{0}] attempt {1} of {2} failed with a TRANSIENT fault; retrying in {3}s. Path={4} Error={5}",
                                       messageID, retryCount, maxAttempts, delay.TotalSeconds, path, ex.Message);
                    });

            return policy.Execute(() =>
            {
                attempt++;
                if (attempt > 1)
                {
                    log.InfoFormat("[GETJOB_RETRY|{0}] attempt {1} of {2}", messageID, attempt, maxAttempts);
                }
                return GetJob(path, messageID);
            });
        }

        // Walks the exception chain and classifies the first Win32Exception found.
        //
        // Win32Exception NativeErrorCode classification:
        //   1219 ERROR_SESSION_CREDENTIAL_CONFLICT  TRANSIENT unless the message names Source=REGISTRY
        //   51, 53, 55, 59, 64, 67, 121, 1231, 1450 TRANSIENT
        //   any other code                          FATAL
        private static bool IsTransientNetworkFault(Exception ex)
        {
            // Only the first Win32Exception in the chain decides the outcome, so a transient code
            // nested deeper is ignored. A chain with no Win32Exception is treated as fatal.
            for (var cur = ex; cur != null; cur = cur.InnerException)
            {
                var win32 = cur as Win32Exception;
                if (win32 == null) continue;

                switch (win32.NativeErrorCode)
                {
                    // 1219 raised for a registry permission failure carries "Source=REGISTRY" and is fatal.
                    case 1219:
                        // A 1219 with a null message counts as transient. The Source=REGISTRY
                        // match ignores case.
                        return cur.Message == null
                            || cur.Message.IndexOf("Source=REGISTRY", StringComparison.OrdinalIgnoreCase) < 0;

                    // Network and resource-pressure codes that may recover within seconds.
                    case 51:
                    case 53:
                    case 55:
                    case 59:
                    case 64:
                    case 67:
                    case 121:
                    case 1231:
                    case 1450:
                        return true;

                    default:
                        // Unknown NativeErrorCode: fail fast.
                        return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves the job XML path, parses its storage and deserializes a RenderJob with the
        /// job's credentials. A failed read throws with FileManager.LastException as the inner
        /// exception, which is the chain IsTransientNetworkFault inspects. A read that succeeds but
        /// yields null returns a new empty RenderJob.
        /// </summary>
        private FENNOLIN.Entity.Job.RenderJob GetJob(string path, long messageID)
        {
            FENNOLIN.Entity.Job.RenderJob job = new FENNOLIN.Entity.Job.RenderJob();
            try
            {
                log.DebugFormat("[GETJOB]Path={0}", path);

                if (string.IsNullOrEmpty(path))
                {
                    throw new Exception("Xml path is empty!");
                }

                var jp = InfoSecure.GARTEVIODecrypt(path, messageID.ToString());
                if (jp.Split(new[] { "||" }, StringSplitOptions.None).Length == 1)
                {
                    jp = path;
                }

                var epp = new ExtPathParser(jp);
                if (epp.IsValid)
                {
                    jp = epp.FilePath;

                    log.DebugFormat("[GETJOB]JobPath={0}", jp);

                    // An encrypted job file is read under its ".enc" name even when the stored
                    // path lacks that suffix.
                    if (epp.IsEncrypted && !System.IO.Path.GetExtension(epp.FilePath).ToLower().Equals(".enc"))
                    {
                        jp = $"{epp.FilePath.Trim()}.enc";
                    }

                    using (var fm = FileManagerFactory(epp.LoginName, epp.LoginDomain, epp.LoginPwd))
                    {
                        object outJob = null;
                        if (fm.DeserializeXml(jp, typeof(FENNOLIN.Entity.Job.RenderJob), out outJob))
                        {
                            if (outJob != null)
                            {
                                job = outJob as FENNOLIN.Entity.Job.RenderJob;
                            }
                        }
                        else
                        {
                            throw new Exception(fm.Error, fm.LastException);
                        }
                    }
                }
                else
                {
                    throw new Exception("Invalid job storage!");
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return job;
        }

        private void StartTimer()
        {
            // Checking Enabled first makes repeated starts and stops do nothing. Start and setting
            // Enabled to true have the same effect on System.Timers.Timer.
            if (!qTimer.Enabled)
            {
                qTimer.Start();
                qTimer.Enabled = true;
            }
        }

        private void StopTimer()
        {
            if (qTimer.Enabled)
            {
                qTimer.Enabled = false;
                qTimer.Stop();
            }
        }

        /// <summary>
        /// Merges TIFFs through the render server. A failure is logged and not thrown, so callers
        /// cannot tell it from success.
        /// </summary>
        public void JoinTif(string ID, string[] inputFiles, string output, System.Drawing.Imaging.EncoderValue encodeVal)
        {
            log.Info("start join multiple tif");

            try
            {
                docServer.MergeTiff(inputFiles, output);
            }
            catch (System.Exception ex)
            {
                log.Error("Error joining tif", ex);
            }

            log.Info("complete join tif");
        }

        /// <summary>
        /// Applies the settings passed as arguments rather than the per-job fields. A failure is
        /// detected either by an exception or by a non-empty LastFailure on the render server. The
        /// return value is the converted page count, which is 0 when the conversion threw.
        /// </summary>
        public int RenderDoc(int ID, string input, string output, RenderDitherMode ditherMode, FENNOLIN.Entity.Job.RenderOutputType outputFileType, RenderResolution outputResolution, FENNOLIN.Entity.Job.RenderPaperSize pageType)
        {
            int renderedResult = 0;
            bool hasCaughtException = false;

            log.Info("start render single docs");

            try
            {
                docServer.PDFRenderEngine = _pdfRenderEngine;
                docServer.DOCRenderEngine = _docRenderEngine;
                docServer.XLSRenderEngine = _xlsRenderEngine;
                docServer.TIFEncodingMode = outputFileType == FENNOLIN.Entity.Job.RenderOutputType.G4 ? TIFEncodingModes.CCITT4 : TIFEncodingModes.None;
                docServer.OutputResolution = outputResolution == RenderResolution.FINE ? OutputResolutions.Fine : OutputResolutions.Normal;
                docServer.PageType = pageType == FENNOLIN.Entity.Job.RenderPaperSize.A4 ? PageTypes.A4 : PageTypes.Letter;
                docServer.JobTimeout = _timeout;

                KillActmask();
                renderedResult = docServer.ConvertDoc(input, output);
            }
            catch (System.Exception ex)
            {
                log.Error("Error rendering single doc", ex);
                hasCaughtException = true;
            }


            if (hasCaughtException || !string.IsNullOrEmpty(docServer.LastFailure))
            {
                log.Info("render FAILED after " + renderedResult.ToString() + " pages" + (string.IsNullOrEmpty(docServer.LastFailure) ? string.Empty : " - " + docServer.LastFailure));
            }
            else
            {
                log.Info("complete rendered " + renderedResult.ToString() + " pages");
            }

            return renderedResult;
        }

        /// <summary>
        /// Sets only the PDF engine, not the DOC or XLS engines. An exception is logged and 0 is
        /// returned.
        /// </summary>
        public int RenderDoc(int ID, string[] inputs, string output, RenderDitherMode ditherMode, FENNOLIN.Entity.Job.RenderOutputType outputFileType, RenderResolution outputResolution, FENNOLIN.Entity.Job.RenderPaperSize pageType)
        {
            int renderedResult = 0;

            log.Info("start render multiple docs");

            try
            {
                docServer.PDFRenderEngine = _pdfRenderEngine;
                docServer.TIFEncodingMode = outputFileType == FENNOLIN.Entity.Job.RenderOutputType.G4 ? TIFEncodingModes.CCITT4 : TIFEncodingModes.None;
                docServer.OutputResolution = outputResolution == RenderResolution.FINE ? OutputResolutions.Fine : OutputResolutions.Normal;
                docServer.PageType = pageType == FENNOLIN.Entity.Job.RenderPaperSize.A4 ? PageTypes.A4 : PageTypes.Letter;
                docServer.JobTimeout = _timeout;

                KillActmask();
                renderedResult = docServer.ConvertDocs(inputs, output);
            }
            catch (System.Exception ex)
            {
                log.Error("Error rendering multiple docs", ex);
            }

            log.Info("complete rendered " + renderedResult.ToString() + " pages");

            return renderedResult;
        }

        /// <summary>
        /// Uses the shared per-job fields and lets any exception from the conversion reach the
        /// caller.
        /// </summary>
        public int RenderDoc(string ID, string[] inputs, string output)
        {
            docServer.PDFRenderEngine = _pdfRenderEngine;
            docServer.JobTimeout = _timeout;
            docServer.TIFEncodingMode = _outputFileType;
            docServer.OutputResolution = _resolution;
            docServer.PageType = _pageType;

            KillActmask();

            return docServer.ConvertDocs(inputs, output);
        }

        /// <summary>
        /// Main conversion path used by the private RenderDoc. It pushes the shared per-job
        /// settings to the render server and converts the file. It may retry a PDF with the other
        /// engine, optionally removes blank pages, and then records the detected page size in
        /// _pageType and paperSize, which affects later renders and the join.
        /// </summary>
        public int RenderDoc(string ID, string input, string output, string jobID, BlankPageRoute route, out BlankPageStepResult blankResult)
        {
            log.DebugFormat("Outputfiletype: {0}; Resolution: {1}; PageType: {2}", _outputFileType.ToString(), _resolution.ToString(), _pageType.ToString());
            var pageCount = 0;

            docServer.JobTimeout = _timeout;

            var inputDocList = new string[] { input };

            docServer.PDFRenderEngine = _pdfRenderEngine;
            docServer.DOCRenderEngine = _docRenderEngine;
            docServer.XLSRenderEngine = _xlsRenderEngine;
            docServer.TIFEncodingMode = _outputFileType;
            docServer.OutputResolution = _resolution;
            docServer.PageType = _pageType;

            KillActmask();

            pageCount = docServer.ConvertDoc(input, output);

            // A PDF that yields 0 pages is retried once with the other engine. Configured
            // "Ghostscript" (any case) switches to "Aspose", and any other value switches to
            // "Ghostscript". The extension check ignores case. The next call resets the engine
            // from _pdfRenderEngine.
            if (pageCount == 0 && System.IO.Path.GetExtension(input).Equals(".PDF", StringComparison.InvariantCultureIgnoreCase))
            {
                if (docServer.PDFRenderEngine.ToUpper() == "GHOSTSCRIPT")
                {
                    docServer.PDFRenderEngine = "Aspose";
                    pageCount = docServer.ConvertDoc(input, output);
                }
                else
                {
                    docServer.PDFRenderEngine = "Ghostscript";
                    pageCount = docServer.ConvertDoc(input, output);
                }
            }

            // The blank-page step works on the TIFF just written and returns the page count
            // remaining after removal.
            if (_skipBlank)
            {
                blankResult = BlankPageStep.Run(BlankPageRemover, output, jobID, route, pageCount);
                pageCount = blankResult.PageCount;
            }
            else
            {
                blankResult = null;
            }

            _pageType = docServer.DetectPageSize;
            // A detected size other than Letter or A4 leaves paperSize unchanged, but _pageType
            // has already taken the detected value.
            switch (docServer.DetectPageSize)
            {
                case PageTypes.Letter:
                    {
                        this.paperSize = FENNOLIN.Entity.Job.RenderPaperSize.LETTER;
                        break;
                    }
                case PageTypes.A4:
                    {
                        this.paperSize = FENNOLIN.Entity.Job.RenderPaperSize.A4;
                        break;
                    }
            }

            return pageCount;
        }

        /// <summary>
        /// Turns the positional argument arrays built by DoRenderJob into request models. The casts
        /// follow the array order, so changing an array's layout breaks the mapping here. The two
        /// update calls return null, and callers catch RequestClientException from them. Any method
        /// without a case returns null.
        /// </summary>
        private async Task<object> CallService(ServiceMethod method, object[] inputList)
        {
            object returnObj = null;
            switch (method)
            {
                case ServiceMethod.UpdateRenderJobStatus:
                    {
                        // The object array is passed as the format arguments. For
                        // UpdateWFRendering the format has eleven placeholders for twelve values,
                        // so the IsReRender value is not shown.
                        log.DebugFormat("UpdateRenderJobStatus Payload: Jobid[{0}] Error[{1}] Status[{2}]",
                            inputList);
                        await _request.ExecuteWithFailure<UpdateJobStatusRequestModel, HttpResponseDetail>(
                            new UpdateJobStatusRequestModel
                            {
                                JobId = (string)inputList[0],
                                Error = (string)inputList[1],
                                Status = (int)inputList[2],
                            },
                            "/api/renderer/job_status",
                            RequestType.Post);
                        break;
                    }
                case ServiceMethod.UpdateWFRendering:
                    {
                        log.DebugFormat("UpdateWFRendering Payload: {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}",
                    inputList);

                        await _request.ExecuteWithFailure<UpdateWfRequestModel, GARTEVIO.ServiceAgent.HttpResponseDetail>(
                            new UpdateWfRequestModel
                            {
                                JobId = (string)inputList[0],
                                RenderDoc = (bool)inputList[1],
                                Xsacts = new System.Collections.Generic.List<string>((inputList[2] as string[]) ?? new string[0]),
                                PageCount = (int)inputList[3],
                                Size = (int)inputList[4],
                                Path = (string)inputList[5],
                                StorageId = (string)inputList[6],
                                RenderStatus = (int)inputList[7],
                                ErrorInfo = (string)inputList[8],
                                SourceId = (string)inputList[9],
                                RenderingId = (string)inputList[10],
                                IsReRender = (bool)inputList[11],
                            },
                            "/api/renderer/wf",
                            RequestType.Post);
                        break;
                    }
                case ServiceMethod.GetFailedRender:
                    {
                        returnObj = await _request.Execute<ResponseModel<string>>("/api/renderer/jobq_failed?jobId=" + inputList[0]);
                        log.InfoFormat("GetFailedRender Payload: {0}", SimpleJson.SimpleJson.SerializeObject(returnObj));
                        break;
                    }
                case ServiceMethod.RetrieveRenderJobQ:
                    {
                        returnObj = await _request.Execute<ResponseModel<PickAndDropJob>>("/api/renderer/jobq");
                        break;
                    }
            }
            return returnObj;
        }

        /// <summary>
        /// Accepts a server certificate only when there are no SSL policy errors.
        /// </summary>
        private bool ValidateRemoteCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return (sslPolicyErrors == SslPolicyErrors.None);
        }

        /// <summary>
        /// "Timer", "Timeout" and "DitherMode" are required: a missing key makes ToString throw,
        /// which fails OnStart or the watcher event. ManipulateTif and EnableColorImg are integers
        /// where any non-zero value is true, and an unparsable value keeps the previous setting.
        /// The engine keys are optional.
        /// </summary>
        private void LoadRenderConfig()
        {
            _timer = Convert.ToInt32(ConfigurationManager.AppSettings["Timer"].ToString());
            _timeout = Convert.ToInt32(ConfigurationManager.AppSettings["Timeout"].ToString());
            _deDitherMode = ConfigurationManager.AppSettings["DitherMode"].ToString();

            if (ConfigurationManager.AppSettings["ManipulateTif"] != null)
            {
                int tmp = 0;
                if (int.TryParse(ConfigurationManager.AppSettings["ManipulateTif"].Trim(), out tmp))
                {
                    _manipulateTiff = Convert.ToBoolean(tmp);
                }
            }

            if (ConfigurationManager.AppSettings["EnableColorImg"] != null)
            {
                int tmp = 0;
                if (int.TryParse(ConfigurationManager.AppSettings["EnableColorImg"].Trim(), out tmp))
                {
                    _enableColorImg = Convert.ToBoolean(tmp);
                }
            }

            // Records which engine key was being read, so the error log names the failing one.
            var lastEngineProbed = string.Empty;
            try
            {
                lastEngineProbed = "PDF";
                if (ConfigurationManager.AppSettings["PDFRenderingEngine"] != null)
                {
                    _pdfRenderEngine = ConfigurationManager.AppSettings["PDFRenderingEngine"].ToString();
                }

                lastEngineProbed = "XLS";
                if (ConfigurationManager.AppSettings["XLSRenderingEngine"] != null)
                {
                    _xlsRenderEngine = ConfigurationManager.AppSettings["XLSRenderingEngine"].ToString();
                }

                lastEngineProbed = "DOC";
                if (ConfigurationManager.AppSettings["DOCRenderingEngine"] != null)
                {
                    _docRenderEngine = ConfigurationManager.AppSettings["DOCRenderingEngine"].ToString();
                }
            }
            catch (Exception ex)
            {
                log.Error("Missing " + lastEngineProbed + " render engine config", ex);
            }

            var _intervalspan = TimeSpan.FromSeconds(_timer);

            // Converts seconds to milliseconds, so Timer=30 gives 30000 ms. System.Timers.Timer
            // rejects an interval of zero or less with an ArgumentException.
            qTimer.Interval = _qInterval = _intervalspan.TotalMilliseconds;
        }

        /// <summary>
        /// Overwrites JobInProc.xml with the given job. An empty CurrentJob marks that no job is in
        /// progress. A serialization failure throws with the FileManager error.
        /// </summary>
        private void CreateCounterFile(FENNOLIN.RenderAgent.CurrentJob jobInProc)
        {
            using (FENNOLIN.Network.IO.FileManager fm = new FENNOLIN.Network.IO.FileManager())
            {
                if (!fm.SerializeXml(_counterPath, typeof(FENNOLIN.RenderAgent.CurrentJob), jobInProc))
                {
                    throw new Exception(fm.Error);
                }
            }
        }

        /// <summary>
        /// An unreadable file is deleted and null is returned, so a corrupt file does not stop
        /// startup.
        /// </summary>
        private FENNOLIN.RenderAgent.CurrentJob ReadCounterFile()
        {
            object outJob = null;
            using (FENNOLIN.Network.IO.FileManager fm = new FENNOLIN.Network.IO.FileManager())
            {
                if (!fm.DeserializeXml(_counterPath, typeof(FENNOLIN.RenderAgent.CurrentJob), out outJob))
                {
                    fm.DeleteFile(_counterPath);
                }
            }

            return outJob as FENNOLIN.RenderAgent.CurrentJob;
        }

        /// <summary>
        /// Creates an API session with the client credentials from config and retries every failure
        /// without end. The first 15 retries wait 30 s. Later retries wait twice the attempt number
        /// in seconds, capped at 300, so attempt 16 waits 32 s, attempt 100 waits 200 s and attempt
        /// 150 or later waits 300 s. It blocks the calling thread until it succeeds.
        /// </summary>
        private void Authenticate()
        {
            var authModel = new AuthClientCredentialModel
            {
                ClientId = ConfigurationManager.AppSettings.Get("api:client_id"),
                ClientSecret = ConfigurationManager.AppSettings.Get("api:client_secret"),
            };

            var maxAuthAttempts = 15;

            var policy = Policy.Handle<Exception>()
                .WaitAndRetryForever(
                    attempt => TimeSpan.FromSeconds(
                        (attempt <= maxAuthAttempts
                            ? 30
                            : Math.Min(attempt * 2, MAX_RETRY_DELAY_SECONDS))),
                    (exception, attemptNumber, sleepDuration) =>
                    {
                        log.Error(
                            string.Format(
                                "Auth fault, retrying in {0}. " +
                                "Attempt {1}",
                                sleepDuration,
                                attemptNumber),
                            exception);
                    });

            policy.Execute(() =>
            {
                // Succeeds only when the session call reports success and a token is actually
                // held. Anything else throws, and the policy retries.
                if (AuthenticationFactory.Instance.CreateSession(authModel, false).GetAwaiter().GetResult().IsSuccess()
                                                && AuthContextSession.Instance.HasToken)
                {
                    log.Debug("New token acquired");

                    // Unsubscribing before subscribing keeps exactly one subscription of each
                    // handler across repeated authentications, so a token expiry does not trigger
                    // several re-authentications.
                    AuthContextSession.Instance.TokenSet -= Instance_TokenSet;
                    AuthContextSession.Instance.TokenExpired -= Instance_TokenExpired;

                    AuthContextSession.Instance.TokenSet += new EventHandler<EventArgs>(Instance_TokenSet);
                    AuthContextSession.Instance.TokenExpired += new EventHandler<EventArgs>(Instance_TokenExpired);

                    AuthContextSession.Instance.AuthDiagnostic -= Instance_AuthDiagnostic;
                    AuthContextSession.Instance.AuthDiagnostic += new EventHandler<GARTEVIO.ServiceAgent.AuthDiagnosticEventArgs>(Instance_AuthDiagnostic);
                }
                else
                {
                    throw new Exception("Authentication not completed");
                }
            });
        }



        #endregion

        #region Base Class

        /// <summary>
        /// Disposes the designer component container, which is never assigned in this class, and
        /// then the service base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Sets the service name used to register and control the service.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // RenderAgent
            // 
            this.ServiceName = "FENNOLIN.RenderAgent";
        }

        #endregion
    }
}
