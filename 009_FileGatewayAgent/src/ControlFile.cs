/*
 * Watches an inbox folder for control files, moves each ready file to a temp folder under a
 * timestamp prefix and hands it to FXControlFile on a background task. StartWatcher must be called
 * after GatewayConfigs is set, because it loads the settings and creates the work folders before
 * starting the FileSystemWatcher and a 15-second timer. The timer and the Changed handler share
 * one lock, so polling and moving never overlap. The poller re-triggers stale files by toggling
 * their read-only attribute, which the watcher reports as a change. StopWatcher disables both
 * sources but leaves already started processing tasks running.
 */
using FileGatewayAgent.Processors;
using log4net;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;

namespace FileGatewayAgent
{
    public class ControlFile : Component
    {
        /// <summary>
        /// True only while Watcher_Changed holds the lock; PollProcessor skips its scan when it
        /// sees the flag set.
        /// </summary>
        private bool _isWorking;

        private readonly FileSystemWatcher watcher = new FileSystemWatcher();
        /// <summary>
        /// Filled by AssignConfiguration and passed to every processing call, so the processor sees
        /// this same settings instance.
        /// </summary>
        private fConfig _configs = new fConfig();
        private Timer timer = new Timer();
        private string _inboxDir = string.Empty;
        /// <summary>
        /// Folder of the running application, prefixed to directory settings that are treated as
        /// relative.
        /// </summary>
        private string _exeBase = AppDomain.CurrentDomain.BaseDirectory;
        private readonly object _lock = new object();
        private NameValueCollection _gatewayConfigs;

