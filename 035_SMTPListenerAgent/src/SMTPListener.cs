/*
 * Runs an SMTP server that writes each received message into an inbox folder, then watches that
 * folder and routes every .eml file onward. Start reads two App.config sections into the static
 * config objects, creates the work folders, arms the FileSystemWatcher and only then builds and
 * starts the server, so LoadConfiguration must run before anything else reads those objects. On
 * each watcher event the handler archives a copy, optionally checks SPF and DKIM, and moves the
 * file to the gateway folder or the spam folder. Stop turns the watcher off, disposes it and shuts
 * the server down.
 */
using log4net;
using MimeKit;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Protocol;
using SmtpServer.Storage;
using SMTPListenerAgent.Helpers;
using SMTPListenerAgent.Models;
using SMTPListenerAgent.Providers;
using SMTPListenerAgent.Validation;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Topshelf;

namespace SMTPListenerAgent
{
    public class SMTPListener : ServiceControl
    {
        /// <summary>
        /// Assigned in SetupSmtpServer once options and services are built. Stop calls Shutdown on
        /// it.
        /// </summary>
        private SmtpServer.SmtpServer smtpServer;
        /// <summary>
        /// Created with the instance but given its path, filter and handlers only in Start.
        /// </summary>
        private FileSystemWatcher watcher = new FileSystemWatcher();
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Both config objects are static, so the values LoadConfiguration writes are shared by
        /// every instance, the watcher handler and server setup.
        /// </summary>
        private static GeneralConfig _config = new GeneralConfig();
        private static SmtpServerConfig _smtpServerConfig = new SmtpServerConfig();
        /// <summary>
        /// Replaced with a new source on each SetupSmtpServer call; its token is the one passed to
        /// StartAsync.
        /// </summary>
        private static CancellationTokenSource cancellationTokenSource;

        #region Topshelf Member Functions

