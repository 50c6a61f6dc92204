/*
 * Watches an inbox for files carrying embedded codes, moves each ready file to a temp folder under
 * a timestamp prefix and hands it to FXEmbeddedCodes asynchronously. StartWatcher reads
 * GatewayConfigs, which must be set first; the settings include binary-input options whose start
 * index may be written in hex. The Changed handler takes no lock, so it can run alongside a scan
 * and alongside other events. The 45-second timer only flips the read-only flag of files older
 * than 15 minutes, to raise their events again. The class carries its own folder-creation and
 * collision-avoiding move helpers.
 */
using FileGatewayAgent.Processors;
using log4net;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace FileGatewayAgent
{
    public class EmbeddedCodes : Component
    {
        private readonly FileSystemWatcher watcher = new FileSystemWatcher();
        private fConfig _configs = new fConfig();
        /// <summary>
        /// Fully qualified because System.Threading also defines a Timer.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer();
        private string _inboxDir = string.Empty;
        private string _exeBase = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Taken only by Timer_Elapsed, so it keeps scans apart from each other but not from
        /// watcher_Changed.
        /// </summary>
        private readonly object _lock = new object();
        private NameValueCollection _gatewayConfigs;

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


        public EmbeddedCodes()
        {

        }

        /// <summary>
        /// Nothing starts if AssignConfiguration fails, and start errors are logged without being
        /// rethrown.
        /// </summary>
        public void StartWatcher()
        {
            try
            {
                if (this.AssignConfiguration(_gatewayConfigs))
                {
                    watcher.Path = _inboxDir;
                    watcher.IncludeSubdirectories = false;
                    watcher.Filter = _configs.ProcessFileMask;
                    if (_inboxDir.IndexOf("\\\\") >= 0)
                    {
                        // Attribute changes must raise Changed so the poller's read-only flip
                        // re-triggers stale files; last-access changes raise it too.
                        watcher.NotifyFilter = NotifyFilters.Attributes | NotifyFilters.LastWrite | NotifyFilters.LastAccess;
                    }
                    else
                    {
                        watcher.NotifyFilter = NotifyFilters.Attributes | NotifyFilters.LastWrite | NotifyFilters.LastAccess;
                    }

                    watcher.Changed += new FileSystemEventHandler(watcher_Changed);
                    watcher.EnableRaisingEvents = true;

                    // start process watch folder polling
                    timer.Interval = 45000;
                    // The 45 seconds are counted from the end of each scan, because PollProcessor
                    // stops and restarts the timer.
                    timer.Elapsed += Timer_Elapsed;
                    timer.Enabled = true;

                    log.Debug($"Embeddedcodes monitor started.");
                    Console.WriteLine("Embeddedcodes monitor started.");
                }
            }
            catch (Exception ex)
            {
                log.Error("Embeddedcodes Gateway Start error", ex);
            }
        }

        /// <summary>
        /// Stops events and polling. Processing tasks already started still run to completion and
        /// log their result.
        /// </summary>
        public void StopWatcher()
        {
            watcher.EnableRaisingEvents = false;
            timer.Enabled = false;

            log.Info($"Stop monitoring emcodes gw.");
        }

        /// <summary>
        /// Runs on a watcher thread without taking a lock. A later event for a file that an earlier
        /// event already moved finds it gone at File.Exists and does nothing.
        /// </summary>
        private void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            log.Debug($"Changed event: {e.FullPath}");
            // The prefix is the date, the 12-hour time and the UTC offset hours. Files handled in
            // the same second share it, and MoveFile then adds its own timestamp.
            var guid = DateTime.Now.ToString("yyyyMMdd.hhmmsszz");

            try
            {
                if (File.Exists(e.FullPath))
                {

                    // Blocks the event thread until the file can be opened, waiting
                    // RetryIntervalSec between checks, for up to RetryAttempt checks.
                    if (!Helper.WaitFileReady(e.FullPath, new TimeSpan(0, 0, _configs.RetryIntervalSec), DateTime.Now.AddSeconds(_configs.RetryAttempt * _configs.RetryIntervalSec)))
                    {
                        // Returning leaves the file in the inbox. Once it has gone 15 minutes
                        // without a write, the poller flips its attribute and the file is tried
                        // again.
                        log.Warn("File " + e.Name + " not ready after " + _configs.RetryAttempt.ToString() + " attempts");
                        return;
                    }

                    // Moving the file out of the inbox first keeps later events and scans from
                    // picking it up again.
                    var movedPath = MoveFile(e.FullPath, Path.Combine(_configs.TemporaryDirectory, guid + e.Name));

                    // Task.Run with an async lambda unwraps the inner task, so the continuation
                    // sees faults thrown anywhere in ProcessEM, including after its await. The
                    // handler returns without waiting.
                    _ = Task.Run(() =>
                    {
                        return this.ProcessEM(movedPath);
                    }).ContinueWith(t =>
                    {
                        if (t.IsFaulted)
                        {
                            log.Error($"[EM-IN]: Error processing {e.Name}", t.Exception);
                        }
                        else
                        {
                            log.Info($"[EM-IN]: {e.Name} processed");
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                log.Error("Watch error: " + e.FullPath, ex);
            }
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_lock)
            {
                PollProcessor();
            }
        }

        /// <summary>
        /// ConfigureAwait(false) lets the processor continue on any pool thread after its await.
        /// </summary>
        private async Task ProcessEM(string fullpath)
        {
            await FXEmbeddedCodes.GWEmbeddedCodes(fullpath, _configs).ConfigureAwait(false);
        }

        /// <summary>
        /// Scans without checking any in-progress flag. The timer is stopped during the scan and
        /// restarted in finally, so a failure never ends polling.
        /// </summary>
        private void PollProcessor()
        {
            timer.Stop();
            try
            {
                if (string.IsNullOrEmpty(_configs.ProcessFileMask))
                {
                    _configs.ProcessFileMask = "*.*";
                }

                DirectoryInfo d = new DirectoryInfo(_inboxDir);
                FileInfo[] files = d.GetFiles(_configs.ProcessFileMask, SearchOption.TopDirectoryOnly);
                foreach (var info in files)
                {
                    var timeLastMod = info.LastWriteTime.Subtract(DateTime.Now);

                    // The threshold is fixed. For example, a file last written 20 minutes ago
                    // gives -20, which is below -15, so its read-only flag is flipped and the
                    // watcher reports an attribute change. The flip repeats on every scan while
                    // the file stays in the inbox.
                    if (timeLastMod.TotalMinutes < -15)
                    {
                        if (info.IsReadOnly)
                        {
                            info.IsReadOnly = false;
                        }
                        else
                        {
                            info.IsReadOnly = true;
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                log.Error("PollProc error", ex);
            }
            finally
            {
                timer.Start();
            }
        }

        /// <summary>
        /// Parses every setting, then resolves and creates the folders, and returns true only if
        /// all steps succeed. A null collection or a missing flag key throws, which is logged and
        /// yields false.
        /// </summary>
        private bool AssignConfiguration(NameValueCollection gatewayConfigs)
        {
            bool success = false;
            try
            {
                // Integer flags: "0" is false and any other whole number is true.
                _configs.AllowAnonymousUser = Convert.ToBoolean(int.Parse(gatewayConfigs.Get("allowAnonymousUsers")));
                log.Info("allow anonym: " + _configs.AllowAnonymousUser.ToString());
                _configs.DefaultUsername = gatewayConfigs.Get("defaultUsername");
                log.Info("default un: " + _configs.DefaultUsername);
                _configs.InclSenderCoverPage = Convert.ToBoolean(int.Parse(gatewayConfigs.Get("includeSenderCoverPage")));
                log.Info("incl cp: " + _configs.InclSenderCoverPage.ToString());
                _configs.InclSenderNotification = Convert.ToBoolean(int.Parse(gatewayConfigs.Get("includeSenderNotification")));
                log.Info("incl notify: " + _configs.InclSenderNotification.ToString());
                _configs.InputFileType = gatewayConfigs.Get("inputFileType");
                log.Info("file type: " + _configs.InputFileType);
                _configs.IsRaw = Convert.ToBoolean(int.Parse(gatewayConfigs.Get("faxAsRaw")));
                log.Info("raw?: " + _configs.IsRaw.ToString());
                _configs.ProcessFileMask = gatewayConfigs.Get("processFileMask");
                log.Info("file mask: " + _configs.ProcessFileMask);
                _configs.RetryAttempt = Convert.ToInt32(gatewayConfigs.Get("maxAttempts"));
                log.Info("retry: " + _configs.RetryAttempt.ToString());
                _configs.RetryIntervalSec = Convert.ToInt32(gatewayConfigs.Get("attemptIntervalSec"));
                log.Info("retry sec: " + _configs.RetryIntervalSec.ToString());
                _configs.UsernamePrefix = gatewayConfigs.Get("userNamePrefix");
                log.Info("un prefix: " + _configs.UsernamePrefix);
                _configs.IsInputFileBinary = Convert.ToBoolean(int.Parse(gatewayConfigs.Get("isInputFileBinary")));
                log.Info("is input binary: " + _configs.IsInputFileBinary.ToString());
                // Decoded from hex form when the value starts with "HEX", otherwise kept as
                // written.
                _configs.BinaryDataStartIndex = HEXToStr(gatewayConfigs.Get("binaryDataStartIndex"));
                log.Info("binary start index: " + _configs.BinaryDataStartIndex.ToString());
                _configs.IsPreserveCodesInOutput = Convert.ToBoolean(int.Parse(gatewayConfigs.Get("preserveCodesInOutput")));
                log.Info("is preserve codes in output: " + _configs.IsPreserveCodesInOutput.ToString());

                var baseDir = gatewayConfigs.Get("baseDirectory").Trim();
                // Relative unless there is a drive colon after the first character or a UNC double
                // backslash. Relative values are appended to the executable folder with no
                // separator added.
                if (baseDir.IndexOf(":\\") < 1 && baseDir.IndexOf("\\\\") < 0)
                {
                    _configs.BaseDirectory = _exeBase + baseDir;
                }
                else
                {
                    _configs.BaseDirectory = baseDir;
                }

                log.Info("base dir: " + _configs.BaseDirectory);

                // Fixed subfolders under the base, created now so that moves and processors have
                // destinations.
                _configs.CompleteDirectory = _configs.BaseDirectory + @"\complete\";
                CreateWorkDirectory(_configs.CompleteDirectory);
                log.Info("comp dir: " + _configs.CompleteDirectory);

                _configs.TemporaryDirectory = _configs.BaseDirectory + @"\temp\";
                CreateWorkDirectory(_configs.TemporaryDirectory);
                log.Info("temp dir: " + _configs.TemporaryDirectory);
                _configs.ExceptionDirectory = _configs.BaseDirectory + @"\exception\";
                CreateWorkDirectory(_configs.ExceptionDirectory);
                log.Info("exception dir: " + _configs.ExceptionDirectory);
                _configs.UnauthorisedDirectory = _configs.BaseDirectory + @"\unauthorized\";
                CreateWorkDirectory(_configs.UnauthorisedDirectory);
                log.Info("unauth dir: " + _configs.UnauthorisedDirectory);


                // Resolved by the same rule and created, so the watcher's Path setter accepts it.
                _inboxDir = gatewayConfigs.Get("inboxDirectory").Trim();
                if (_inboxDir.IndexOf(":\\") < 1 && _inboxDir.IndexOf("\\\\") < 0)
                {
                    _inboxDir = _exeBase + gatewayConfigs.Get("inboxDirectory").Trim();
                }
                CreateWorkDirectory(_inboxDir);
                log.Info("Inbox dir: " + _inboxDir);
                _configs.InboxDirectory = _inboxDir;
                success = true;
            }
            catch (Exception ex)
            {
                log.Error("Load config error", ex);
            }
            return success;
        }

        /// <summary>
        /// For a value starting with "HEX", strips the prefix and whitespace, splits the rest on
        /// spaces and turns each base-16 token into the character with that code point. For
        /// example, "HEX 1B 40" yields two characters with code points 0x1B and 0x40. Any other
        /// value is returned unchanged.
        /// </summary>
        private string HEXToStr(string hexCode)
        {
            string sReturn = string.Empty;
            char[] charsToTrim = "HEX".ToCharArray();
            if (hexCode.StartsWith("HEX"))
            {
                // Tokens must be separated by single spaces. An empty token or a non-hex token
                // throws, and AssignConfiguration then reports a load failure.
                var hexSplit = hexCode.TrimStart(charsToTrim).Trim().Split(' ');
                foreach (String hex in hexSplit)
                {
                    // Convert the number expressed in base-16 to an integer.
                    int value = Convert.ToInt32(hex, 16);
                    // Get the character corresponding to the integral value.
                    string stringValue = Char.ConvertFromUtf32(value);
                    sReturn += stringValue;
                }
            }
            else
            {
                sReturn = hexCode;
            }
            return sReturn;
        }

        /// <summary>
        /// Directory.CreateDirectory also builds any missing parent folders, so a nested path is
        /// created in one call.
        /// </summary>
        public static void CreateWorkDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Moves only when the source exists. If the destination exists, "--" and a yyyyMMddHHmmss
        /// timestamp are added to its name, so report.txt becomes report--&lt;timestamp&gt;.txt.
        /// The name is replaced wherever it occurs in the path.
        /// </summary>
        public static string MoveFile(string from, string to)
        {
            if (File.Exists(from))
            {
                if (File.Exists(to))
                {
                    string fileName = Path.GetFileNameWithoutExtension(to);
                    fileName = string.Format("{0}--{1}", fileName, DateTime.Now.ToString("yyyyMMddHHmmss"));
                    to = to.Replace(Path.GetFileNameWithoutExtension(to), fileName);
                }
                // A stamped name that already exists makes File.Move throw, and watcher_Changed
                // catches and logs that exception.
                File.Move(from, to);
            }

            // When the source is missing, nothing is moved, yet the target path is still returned.
            return to;
        }
    }
}