        /// <summary>
        /// Must be assigned before StartWatcher. A null or empty collection makes configuration
        /// return false, and the watcher stays off.
        /// </summary>
        public NameValueCollection GatewayConfigs
        {
            get
            {
                return _gatewayConfigs;
            }

            set
            {
                _gatewayConfigs = value;
            }
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ControlFile()
        {

        }

        /// <summary>
        /// Starts nothing when AssignConfiguration returns false. Exceptions while wiring the
        /// watcher are logged here and not rethrown.
        /// </summary>
        public void StartWatcher()
        {
            try
            {
                if (this.AssignConfiguration(_gatewayConfigs))
                {
                    // The inbox was already created by AssignConfiguration, which the Path setter
                    // needs because it rejects a folder that does not exist.
                    watcher.Path = _inboxDir;
                    watcher.IncludeSubdirectories = false;
                    watcher.Filter = _configs.ProcessFileMask;
                    if (_inboxDir.IndexOf("\\\\") >= 0)
                    {
                        // Attribute changes must raise Changed, because the poller wakes stale
                        // files by flipping their read-only flag.
                        watcher.NotifyFilter = NotifyFilters.Attributes | NotifyFilters.LastWrite;
                    }
                    else
                    {
                        watcher.NotifyFilter = NotifyFilters.Attributes | NotifyFilters.LastWrite;
                    }

                    watcher.Changed += new FileSystemEventHandler(Watcher_Changed);
                    watcher.Error += new ErrorEventHandler(Watcher_Error);
                    watcher.EnableRaisingEvents = true;
                    // The string setting is converted here, and a non-numeric value throws into
                    // the catch below. At that point raising events is already on, but the timer
                    // has not been started.
                    watcher.InternalBufferSize = Convert.ToInt32(_configs.BufferSize);

                    // start process watch folder polling
                    timer.Interval = 15000;
                    // Elapsed runs on a pool thread. PollProcessor stops the timer for the length
                    // of each scan, so scans do not overlap.
                    timer.Elapsed += Timer_Elapsed;
                    timer.Enabled = true;

                    log.Debug($"control file monitor started.");
                    Console.WriteLine("control file monitor started.");
                }
            }
            catch (Exception ex)
            {
                log.Error("Error loading control file gateway", ex);
                Console.WriteLine("Error loading control file gateway: {0}", ex.Message);
            }
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Holding the shared lock keeps a scan from running while Watcher_Changed is waiting
            // on or moving a file.
            lock (_lock)
            {
                PollProcessor();
            }
        }

        private void Watcher_Error(object sender, ErrorEventArgs e)
        {
            log.Error($"Watch error for file {e.GetException().Source}. Error: {e.GetException().Message}");
        }

        /// <summary>
        /// Runs for each Changed event, possibly several per file write. The lock makes the
        /// handling sequential, so a later event for a file that was already moved finds it gone at
        /// File.Exists and does nothing.
        /// </summary>
        private void Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            log.Debug($"{e.ChangeType} event: file - {e.FullPath}");
            Console.WriteLine("{0} event: file - {1}", e.ChangeType, e.FullPath);
            lock (_lock)
            {
                _isWorking = true;
                // The prefix is the date, the 12-hour time and the UTC offset hours, so two files
                // handled within the same second get the same prefix.
                string guid = DateTime.Now.ToString("yyyyMMdd.hhmmsszz");
                try
                {
                    if (File.Exists(e.FullPath))
                    {

                        // Checks every half second until the file can be opened, for up to
                        // maxAttempts times attemptIntervalSec seconds; the poller picks it up later.
                        if (!Helper.WaitFileReady(e.FullPath, TimeSpan.FromMilliseconds(500), DateTime.Now.AddSeconds(_configs.RetryAttempt * _configs.RetryIntervalSec)))
                        {
                            // Thrown so that the catch below logs it; the file stays in the inbox
                            // for the poller to re-trigger.
                            throw new IOException($"file {e.Name} is not ready");
                        }

                        // The file leaves the inbox before processing, so later events and polls
                        // do not pick it up again.
                        var movedPath = Helper.MoveFile(e.FullPath, Path.Combine(_configs.TemporaryDirectory, guid + e.Name));
                        log.Debug($"file {e.Name} moved to temp folder");

                        // The handler returns right after scheduling this task, so the lock covers
                        // only the wait and the move, not the parsing.
                        var moveTask = Task.Factory.StartNew(() =>
                        {

                            this.ProcessCtlFile(movedPath);

                        }).ContinueWith(t =>
                        {
                            // Faults from ProcessCtlFile surface only here, because the task is
                            // never awaited.
                            if (t.IsFaulted)
                            {
                                log.Error($"[CF-IN]: Error processing {e.Name}", t.Exception);
                            }
                            else
                            {
                                log.Info($"[CF-IN]: {e.Name} processed.");
                            }
                        });

                        // Logged as soon as the task is scheduled, before processing has finished.
                        log.Info($"parsing completed.");
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Error processing " + e.Name, ex);
                }
                // Reached after success or after a caught failure, since the catch handles every
                // exception type.
                _isWorking = false;
            }
        }

        private void ProcessCtlFile(string fullPath)
        {
            FXControlFile.GWControlFile(fullPath, _configs);
        }

        /// <summary>
        /// Turns off events and polling. Tasks already scheduled keep running, and their outcome is
        /// still logged.
        /// </summary>
        public void StopWatcher()
        {
            watcher.EnableRaisingEvents = false;
            timer.Enabled = false;
            Console.WriteLine("monitor stopped.");
            log.Info($"monitor stopped.");
        }

        /// <summary>
        /// Parses each setting, logs it, then resolves and creates the base, work and inbox
        /// folders. Returns true only if every step succeeded. Any exception, such as a missing
        /// flag key that makes int.Parse fail, is logged and yields false.
        /// </summary>
        private bool AssignConfiguration(NameValueCollection values)
        {
            bool success = false;
            try
            {
                if (values.Count > 0)
                {
                    // Flags are stored as integers, so "0" is false and any other whole number is
                    // true; non-numeric text throws.
                    _configs.AllowAnonymousUser = Convert.ToBoolean(int.Parse(values.Get("allowAnonymousUsers")));
                    log.Info("allow anonym: " + _configs.AllowAnonymousUser.ToString());
                    _configs.DefaultUsername = values.Get("defaultUsername");
                    log.Info("default un: " + _configs.DefaultUsername);
                    _configs.InclSenderCoverPage = Convert.ToBoolean(int.Parse(values.Get("includeSenderCoverPage")));
                    log.Info("incl cp: " + _configs.InclSenderCoverPage.ToString());
                    _configs.InclSenderNotification = Convert.ToBoolean(int.Parse(values.Get("includeSenderNotification")));
                    log.Info("incl notify: " + _configs.InclSenderNotification.ToString());
                    _configs.InputFileType = values.Get("inputFileType");
                    log.Info("file type: " + _configs.InputFileType);
                    _configs.IsRaw = Convert.ToBoolean(int.Parse(values.Get("faxAsRaw")));
                    log.Info("raw?: " + _configs.IsRaw.ToString());
                    _configs.ProcessFileMask = values.Get("processFileMask");
                    log.Info("file mask: " + _configs.ProcessFileMask);
                    _configs.RetryAttempt = Convert.ToInt32(values.Get("maxAttempts"));
                    log.Info("retry: " + _configs.RetryAttempt.ToString());
                    _configs.RetryIntervalSec = Convert.ToInt32(values.Get("attemptIntervalSec"));
                    log.Info("retry sec: " + _configs.RetryIntervalSec.ToString());
                    _configs.UsernamePrefix = values.Get("userNamePrefix");
                    log.Info("un prefix: " + _configs.UsernamePrefix);
                    var baseDir = values.Get("baseDirectory").Trim();
                    // A value counts as relative when it has no drive colon after the first
                    // character and no UNC double backslash. For example, "data" becomes the
                    // executable folder plus "data" with no separator added, while "D:\data" or a
                    // UNC share is kept as given.
                    if (baseDir.IndexOf(":\\") < 1 && baseDir.IndexOf("\\\\") < 0)
                    {
                        _configs.BaseDirectory = _exeBase + baseDir;
                    }
                    else
                    {
                        _configs.BaseDirectory = baseDir;
                    }

                    log.Info("base dir: " + _configs.BaseDirectory);

                    // Each work folder is the base plus a fixed subfolder name, created now so
                    // that later moves have a destination.
                    _configs.CompleteDirectory = _configs.BaseDirectory + @"\complete\";
                    Helper.CreateWorkDirectory(_configs.CompleteDirectory);
                    log.Info("comp dir: " + _configs.CompleteDirectory);

                    _configs.TemporaryDirectory = _configs.BaseDirectory + @"\temp\";
                    Helper.CreateWorkDirectory(_configs.TemporaryDirectory);
                    log.Info("temp dir: " + _configs.TemporaryDirectory);
                    _configs.ExceptionDirectory = _configs.BaseDirectory + @"\exception\";
                    Helper.CreateWorkDirectory(_configs.ExceptionDirectory);
                    log.Info("exception dir: " + _configs.ExceptionDirectory);
                    _configs.UnauthorisedDirectory = _configs.BaseDirectory + @"\unauthorized\";
                    Helper.CreateWorkDirectory(_configs.UnauthorisedDirectory);
                    log.Info("unauth dir: " + _configs.UnauthorisedDirectory);



                    // Resolved with the same relative-path rule as the base folder, and created so
                    // the watcher can attach to it.
                    _inboxDir = values.Get("inboxDirectory").Trim();
                    if (_inboxDir.IndexOf(":\\") < 1 && _inboxDir.IndexOf("\\\\") < 0)
                    {
                        _inboxDir = _exeBase + values.Get("inboxDirectory").Trim();
                    }
                    Helper.CreateWorkDirectory(_inboxDir);
                    log.Info("Inbox dir: " + _inboxDir);
                    _configs.InboxDirectory = _inboxDir;
                    try
                    {
                        _configs.BufferSize = values.Get("bufferSize");
                    }
                    catch (Exception ex)
                    {
                        _configs.BufferSize = "8192";
                        log.Error("Missing bufferSize config", ex);
                    }
                    success = true;
                }
            }
            catch (Exception ex)
            {
                log.Error("Load configs error", ex);
            }
            return success;
        }

        /// <summary>
        /// Stops the timer for the scan and restarts it in finally, so a failed scan still leaves
        /// polling on.
        /// </summary>
        private void PollProcessor()
        {
            timer.Stop();
            try
            {
                if (!_isWorking)
                {
                    // An empty mask is replaced once, and the replacement is kept for later scans.
                    if (string.IsNullOrEmpty(_configs.ProcessFileMask))
                    {
                        _configs.ProcessFileMask = "*.*";
                    }

                    DirectoryInfo d = new DirectoryInfo(_inboxDir);
                    FileInfo[] files = d.GetFiles(_configs.ProcessFileMask, SearchOption.TopDirectoryOnly);
                    foreach (var info in files)
                    {
                        // Negative for files written in the past. For example, a file last written
                        // 40 minutes ago gives -40, which is below -30 with the default interval,
                        // so the file qualifies.
                        var timeLastMod = info.LastWriteTime.Subtract(DateTime.Now);

                        if (timeLastMod.TotalMinutes < -_configs.BackUpProcessorIntervalMin)
                        {
                            // Flipping the attribute either way counts as an attribute change, so
                            // the watcher raises Changed and the file goes through the normal move
                            // path. The flag flips again on every scan while the file stays in the
                            // inbox.
                            if (info.IsReadOnly)
                            {
                                info.IsReadOnly = false;
                            }
                            else
                            {
                                info.IsReadOnly = true;
                            }

                            log.Debug($"File(ts) {info.Name} attribute changed");
                        }
                    }


                }

            }
            catch (Exception ex)
            {
                log.Error("Poll process error", ex);
            }
            finally
            {
                timer.Start();
            }
        }




    }
}
