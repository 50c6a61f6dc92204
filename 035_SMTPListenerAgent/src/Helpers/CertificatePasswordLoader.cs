/*
 * Turns the configured certificate password into the value used at startup. Blank input gives an
 * empty string; otherwise the trimmed text goes through InfoSecure.GARTEVIODecrypt. A
 * FormatException is treated as an unencrypted value and any other exception as a corrupt one.
 * Each failure is logged to log4net and the Windows event log under its own event ID, then aborts
 * startup with InvalidOperationException.
 */
using System;
using System.Diagnostics;
using FENNOLIN.Secure;
using log4net;

namespace SMTPListenerAgent.Helpers
{
    internal static class CertificatePasswordLoader
    {
        private const string ControlString = "CONTROL_STRING_PLACEHOLDER";

        private const int PlaintextEventId = 168;
        private const int CorruptEventId   = 170;

        public static string LoadOrThrow(string rawConfigValue, ILog log)
        {
            if (string.IsNullOrEmpty(rawConfigValue))
                return string.Empty;

            // Trimming first means whitespace-only input also returns empty, and surrounding
            // spaces never reach the decrypt call.
            string trimmed = rawConfigValue.Trim();
            if (trimmed.Length == 0)
                return string.Empty;

            try
            {
                return InfoSecure.GARTEVIODecrypt(trimmed, ControlString);
            }
            catch (FormatException)
            {
                string suggested;
                // The encrypted form goes into the message so the operator can paste it into the
                // config. If encrypting also throws, its error text is shown instead, and the
                // method still throws below.
                try { suggested = InfoSecure.GARTEVIOEncrypt(trimmed, ControlString); }
                catch (Exception encEx) { suggested = "<encryption failed: " + encEx.Message + ">"; }

                string msg = "[CERTPWD_PLAINTEXT|" + PlaintextEventId + "] certificatePassword appears unencrypted. Replace value in App.config with: " + suggested;
                log.Error(msg);
                // A failed event-log write is swallowed, so the log4net entry and the thrown
                // exception still stand.
                try { EventLog.WriteEntry("SMTPListener cert password", msg, EventLogEntryType.Error, PlaintextEventId); }
                catch { }
                throw new InvalidOperationException("SMTPListener startup aborted: certificatePassword is not encrypted. See log [CERTPWD_PLAINTEXT|" + PlaintextEventId + "].");
            }
            catch (Exception ex)
            {
                string msg = "[CERTPWD_CORRUPT|" + CorruptEventId + "] certificatePassword failed to decrypt. Re-encrypt the original password via WelsaRix Web -> Server Settings.";
                log.Error(msg, ex);
                try { EventLog.WriteEntry("SMTPListener cert password", msg, EventLogEntryType.Error, CorruptEventId); }
                catch { }
                throw new InvalidOperationException("SMTPListener startup aborted: certificatePassword failed to decrypt. See log [CERTPWD_CORRUPT|" + CorruptEventId + "].", ex);
            }
        }
    }
}
