/*
 * Verifies at startup that the running account can open the registry key for writing and can
 * really write files in three directories: the install directory, the output folder named in that
 * key, and the temp directory. Each failure becomes a multi-line report with a PowerShell or
 * icacls remediation. RunAll calls the probes in a fixed order and stops at the first non-null
 * message, since every probe returns null on success. BuildMessage gives every report one layout
 * and adds the current account. WriteBootstrapLog stands apart: it appends one timestamped line to
 * the first of up to three log paths that accepts it.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace RenderAgent
{
    /// <summary>
    /// Startup preflight that proves the current process token can write to every
    /// path the agent will rely on (registry key + directory write probes), so a
    /// misconfigured service account produces a specific, actionable error
    /// instead of a generic UnauthorizedAccessException buried two layers deep.
    /// </summary>
    internal static class ServiceAccountPreflight
    {
        /// <summary>
        /// The key path is relative to HKLM and read through the 64-bit view, and the named value
        /// under it holds the render output folder path.
        /// </summary>
        private const string IPP_REGISTRY_KEY = @"SOFTWARE\Welsarix IP Printer";
        private const string OUTPUT_FOLDER_VALUE = "OutputFolder";

        /// <summary>
        /// Runs every check and returns the message of the first failure
        /// (fail-fast), or null when all checks pass.
        /// </summary>
        public static string RunAll()
        {
            string failure;
            // The registry probe runs first because it also yields outputFolder, which the later
            // output-folder probe needs; on any registry failure outputFolder stays null and is
            // never used.
            failure = ProbeRegistryWriteAccess(out var outputFolder);
            if (failure != null) return failure;
            failure = ProbeDirectoryWriteAccess(AppDomain.CurrentDomain.BaseDirectory, "RenderAgent install directory (JobInProc.xml + RenderAgentlog.config)");
            if (failure != null) return failure;
            // The value is checked here, not left to ProbeDirectoryWriteAccess, so the report
            // names the registry value and offers a registry remediation instead of the generic
            // empty-path message.
            if (string.IsNullOrWhiteSpace(outputFolder))
            {
                return BuildMessage(
                    issue: "Required registry value is missing or empty",
                    resource: @"HKLM\" + IPP_REGISTRY_KEY + @"\" + OUTPUT_FOLDER_VALUE,
                    permission: "Configured writable directory path",
                    underlying: "Value is null or whitespace",
                    remediation:
                        "  Repair or reinstall the WelsaRix IP Printer driver to restore the value," + Environment.NewLine +
                        "  or set it manually in elevated PowerShell:" + Environment.NewLine +
                        @"    Set-ItemProperty -Path 'HKLM:\" + IPP_REGISTRY_KEY + @"' -Name '" + OUTPUT_FOLDER_VALUE + @"' -Value '<absolute path to writable output directory>'");
            }
            failure = ProbeDirectoryWriteAccess(outputFolder, $@"Render output folder (HKLM\{IPP_REGISTRY_KEY}\{OUTPUT_FOLDER_VALUE})");
            if (failure != null) return failure;
            // TryGetTempPath returns its own report when it throws; a blank path returned without
            // an exception falls through to the empty-path check in ProbeDirectoryWriteAccess.
            if (!TryGetTempPath(out var tempPath, out failure)) return failure;
            failure = ProbeDirectoryWriteAccess(tempPath, "System temp directory");
            if (failure != null) return failure;
            // Null is the only success result of RunAll.
            return null;
        }

        /// <summary>
        /// Windows services start without a loaded user profile in some hosting
        /// configurations (for example when the profile has never been loaded and
        /// the service logon does not set TMP/TEMP). Path.GetTempPath may then
        /// throw SecurityException, FileNotFoundException, or return a blank value.
        /// Surface that as a structured preflight message with documented remediation.
        /// </summary>
        private static bool TryGetTempPath(out string tempPath, out string errorMessage)
        {
            // Catching every exception type means this method never throws; on failure tempPath is
            // null and errorMessage holds the full report.
            try
            {
                tempPath = Path.GetTempPath();
                errorMessage = null;
                return true;
            }
            catch (Exception ex)
            {
                tempPath = null;
                errorMessage = BuildMessage(
                    issue: "Unable to resolve system temp directory",
                    resource: "Path.GetTempPath()",
                    permission: "Read TMP/TEMP/USERPROFILE environment variables",
                    underlying: $"{ex.GetType().Name} — {ex.Message}",
                    remediation:
                        "  Verify the service account can read environment variables and has a loaded user profile." + Environment.NewLine +
                        "  Some service hosts run without a loaded profile; granting profile load or setting an explicit" + Environment.NewLine +
                        "  TMP/TEMP for the service account typically resolves this.");
                return false;
            }
        }

        private static string ProbeRegistryWriteAccess(out string outputFolder)
        {
            outputFolder = null;
            try
            {
                // The 64-bit view keeps a 32-bit process from being redirected to the WOW6432Node
                // copy. Opening with writable: true is itself the write probe: a token without
                // write rights fails with one of the exceptions caught below, and a missing key
                // returns null.
                using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var ippKey = hklm.OpenSubKey(IPP_REGISTRY_KEY, writable: true))
                {
                    if (ippKey == null)
                    {
                        return BuildMessage(
                            issue: "Required registry key not found",
                            resource: @"HKLM\" + IPP_REGISTRY_KEY + @" (Registry64 view)",
                            permission: "Read + Write",
                            underlying: "OpenSubKey returned null",
                            remediation: "Verify the WelsaRix IP Printer driver is installed on this host. The key is created by the driver installer.");
                    }
                    // Reading with "as string" turns a value of another registry type into null,
                    // which RunAll then reports as a missing value.
                    outputFolder = ippKey.GetValue(OUTPUT_FOLDER_VALUE) as string;
                    return null;
                }
            }
            catch (SecurityException ex)
            {
                // Both access-denied exception types produce the same report, with a FullControl
                // grant script for the current account.
                return BuildRegistryDeniedMessage(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                return BuildRegistryDeniedMessage(ex);
            }
            catch (Exception ex)
            {
                // Any other failure gets a generic report that keeps the exception type and
                // message.
                return BuildMessage(
                    issue: "Unexpected error probing registry",
                    resource: $@"HKLM\{IPP_REGISTRY_KEY}",
                    permission: "Write",
                    underlying: $"{ex.GetType().Name} — {ex.Message}",
                    remediation: "Capture the underlying error and escalate to WelsaRix support.");
            }
        }

        private static string ProbeDirectoryWriteAccess(string dirPath, string purpose)
        {
            // A null or whitespace path is reported before any file-system call, with the purpose
            // text as the only hint to which setting is empty.
            if (string.IsNullOrWhiteSpace(dirPath))
            {
                return BuildMessage(
                    issue: "Required directory path is empty",
                    resource: "(empty)",
                    permission: "Write",
                    underlying: "Path is null or whitespace",
                    remediation: $"Verify configuration for: {purpose}");
            }
            try
            {
                // Create the dir if missing — that itself is M-permission; if it
                // can't be created, no further useful work is possible either.
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }

                // Probe by writing + deleting a tiny file. We do NOT use
                // FileSecurity.GetAccessControl because it does not accurately
                // reflect effective permissions (group memberships, deny ACEs,
                // and inheritance are not surfaced by GetAccessRules). A real
                // write is the only reliable check that matches what the agent
                // will actually do.
                var probePath = Path.Combine(dirPath, ".rapreflight-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".tmp");
                // The probe name is ".rapreflight-" plus the first 8 hex digits of a new GUID,
                // e.g. ".rapreflight-3f2a9c1b.tmp", which makes a clash with an existing file or a
                // concurrent start unlikely.
                File.WriteAllText(probePath, "preflight " + DateTime.UtcNow.ToString("o"));
                // Deleting also needs rights; if it throws, the probe file stays behind and the
                // failure is reported like a write failure.
                File.Delete(probePath);
                return null;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Denial at directory creation, write or delete yields a Modify grant script for
                // this exact directory.
                return BuildDirectoryDeniedMessage(dirPath, purpose, ex);
            }
            catch (SecurityException ex)
            {
                return BuildDirectoryDeniedMessage(dirPath, purpose, ex);
            }
            catch (Exception ex)
            {
                // Other errors, such as an invalid path or a full disk, get a generic report that
                // keeps the exception type and text.
                return BuildMessage(
                    issue: "Unexpected error probing directory write access",
                    resource: $"{dirPath}  ({purpose})",
                    permission: "Write",
                    underlying: $"{ex.GetType().Name} — {ex.Message}",
                    remediation: "Capture the underlying error and escalate to WelsaRix support.");
            }
        }

        /// <summary>
        /// Last-resort bootstrap log writer. Never throws on write failure —
        /// the caller may already be inside a catch block.
        /// </summary>
        public static void WriteBootstrapLog(string line)
        {
            // Candidate paths in order of preference; each write may be rejected
            // by ACLs, in which case the next candidate is tried.
            var candidates = new List<string>(3);
            // Each candidate path is built in its own try, so a failure building one does not drop
            // the others; the list ends with zero to three entries.
            try
            {
                candidates.Add(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "WelsaRix", "RenderAgent-bootstrap.log"));
            }
            catch
            {
                // best-effort
            }
            // The temp-path error report is discarded here; an unresolvable temp path only skips
            // this candidate.
            if (TryGetTempPath(out var tempPath, out _))
            {
                try
                {
                    candidates.Add(Path.Combine(tempPath, "WelsaRix-RenderAgent-bootstrap.log"));
                }
                catch
                {
                    // best-effort
                }
            }
            try
            {
                candidates.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bootstrap.log"));
            }
            catch
            {
                // best-effort
            }

            string account;
            try
            {
                // Environment.UserName is the fallback when the identity name is null or the call
                // throws, so an identity failure does not stop the log line.
                account = WindowsIdentity.GetCurrent()?.Name ?? Environment.UserName;
            }
            catch
            {
                account = Environment.UserName;
            }

            // A payload looks like "yyyy-MM-dd 09:05:03.120Z [DOMAIN\svc] message" followed by a
            // newline; a null line leaves only the prefix.
            var payload = $"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss.fffZ} [{account}] {line ?? string.Empty}{Environment.NewLine}";
            // The first path that accepts the append ends the method; if every candidate fails, or
            // the list is empty, the line is silently dropped.
            foreach (var path in candidates)
            {
                try
                {
                    var dir = Path.GetDirectoryName(path);
                    // The parent folder is created first, since the CommonApplicationData
                    // subfolder may not exist yet and AppendAllText does not create directories.
                    if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    File.AppendAllText(path, payload);
                    return;
                }
                catch
                {
                    // Next candidate.
                }
            }
        }

        /// <summary>
        /// Used by both access-denied catches of ProbeRegistryWriteAccess, so the two exception
        /// types read the same to the operator.
        /// </summary>
        private static string BuildRegistryDeniedMessage(Exception ex)
        {
            return BuildMessage(
                issue: "Service account lacks write access to registry",
                resource: @"HKLM\" + IPP_REGISTRY_KEY,
                permission: "Full Control (KEY_SET_VALUE)",
                underlying: $"{ex.GetType().Name} — {ex.Message}",
                remediation: BuildRegistryRemediationScript(CurrentAccount()));
        }

        private static string BuildDirectoryDeniedMessage(string dirPath, string purpose, Exception ex)
        {
            return BuildMessage(
                issue: "Service account lacks write access to directory",
                resource: $"{dirPath}  ({purpose})",
                permission: "Modify",
                underlying: $"{ex.GetType().Name} — {ex.Message}",
                remediation: BuildDirectoryRemediationScript(dirPath, CurrentAccount()));
        }

        /// <summary>
        /// The report layout is a headline ending in a period, a blank line, four indented fields,
        /// a blank line, then "Remediation:" and the remediation text, which may itself span
        /// several lines.
        /// </summary>
        private static string BuildMessage(string issue, string resource, string permission, string underlying, string remediation)
        {
            var sb = new StringBuilder();
            sb.AppendLine($"RenderAgent preflight failed: {issue}.");
            sb.AppendLine();
            sb.AppendLine($"  Resource: {resource}");
            sb.AppendLine($"  Permission required: {permission}");
            sb.AppendLine($"  Current service account: {CurrentAccount()}");
            sb.AppendLine($"  Underlying error: {underlying}");
            sb.AppendLine();
            sb.AppendLine("Remediation:");
            sb.AppendLine(remediation);
            return sb.ToString();
        }

        /// <summary>
        /// The generated script grants the account FullControl on the key with ContainerInherit, so
        /// subkeys inherit the grant as well.
        /// </summary>
        private static string BuildRegistryRemediationScript(string account)
        {
            return
                "  Run elevated PowerShell on this server:" + Environment.NewLine +
                @"    $key  = 'HKLM:\" + IPP_REGISTRY_KEY + @"'" + Environment.NewLine +
                "    $acl  = Get-Acl $key" + Environment.NewLine +
                "    $rule = New-Object System.Security.AccessControl.RegistryAccessRule(" +
                $"'{account}','FullControl','ContainerInherit','None','Allow')" + Environment.NewLine +
                "    $acl.SetAccessRule($rule)" + Environment.NewLine +
                "    Set-Acl $key $acl";
        }

        /// <summary>
        /// (OI)(CI) makes the Modify grant inherit to files and subfolders, and /T applies it to
        /// existing children; for C:\Out and DOMAIN\svc the command reads icacls "C:\Out" /grant
        /// "DOMAIN\svc:(OI)(CI)M" /T.
        /// </summary>
        private static string BuildDirectoryRemediationScript(string dirPath, string account)
        {
            return
                "  Run elevated PowerShell or cmd on this server:" + Environment.NewLine +
                $"    icacls \"{dirPath}\" /grant \"{account}:(OI)(CI)M\" /T";
        }

        private static string CurrentAccount()
        {
            try
            {
                return WindowsIdentity.GetCurrent()?.Name
                       ?? $"{Environment.UserDomainName}\\{Environment.UserName}";
            }
            catch
            {
                return $"{Environment.UserDomainName}\\{Environment.UserName}";
            }
        }
    }
}