        /// <summary>
        /// Returns true only when both config sections load and the server starts. A false return
        /// or a caught exception is reported to Topshelf as a failed start.
        /// </summary>
        public bool Start(HostControl hostControl)
        {
            try
            {
                log.Info("SMTP Listener starting...");

                // Everything after this call reads _config and _smtpServerConfig, so the load must
                // come first; a false result skips folder creation, the watcher and the server.
                if (LoadConfiguration())
                {
                    // Ensure all directories exist
                    CreateWorkDirectory(_config.InboxDirectory);
                    CreateWorkDirectory(_config.SpamDirectory);
                    CreateWorkDirectory(_config.ExceptionDirectory);
                    CreateWorkDirectory(_config.CompleteDirectory);
                    CreateWorkDirectory(_config.UnauthorisedDirectory);

                    // Configure FileSystemWatcher on the inbox (only — not SMTPGateway)
                    watcher.Filter = "*.eml";
                    watcher.IncludeSubdirectories = false;
                    // BufferSize defaults to 65536 when not configured. If many changes arrive
                    // faster than they are read and the buffer overflows, the watcher raises Error
                    // instead of Changed for the lost events, and watcher_Error only logs them.
                    watcher.InternalBufferSize = _config.BufferSize;
                    // Only attribute and last-write changes raise Changed, and creation alone is
                    // not watched. A file is handled once its content is written, and one file can
                    // raise Changed more than once.
                    watcher.NotifyFilter = NotifyFilters.Attributes | NotifyFilters.LastWrite;
                    log.DebugFormat("Watch folder: {0}", _config.InboxDirectory);
                    watcher.Path = _config.InboxDirectory;
                    // Only Changed and Error are subscribed; Created and Renamed events are not
                    // handled.
                    watcher.Changed += new FileSystemEventHandler(watcher_Changed);
                    watcher.Error += new ErrorEventHandler(watcher_Error);
                    watcher.EnableRaisingEvents = true;

                    // Log validation state
                    if (_config.IsValidationEnabled)
                    {
                        log.InfoFormat("Email validation enabled — SPF:{0} DKIM:{1}",
                            _config.EnableSpfValidation ? "ON" : "OFF",
                            _config.EnableDkimValidation ? "ON" : "OFF");
                    }
                    else
                    {
                        log.Info("Email validation disabled");
                    }

                    // Setup SMTP Server
                    if (!SetupSmtpServer())
                    {
                        // A setup failure has already been logged and written to the event log
                        // inside SetupSmtpServer; this adds the start-level message.
                        log.Error("Error starting the SMTP Listener: SMTP server setup failed");
                        return false;
                    }

                    log.Info("SMTP Listener started. Listening for incoming messages...");
                    return true;
                }
                else
                {
                    log.Error("Error starting the SMTP Listener: configuration failed");
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error starting the SMTP Listener: {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Events are switched off before the watcher is disposed, so no new Changed callbacks
        /// begin during teardown. The SMTP server is shut down after that, and the method always
        /// returns true.
        /// </summary>
        public bool Stop(HostControl hostControl)
        {
            log.Info("SMTP Listener shutting down...");
            watcher.EnableRaisingEvents = false;
            watcher.Dispose();
            smtpServer.Shutdown();
            log.Info("SMTP Listener stopped.");
            return true;
        }

        #endregion

        #region Watcher Event Handlers

        /// <summary>
        /// Only logs the exception; no recovery is attempted here.
        /// </summary>
        private void watcher_Error(object sender, ErrorEventArgs e)
        {
            log.ErrorFormat("FileSystemWatcher error: {0}", e.GetException());
        }

        /// <summary>
        /// Handles a changed .EML file in the inbox: archives a copy,
        /// validates it and moves it to the gateway or spam directory.
        /// </summary>
        private void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            log.DebugFormat("Watch event {0} - file: {1}", e.ChangeType, e.Name);

            try
            {
                // A repeated Changed event for a file that an earlier event already moved finds no
                // file here and does nothing.
                if (File.Exists(e.FullPath))
                {
                    string fileName = Path.GetFileName(e.FullPath);

                    // Archive copy — best effort. If the copy fails we continue
                    // to validation.
                    try
                    {
                        // The archive copy overwrites any earlier file of the same name, so the
                        // complete folder keeps only the latest copy for each file name.
                        string completePath = Path.Combine(_config.CompleteDirectory, fileName);
                        File.Copy(e.FullPath, completePath, true);
                        log.DebugFormat("Archive copy saved: {0}", completePath);
                    }
                    catch (Exception archiveEx)
                    {
                        log.WarnFormat("Failed to archive {0}: {1}", fileName, archiveEx.Message);
                    }

                    // Validate and move
                    if (_config.IsValidationEnabled)
                    {
                        // IsEmailValidated counts disabled checks as passed, so with only SPF
                        // enabled the outcome rests on SPF alone.
                        if (IsEmailValidated(e.FullPath))
                        {
                            // Move directly to SMTP gateway
                            string gwPath = Path.Combine(_config.SMTPGatewayDirectory, fileName);
                            // MoveFile renames the target on a name collision instead of
                            // overwriting an earlier message in the gateway folder.
                            MoveFile(e.FullPath, gwPath);
                            log.InfoFormat("File {0} passed validation, moved to SMTPGateway", fileName);
                        }
                        else
                        {
                            string spamPath = Path.Combine(_config.SpamDirectory, fileName);
                            File.Move(e.FullPath, spamPath);
                            log.WarnFormat("File {0} failed validation, moved to spam", fileName);
                        }
                    }
                    else
                    {
                        // Validation disabled — move directly to gateway
                        string gwPath = Path.Combine(_config.SMTPGatewayDirectory, fileName);
                        // With validation off, every file that still exists goes to the gateway,
                        // and SPF and DKIM settings are ignored.
                        MoveFile(e.FullPath, gwPath);
                        log.DebugFormat("File {0} moved to SMTPGateway (validation disabled)", fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // The format arguments are given in swapped order, so {1} is the file path and {0}
                // the exception message.
                log.ErrorFormat("Watch error for {1}: {0}", ex.Message, e.FullPath);
            }
        }

        #endregion

        #region SMTP Server

        /// <summary>
        /// Returns false on any exception, and Start turns that into a failed start. The ambiguous
        /// certificate configuration, an unloadable certificate file and a listener that has already
        /// failed are thrown on purpose, so they land in the catch here and are reported under
        /// event id 169.
        /// </summary>
        private bool SetupSmtpServer()
        {
            try
            {
                log.Info("Connecting SMTP server...");

                // A new token source is created on every call, and its token is bound to this
                // server's StartAsync below.
                cancellationTokenSource = new CancellationTokenSource();

                // Resolve the server certificate. At most one source may be set:
                //   certificateSubjectName — loaded from the certificate store.
                //   certificatePath — loaded from file; a load failure aborts
                //     the start.
                // Both set aborts the start.
                X509Certificate2 cert = null;
                // Stays false unless one certificate source loads, and it selects between the TLS
                // and plain-text endpoint branches further down.
                bool useTls = false;
                bool hasSubject = !string.IsNullOrEmpty(_smtpServerConfig.CertificateSubjectName);
                bool hasPath = !string.IsNullOrEmpty(_smtpServerConfig.CertificatePath);

                if (hasSubject && hasPath)
                {
                    // Refuse to start; also write to the Application event log.
                    const string msg = "[CERTSRC_AMBIGUOUS|171] Both certificatePath and certificateSubjectName "
                        + "are set in App.config. Set exactly one. Service start aborted.";
                    log.Error(msg);
                    try
                    {
                        System.Diagnostics.EventLog.WriteEntry(
                            "SMTPListener cert source",
                            msg,
                            System.Diagnostics.EventLogEntryType.Error,
                            171);
                    }
                    catch
                    {
                        // Event-log source not registered — log4net already recorded it.
                    }
                    throw new InvalidOperationException(msg);
                }
                else if (hasSubject)
                {
                    // As in the file path branch, a failure here does not fall back to plain
                    // text. The exception aborts setup.
                    cert = CertificateStoreLoader.LoadOrThrow(_smtpServerConfig.CertificateSubjectName, log);
                    // TLS is enabled only when the store loader returns without throwing.
                    useTls = true;
                }
                else if (hasPath)
                {
                    try
                    {
                        // Loads the file using the configured password as returned by
                        // CertificatePasswordLoader.
                        cert = new X509Certificate2(_smtpServerConfig.CertificatePath, _smtpServerConfig.CertificatePassword);
                        log.InfoFormat("TLS certificate loaded: {0}", _smtpServerConfig.CertificatePath);
                        useTls = true;
                    }
                    catch (Exception certEx)
                    {
                        log.ErrorFormat("Failed to load TLS certificate from '{0}': {1} — service start aborted",
                            _smtpServerConfig.CertificatePath, certEx.Message);
                        cert = null;
                        useTls = false;
                        // The bare throw rethrows with the original stack, and the outer catch
                        // turns it into a false result and an event-log entry.
                        throw;
                    }
                }

                // CommandTimeout is in seconds and defaults to 100 in LoadConfiguration, so an
                // idle client is dropped after that wait.
                var optionsBuilder = new SmtpServerOptionsBuilder()
                    .ServerName(_smtpServerConfig.Name)
                    .CommandWaitTimeout(TimeSpan.FromSeconds(_smtpServerConfig.CommandTimeout));

                if (useTls)
                {
                    // Add TLS 1.3 (12288) when the runtime defines it.
                    var protocols = SslProtocols.Tls12;
                    if (System.Enum.IsDefined(typeof(SslProtocols), 12288))
                    {
                        protocols |= (SslProtocols)12288;
                    }

                    // Every plain port gets a non-secure endpoint with the certificate attached
                    // for STARTTLS, and every secure port gets an implicit-TLS endpoint. With port
                    // 25 and secure port 465, two endpoints are registered.
                    foreach (int port in _smtpServerConfig.Port)
                    {
                        // The values are copied into per-iteration locals so each endpoint lambda
                        // captures its own copy. The foreach variable port is also fresh per
                        // iteration in C# 5 and later.
                        var localCert = cert;
                        var localProtocols = protocols;
                        optionsBuilder.Endpoint(e => { e.Port(port, false).Certificate(localCert).SupportedSslProtocols(localProtocols); });
                        log.InfoFormat("SMTP endpoint: port {0} (STARTTLS)", port);
                    }
                    foreach (int port in _smtpServerConfig.SecurePort)
                    {
                        var localCert = cert;
                        var localProtocols = protocols;
                        optionsBuilder.Endpoint(e => { e.Port(port, true).Certificate(localCert).SupportedSslProtocols(localProtocols); });
                        log.InfoFormat("SMTP endpoint: port {0} (implicit TLS)", port);
                    }
                }
                else
                {
                    // Without a certificate, all configured plain ports are registered in one call
                    // and secure ports are not bound at all.
                    optionsBuilder.Port(_smtpServerConfig.Port);
                    foreach (int port in _smtpServerConfig.Port)
                    {
                        log.InfoFormat("SMTP endpoint: port {0} (plain text)", port);
                    }
                    // SecurePort defaults to an empty array, so the warning appears only when
                    // secure ports were actually configured.
                    if (_smtpServerConfig.SecurePort != null && _smtpServerConfig.SecurePort.Length > 0)
                    {
                        log.Warn("WARNING: securePort configured but no certificate — secure ports disabled");
                    }
                }

                var options = optionsBuilder.Build();
                // The casts decide which interface each instance is registered under; the server
                // takes its message store, mailbox filter and authenticator from this provider.
                var serviceProvider = new SmtpServer.ComponentModel.ServiceProvider();

                // Register message store — delivers to watch folder
                serviceProvider.Add((IMessageStore)new SmtpMessageStore(_config.InboxDirectory));

                // Register mailbox filter — enforces domain allow-lists
                serviceProvider.Add((IMailboxFilter)new SmtpMailboxFilter(
                    _smtpServerConfig.AllowIncomingDomains,
                    _smtpServerConfig.AllowOutgoingDomains,
                    _smtpServerConfig.EnableIncomingDomainFiltering,
                    _smtpServerConfig.EnableOutgoingDomainFiltering));

                // Register authenticator
                serviceProvider.Add((IUserAuthenticator)new SmtpUserAuthenticator(
                    _smtpServerConfig.User,
                    _smtpServerConfig.Password));

                // Built only after every endpoint and service is registered, since options and
                // provider are passed in at construction.
                smtpServer = new SmtpServer.SmtpServer(options, serviceProvider);
                // Not awaited, because the task runs until shutdown. A failure already present when
                // StartAsync returns aborts setup; later listener failures are logged.
                var serverTask = smtpServer.StartAsync(cancellationTokenSource.Token);
                // This continuation runs only if the listener task faults, and it logs the
                // innermost exception message.
                serverTask.ContinueWith(t => log.ErrorFormat("SMTP server listener failed: {0}", t.Exception.GetBaseException().Message),
                    TaskContinuationOptions.OnlyOnFaulted);
                // GetBaseException unwraps the AggregateException, so the catch below logs and
                // records the inner message rather than the wrapper.
                if (serverTask.IsFaulted)
                {
                    throw serverTask.Exception.GetBaseException();
                }

                log.Info("SMTP server connected.");
                return true;
            }
            catch (Exception ex)
            {
                log.Error("SMTP server setup Err: " + ex.Message);
                // The event-log entry uses source "SMTP server setup" with id 169, separate from
                // the 171 entry written for ambiguous certificate settings.
                System.Diagnostics.EventLog.WriteEntry("SMTP server setup", ex.Message, System.Diagnostics.EventLogEntryType.Error, 169);
                return false;
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// Validate email via SPF and/or DKIM on the .EML file.
        /// </summary>
        private bool IsEmailValidated(string filePath)
        {
            log.DebugFormat("Validating email: {0}", Path.GetFileName(filePath));

            // Both checks disabled while validation is on: the file passes, with a warning so the
            // state is visible.
            if (!_config.EnableSpfValidation && !_config.EnableDkimValidation)
            {
                log.Warn("Both SPF and DKIM validation disabled — passing through");
                return true;
            }

            // Both enabled checks always run; there is no short circuit between them. Example: SPF
            // enabled and failing with DKIM disabled gives false, logged as SPF:FAIL
            // DKIM:disabled.
            bool spfPassed = _config.EnableSpfValidation
                ? SpfValidator.ValidateSpf(filePath)
                : true;

            bool dkimPassed = _config.EnableDkimValidation
                ? DkimValidator.ValidateDkim(filePath)
                : true;

            if (!spfPassed || !dkimPassed)
            {
                log.WarnFormat("Email validation failed for {0} — SPF:{1} DKIM:{2}",
                    Path.GetFileName(filePath),
                    _config.EnableSpfValidation ? (spfPassed ? "pass" : "FAIL") : "disabled",
                    _config.EnableDkimValidation ? (dkimPassed ? "pass" : "FAIL") : "disabled");
            }

            // True only when every enabled check passed.
            return spfPassed && dkimPassed;
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Reads both sections even when the first is invalid, so both errors are logged. A
        /// non-numeric flag, port or size throws out of here, and Start's catch reports it as a
        /// failed start.
        /// </summary>
        private bool LoadConfiguration()
        {
            bool smtpSectionValid = false;
            bool serverSectionValid = false;

            var smtpSection = (System.Collections.Specialized.NameValueCollection)
                ConfigurationManager.GetSection("SMTPListener/SMTP");
            var serverSection = (System.Collections.Specialized.NameValueCollection)
                ConfigurationManager.GetSection("SMTPListener/SMTPServer");

            if (smtpSection != null && smtpSection.Count > 0)
            {
                _config.ExeBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // ResolvePath returns the exe folder for an empty value, so the inbox and spam
                // paths are never empty after this, and the emptiness check below can only fail on
                // the gateway path.
                _config.BaseDirectory = ResolvePath(smtpSection.Get("baseDirectory"), _config.ExeBaseDirectory);
                _config.InboxDirectory = ResolvePath(smtpSection.Get("inboxDirectory"), _config.ExeBaseDirectory);
                _config.SpamDirectory = ResolvePath(smtpSection.Get("spamDirectory"), _config.ExeBaseDirectory);
                _config.CompleteDirectory = ResolvePath(smtpSection.Get("completeDirectory"), _config.ExeBaseDirectory);
                _config.ExceptionDirectory = ResolvePath(smtpSection.Get("exceptionDirectory"), _config.ExeBaseDirectory);
                _config.UnauthorisedDirectory = ResolvePath(smtpSection.Get("unauthorizedDirectory"), _config.ExeBaseDirectory);
                // The gateway path is taken as written, trimmed only, and is not passed through
                // ResolvePath or created by Start.
                _config.SMTPGatewayDirectory = smtpSection.Get("smtpgatewayDirectory")?.Trim() ?? string.Empty;

                string bsBuffer = smtpSection.Get("bufferSize");
                // Convert.ToInt32 throws on a non-numeric value; a missing setting gives 65536.
                _config.BufferSize = !string.IsNullOrEmpty(bsBuffer) ? Convert.ToInt32(bsBuffer) : 65536;

                string validationFlag = smtpSection.Get("isValidationEnabled");
                // The flag is parsed as an integer first, so "1" gives true and "0" gives false,
                // while "true" throws FormatException. A missing value means validation is off.
                _config.IsValidationEnabled = !string.IsNullOrEmpty(validationFlag) && Convert.ToBoolean(int.Parse(validationFlag));

                _config.PublicKeyFilePath = smtpSection.Get("publicKeyFilePath")?.Trim() ?? string.Empty;

                string spfEnabled = smtpSection.Get("enableSpfValidation");
                // Unlike isValidationEnabled, SPF and DKIM default to on when missing: an absent
                // enableDkimValidation gives true, and "0" gives false.
                _config.EnableSpfValidation = string.IsNullOrEmpty(spfEnabled) || Convert.ToBoolean(int.Parse(spfEnabled));

                string dkimEnabled = smtpSection.Get("enableDkimValidation");
                _config.EnableDkimValidation = string.IsNullOrEmpty(dkimEnabled) || Convert.ToBoolean(int.Parse(dkimEnabled));

                if (string.IsNullOrEmpty(_config.InboxDirectory) ||
                    string.IsNullOrEmpty(_config.SMTPGatewayDirectory) ||
                    string.IsNullOrEmpty(_config.SpamDirectory))
                {
                    log.Error("Required directory paths missing: inboxDirectory, smtpgatewayDirectory, and spamDirectory must all be configured");
                    smtpSectionValid = false;
                }
                else
                {
                    smtpSectionValid = true;
                }
            }
            else
            {
                log.Error("SMTPListener/SMTP configuration section missing or empty");
            }

            if (serverSection != null && serverSection.Count > 0)
            {
                // A missing name falls back to "localhost".
                _smtpServerConfig.Name = serverSection.Get("name")?.Trim() ?? "localhost";

                string portVal = serverSection.Get("port");
                // Only the whole string is trimmed, but int.Parse accepts surrounding spaces, so
                // "25, 587" gives 25 and 587. An empty item such as "25,,587" throws. A missing
                // setting gives port 25.
                _smtpServerConfig.Port = !string.IsNullOrEmpty(portVal)
                    ? portVal.Trim().Split(',').Select(int.Parse).ToArray()
                    : new int[] { 25 };

                _smtpServerConfig.User = serverSection.Get("user")?.Trim() ?? string.Empty;
                _smtpServerConfig.Password = serverSection.Get("password")?.Trim() ?? string.Empty;

                string allowIncoming = serverSection.Get("allowIncomingDomains");
                // Entries are split on commas without trimming each one, so "a.com, b.com" yields
                // "a.com" and " b.com". A missing value yields an empty array.
                _smtpServerConfig.AllowIncomingDomains = !string.IsNullOrEmpty(allowIncoming)
                    ? allowIncoming.Trim().Split(',')
                    : new string[0];

                string allowOutgoing = serverSection.Get("allowOutgoingDomains");
                _smtpServerConfig.AllowOutgoingDomains = !string.IsNullOrEmpty(allowOutgoing)
                    ? allowOutgoing.Trim().Split(',')
                    : new string[0];

                string incFilter = serverSection.Get("enableIncomingDomainFiltering");
                // Domain filtering in either direction is off unless set to a non-zero integer.
                _smtpServerConfig.EnableIncomingDomainFiltering = !string.IsNullOrEmpty(incFilter) && Convert.ToBoolean(int.Parse(incFilter));

                string outFilter = serverSection.Get("enableOutgoingDomainFiltering");
                _smtpServerConfig.EnableOutgoingDomainFiltering = !string.IsNullOrEmpty(outFilter) && Convert.ToBoolean(int.Parse(outFilter));

                string cmdTimeout = serverSection.Get("commandTimeout");
                _smtpServerConfig.CommandTimeout = !string.IsNullOrEmpty(cmdTimeout)
                    ? Convert.ToInt32(cmdTimeout)
                    : 100;

                _smtpServerConfig.CertificatePath = serverSection.Get("certificatePath")?.Trim() ?? string.Empty;
                // The raw setting and the logger are passed to CertificatePasswordLoader, and its
                // return value becomes the password used when loading the certificate file.
                _smtpServerConfig.CertificatePassword = CertificatePasswordLoader.LoadOrThrow(
                    serverSection.Get("certificatePassword"),
                    log);
                _smtpServerConfig.CertificateSubjectName = serverSection.Get("certificateSubjectName")?.Trim() ?? string.Empty;

                string securePort = serverSection.Get("securePort");
                // Parsed like port, but the default is an empty array, so no implicit-TLS endpoint
                // exists unless configured.
                _smtpServerConfig.SecurePort = !string.IsNullOrEmpty(securePort)
                    ? securePort.Trim().Split(',').Select(int.Parse).ToArray()
                    : new int[0];

                serverSectionValid = true;
            }
            else
            {
                log.Error("SMTPListener/SMTPServer configuration section missing or empty");
            }

            // Any parse exception above skips this and leaves the static objects partly filled.
            return smtpSectionValid && serverSectionValid;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// If the config value is a full path (contains ':'), use it as-is.
        /// Otherwise, resolve relative to the exe base directory.
        /// </summary>
        private static string ResolvePath(string configValue, string baseDir)
        {
            // A null or empty setting resolves to the exe folder itself.
            if (string.IsNullOrEmpty(configValue))
                return baseDir;

            // Only a drive letter at index 1 counts as absolute: "D:\Mail" is returned as is,
            // while "Mail\Inbox" is joined to the exe folder. A UNC path starting with two
            // backslashes is rooted, so Path.Combine returns it unchanged.
            string trimmed = configValue.Trim();

            // If it looks like a full path (D:\ or C:\ etc.), use it directly
            if (trimmed.Length >= 2 && trimmed[1] == ':')
                return trimmed;

            // Otherwise treat as relative to exe base dir
            return Path.Combine(baseDir, trimmed);
        }

        /// <summary>
        /// Errors are logged and swallowed, so Start continues even when a folder cannot be
        /// created, and later moves into it fail inside the watcher handler instead.
        /// </summary>
        private void CreateWorkDirectory(string dirPath)
        {
            if (!Directory.Exists(dirPath))
            {
                try
                {
                    Directory.CreateDirectory(dirPath);
                    log.DebugFormat("Created directory: {0}", dirPath);
                }
                catch (Exception ex)
                {
                    log.ErrorFormat("Unable to create directory: {0}. Reason: {1}", dirPath, ex.Message);
                }
            }
        }

        /// <summary>
        /// If the source no longer exists, nothing moves and the target path is returned unchanged.
        /// On a name collision, a hyphen and the local time formatted as yyyyMMddHHmmss are
        /// appended to the base name, so a.eml becomes a-, then fourteen digits, then .eml.
        /// </summary>
        private string MoveFile(string from, string to)
        {
            if (File.Exists(from))
            {
                if (File.Exists(to))
                {
                    string baseFileName = Path.GetFileNameWithoutExtension(to);
                    baseFileName = string.Format("{0}-{1}", baseFileName, DateTime.Now.ToString("yyyyMMddHHmmss"));
                    to = to.Replace(Path.GetFileNameWithoutExtension(to), baseFileName);
                }

                File.Move(from, to);
            }
            return to;
        }

        #endregion
    }
}
