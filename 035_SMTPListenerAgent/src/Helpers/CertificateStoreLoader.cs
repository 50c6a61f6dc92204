/*
 * Finds the listener's TLS certificate in the LocalMachine Personal store by subject name. Of the
 * matches, it keeps those whose date window includes now and picks the one that became active most
 * recently. It then checks that the chosen certificate's private key can be opened. Each failure
 * goes through ThrowFailFast, which logs, writes an event and always throws. Every certificate
 * object except the returned one is disposed, so the caller owns and must dispose the result.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using log4net;

namespace SMTPListenerAgent.Helpers
{
    internal static class CertificateStoreLoader
    {
        private const int SubjectNotFoundEventId = 172;
        private const int NoCurrentlyValidEventId = 173;
        private const int NoAccessibleKeyEventId = 174;
        private const string EventLogSource = "SMTPListener cert store";

        public static X509Certificate2 LoadOrThrow(string subjectName, ILog log)
        {
            if (string.IsNullOrWhiteSpace(subjectName))
                throw new ArgumentException("subjectName is null or whitespace", nameof(subjectName));

            using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadOnly);
                // validOnly is false, so no chain or trust check filters the matches; the date
                // check below is the only filtering applied.
                var matches = store.Certificates.Find(X509FindType.FindBySubjectName, subjectName, validOnly: false);

                if (matches.Count == 0)
                {
                    ThrowFailFast(log, SubjectNotFoundEventId, "CERTSTORE_NOTFOUND",
                        "No certificate matching the name '" + subjectName + "' was found. Open certlm.msc and check that the certificate is installed under Personal > Certificates, or correct the certificateSubjectName value in App.config.", null);
                }

                var now = DateTime.UtcNow;
                // Both bounds are inclusive and compared in UTC. A certificate whose NotAfter is
                // exactly now still counts as valid.
                var valid = matches.OfType<X509Certificate2>()
                                   .Where(c => c.NotBefore.ToUniversalTime() <= now
                                            && now <= c.NotAfter.ToUniversalTime())
                                   .ToList();

                if (valid.Count == 0)
                {
                    // Only the wording depends on the count. One match gives "Found 1 certificate
                    // ... but it is"; three give "Found 3 certificates ... but none are".
                    string count = matches.Count == 1 ? "certificate" : "certificates";
                    string none = matches.Count == 1 ? "it is" : "none are";
                    string advice = "Found " + matches.Count.ToString() + " " + count + " matching '" + subjectName + "' but " + none + " expired or not yet active. Open certlm.msc, check the certificate's expiration and start dates under Personal > Certificates, and install a current certificate if needed.";
                    // Disposal has to happen before ThrowFailFast, because that call never
                    // returns.
                    DisposeAllExcept(matches, null);
                    ThrowFailFast(log, NoCurrentlyValidEventId, "CERTSTORE_NOVALID", advice, null);
                }

                // When several certificates are valid at once, for example during a renewal
                // overlap, the one with the later NotBefore wins.
                var pick = valid.OrderByDescending(c => c.NotBefore).First();

                if (!ProbePrivateKey(pick))
                {
                    string advice = "Certificate '" + subjectName + "' was found but the SMTPListener service does not have permission to use it. Open certlm.msc, find the certificate under Personal > Certificates, right-click it > All Tasks > Manage Private Keys, and add the SMTPListener service account with Read permission.";
                    DisposeAllExcept(matches, null);
                    ThrowFailFast(log, NoAccessibleKeyEventId, "CERTSTORE_NOKEY", advice, null);
                }

                log.InfoFormat("[TLS_CERTSTORE] TLS certificate loaded from store: subject='{0}', thumbprint={1}, notBefore={2:u}, notAfter={3:u}",
                    pick.Subject, pick.Thumbprint, pick.NotBefore.ToUniversalTime(), pick.NotAfter.ToUniversalTime());

                // This releases every other match while keeping the returned instance usable after
                // the store's using block closes.
                DisposeAllExcept(matches, pick);

                return pick;
            }
        }

        /// <summary>
        /// Returns true only when an RSA or ECDsa private key can actually be opened. HasPrivateKey
        /// alone does not show that this process is allowed to use the key. A
        /// CryptographicException from either attempt counts as a miss, and any other key type
        /// returns false.
        /// </summary>
        private static bool ProbePrivateKey(X509Certificate2 cert)
        {
            if (!cert.HasPrivateKey)
                return false;

            try
            {
                // The key object is disposed right away; the probe only tests access.
                using (RSA rsa = cert.GetRSAPrivateKey())
                {
                    if (rsa != null)
                        return true;
                }
            }
            catch (CryptographicException)
            {
                // fall through
            }

            try
            {
                using (ECDsa ecdsa = cert.GetECDsaPrivateKey())
                {
                    if (ecdsa != null)
                        return true;
                }
            }
            catch (CryptographicException)
            {
                // both probes failed
            }

            return false;
        }

        /// <summary>
        /// Compares by reference, so passing null for keep disposes every certificate. Errors from
        /// individual Dispose calls are ignored so the rest still get disposed.
        /// </summary>
        private static void DisposeAllExcept(X509Certificate2Collection matches, X509Certificate2 keep)
        {
            if (matches == null)
                return;

            var enumerator = matches.GetEnumerator();
            while (enumerator.MoveNext())
            {
                X509Certificate2 c = enumerator.Current;
                if (!ReferenceEquals(c, keep))
                {
                    try { c.Dispose(); }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Declared void but every path throws. The log and event text carry the full advice as
        /// "[code|eventId] message", while the exception message only points to that tag.
        /// </summary>
        private static void ThrowFailFast(ILog log, int eventId, string code, string message, Exception innerEx)
        {
            string full = "[" + code + "|" + eventId + "] " + message;
            if (innerEx != null)
                log.Error(full, innerEx);
            else
                log.Error(full);

            // An event-log failure is swallowed so that the log4net entry and the exception
            // remain.
            try { EventLog.WriteEntry(EventLogSource, full, EventLogEntryType.Error, eventId); }
            catch { }

            string thrown = "SMTPListener startup aborted: " + code + ". See log [" + code + "|" + eventId + "].";
            if (innerEx != null)
                throw new InvalidOperationException(thrown, innerEx);
            throw new InvalidOperationException(thrown);
        }
    }
}
