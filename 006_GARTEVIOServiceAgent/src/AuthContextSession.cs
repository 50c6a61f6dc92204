using GARTEVIO.ServiceAgent.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GARTEVIO.ServiceAgent
{
    /// <summary>
    /// Immutable once raised, so a subscriber cannot alter what later subscribers see.
    /// </summary>
    public sealed class AuthDiagnosticEventArgs : EventArgs
    {
        public AuthDiagnosticEventArgs(AuthDiagnosticLevel level, string message)
        {
            Level = level;
            Message = message;
        }

        public AuthDiagnosticLevel Level { get; private set; }
        public string Message { get; private set; }
    }

    /// <summary>
    /// Ambient authentication session: holds the current token and schedules
    /// its renewal.
    /// </summary>
    public sealed class AuthContextSession
    {
        private GARTEVIO.ServiceAgent.Model.AuthTokenModel _token;

        private GARTEVIO.ServiceAgent.Model.AuthBaseModel _auth;

        private static AuthContextSession _instance;

        private CancellationTokenSource _schedulerCts;

        #region refresh-failure hardening (#10962)

        /// <summary>
        /// Each Delay call is capped at one hour, which stays far below Task.Delay's limit of about
        /// 24.8 days. The clock is also re-read after every hour.
        /// </summary>
        private static readonly TimeSpan MaxDelayChunk = TimeSpan.FromHours(1);
        /// <summary>
        /// The refresh margin is 10% of the lifetime, clamped to [5 min, 1 day].
        /// </summary>
        private static readonly TimeSpan MinRefreshMargin = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan MaxRefreshMargin = TimeSpan.FromDays(1);
        /// <summary>
        /// Retries run every 30 s once the token has expired, and every 5 min before that.
        /// </summary>
        private static readonly TimeSpan ExpiredRetryBackoff = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan PreExpiryRetryBackoff = TimeSpan.FromMinutes(5);

        // #10962 CEF-A: minimum interval between successive token acquisitions.
        private static readonly TimeSpan MinReauthInterval = TimeSpan.FromMinutes(1);

        // #10962 CEF-C: window in which acquisitions are counted for the storm breaker.
        private static readonly TimeSpan StormWindow = TimeSpan.FromMinutes(5);

        // #10962 CEF-C: how long the breaker stays open once tripped.
        private static readonly TimeSpan StormCooldown = TimeSpan.FromMinutes(15);

        // #10962 CEF-D: lifetimes below this are treated as misconfigured.
        private static readonly TimeSpan MinUsableLifetime = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Guards _lastAccepted, _recentAcceptances and _breakerOpenUntil.
        /// </summary>
        private readonly object _rateSync = new object();

        /// <summary>
        /// MinValue means no acquisition has been recorded yet, so the minimum interval does not
        /// apply.
        /// </summary>
        private DateTime _lastAccepted = DateTime.MinValue;

        /// <summary>
        /// Acquisition times, oldest first; trimmed to StormWindow on every acquisition.
        /// </summary>
        private readonly Queue<DateTime> _recentAcceptances = new Queue<DateTime>();

        /// <summary>
        /// MinValue, or any past moment, means the breaker is closed.
        /// </summary>
        private DateTime _breakerOpenUntil = DateTime.MinValue;

        /// <summary>Counter + last-notice stamp for suppressed-request notices (CEF-E).</summary>
        private readonly object _suppressSync = new object();

        private DateTime _lastSuppressedNotice = DateTime.MinValue;

        private static readonly TimeSpan SuppressedNoticeInterval = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Incremented without the lock, so it is only read or reset through Interlocked.
        /// </summary>
        private long _suppressedSinceNotice;

        /// <summary>Storm threshold: acquisitions within StormWindow that trip the breaker.</summary>
        private const int StormThreshold = 5;

        /// <summary>
        /// Test hook: invoked just before the expired-latch transition is attempted.
        /// </summary>
        internal Action BeforeLatchTransitionForTests;

        #endregion

        /// <summary>
        /// Single-flight gate: at most one refresh is in flight at a time.
        /// </summary>
        private readonly SemaphoreSlim _refreshGate = new SemaphoreSlim(initialCount: 1, maxCount: 1);

        // Single lock for token/scheduler state; never held across an await.
        private readonly object _sync = new object();

        /// <summary>
        /// Controls automatic token renewal. Defaults to <c>true</c>.
        /// </summary>
        public bool AutoRefreshToken { get; set; } = true;

        private AuthContextSession() { }

        /// <summary>
        /// Ambient singleton.
        /// </summary>
        public static AuthContextSession Instance => _instance ?? (_instance = new AuthContextSession());

        #region Events

        /// <summary>
        /// All subscribers will be notified when the token has expired.
        /// </summary>
        public event EventHandler<EventArgs> TokenExpired;

        /// <summary>
        /// All subscribers will be notified when the token has been set.
        /// </summary>
        public event EventHandler<EventArgs> TokenSet;

        /// <summary>
        /// All subscribers will be notified of scheduler diagnostics. Args carry
        /// a level and the operator-facing message.
        /// </summary>
        public event EventHandler<AuthDiagnosticEventArgs> AuthDiagnostic;

        #endregion

        #region Auth Session

        public bool HasToken
        {
            get
            {
                return !string.IsNullOrEmpty(_token.Token);
            }
        }

        /// <summary>
        /// Latched verdict, set when the expiry moment passes without a
        /// successful refresh. Cleared when a new token is set.
        /// </summary>
        public bool IsTokenExpired { get; private set; }

        /// <summary>Instant the token expires, local time.</summary>
        public DateTime ExpiresAtLocalTime { get; private set; }

        public GARTEVIO.ServiceAgent.Model.AuthTokenModel Token
        {
            get { return _token; }
        }

        /// <summary>Called when a new token is accepted.</summary>
        internal void SetToken(GARTEVIO.ServiceAgent.Model.AuthTokenModel model)
        {
            CancellationToken ct;
            DateTime earliestNextRefresh;

            // Cancelling the previous scheduler leaves only the newest token's scheduler able to
            // latch expiry or retry. The swap and the cancel happen under _sync, the same lock
            // TrySetExpiredLatch uses.
            lock (_sync)
            {
                _token = model;
                if (_schedulerCts != null)
                {
                    _schedulerCts.Cancel();
                }
                _schedulerCts = new CancellationTokenSource();
                ct = _schedulerCts.Token;
                IsTokenExpired = false;
                var lifetime = model.ExpireDate - model.IssuedDate;
                // Expiry uses the token's lifetime measured from the local clock, not the server's
                // ExpireDate, so host/server clock or offset differences do not shift it. Example:
                // a 1 h token received at 09:15 local expires at 10:15 local. A non-positive
                // lifetime expires immediately.
                ExpiresAtLocalTime = (lifetime > TimeSpan.Zero)
                    ? Now().Add(lifetime)
                    : Now();
            }

            // A new token starts with a clean suppressed-request history.
            lock (_suppressSync)
            {
                _lastSuppressedNotice = DateTime.MinValue;
                // Interlocked even under the lock, because RaiseRequestSuppressed increments
                // outside it.
                Interlocked.Exchange(ref _suppressedSinceNotice, 0);
            }

            OnTokenSet();

            // Every accepted token counts as one acquisition for the minimum interval and the
            // storm breaker, whether it comes from CreateSession or RefreshSession.
            earliestNextRefresh = ReserveNextRefreshSlot(model.ExpireDate - model.IssuedDate);

            // Never leak a faulted task; a scheduler fault surfaces in diagnostics.
            RunRefreshSchedulerAsync(model, earliestNextRefresh, ct).ContinueWith(
                t => RaiseDiagnostic(AuthDiagnosticLevel.Error,
                    "[AuthSession] Refresh scheduler faulted: "
                    + (t.Exception != null ? t.Exception.GetBaseException().GetType().Name : "Unknown")),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        internal void SetAuthModel(GARTEVIO.ServiceAgent.Model.AuthBaseModel model)
        {
            _auth = model;
        }

        #endregion

        #region Scheduling

        private async Task RunRefreshSchedulerAsync(GARTEVIO.ServiceAgent.Model.AuthTokenModel token, DateTime earliestNextRefresh, CancellationToken ct)
        {
            var lifetime = token.ExpireDate - token.IssuedDate;
            // Example: a 1 h lifetime gives a 6 min margin; 30 min gives 3 min, raised to 5 min;
            // 30 days gives 3 days, lowered to 1 day.
            var margin = TimeSpan.FromTicks((long)(lifetime.Ticks * 0.10));
            if (margin < MinRefreshMargin) margin = MinRefreshMargin;
            if (margin > MaxRefreshMargin) margin = MaxRefreshMargin;

            var now = Now();
            var expiresAt = now + lifetime;
            var refreshAt = expiresAt - margin;
            // Lifetimes of 5 min or less have margin >= lifetime. Example: a 4 min token would
            // refresh 1 min in the past, so it refreshes at expiry instead.
            if (refreshAt <= now) refreshAt = expiresAt; // never schedule in the past

            // The reserved slot pushes the refresh point out when the minimum
            // interval or the circuit breaker applies.
            if (refreshAt < earliestNextRefresh)
            {
                RaiseDiagnostic(AuthDiagnosticLevel.Warn, string.Format(
                    "[AuthSession] Refresh deferred from {0:yyyy-MM-dd HH:mm:ss} to {1:yyyy-MM-dd HH:mm:ss} by the re-authentication rate limit.",
                    refreshAt, earliestNextRefresh));
                refreshAt = earliestNextRefresh;
            }

            RaiseDiagnostic(AuthDiagnosticLevel.Debug, string.Format(
                "[AuthSession] Token accepted. Lifetime {0}; expires (local) {1:yyyy-MM-dd HH:mm:ss}; refresh scheduled for {2:yyyy-MM-dd HH:mm:ss}.",
                lifetime, expiresAt, refreshAt));

            // Wait safely to the scheduled point (chunked, never overflows).
            if (!await WaitUntilAsync(refreshAt, ct).ConfigureAwait(false)) return;

            RaiseDiagnostic(AuthDiagnosticLevel.Warn, "[AuthSession] Refresh point reached; requesting re-authentication.");
            // Subscribers hear this at the refresh point, before actual expiry. IsTokenExpired
            // stays false until expiresAt passes.
            OnTokenExpiredEventOnly();

            // Retry with a bounded, fixed backoff until renewed or cancelled.
            while (!ct.IsCancellationRequested)
            {
                // Latch expiry once the expiry moment has passed; a cancelled
                // scheduler (a newer token was set) leaves the session alone.
                if (!IsTokenExpired && Now() >= expiresAt)
                {
                    // Copied to a local so a concurrent reset of the field cannot null it between
                    // the check and the call.
                    var hook = BeforeLatchTransitionForTests;
                    if (hook != null)
                    {
                        hook();
                    }

                    // The cancellation check is repeated under _sync. A racing SetToken either
                    // cancels first, and the latch is refused, or runs after and clears the latch.
                    if (TrySetExpiredLatch(ct))
                    {
                        RaiseDiagnostic(AuthDiagnosticLevel.Error, "[AuthSession] Token expired before re-authentication succeeded; session is unauthenticated.");
                    }
                    else
                    {
                        // A newer token's scheduler owns the session.
                        return;
                    }
                }

                // Without auto-refresh or a stored auth model, the loop only waits for expiry,
                // latches it, and exits.
                if (!AutoRefreshToken || _auth == null)
                {
                    if (IsTokenExpired) return;
                }
                else
                {
                    // A successful attempt calls SetToken, which cancels ct, so this loop ends at
                    // its next cancellation check.
                    await TryRefreshAsync(ct).ConfigureAwait(false);
                }

                if (ct.IsCancellationRequested) return;
                var backoff = Now() >= expiresAt ? ExpiredRetryBackoff : PreExpiryRetryBackoff;
                if (!await DelaySafeAsync(backoff, ct).ConfigureAwait(false)) return;
            }
        }

        /// <summary>
        /// Single attempt. Skips (does not queue) if a refresh is already in
        /// flight. Catches everything.
        /// </summary>
        private async Task TryRefreshAsync(CancellationToken ct)
        {
            // A zero timeout makes this a non-blocking try: a concurrent attempt is skipped rather
            // than queued.
            if (!await _refreshGate.WaitAsync(TimeSpan.Zero).ConfigureAwait(false)) return;
            try
            {
                // Passing the current AutoRefreshToken keeps CreateSession from overwriting the
                // caller's setting.
                var ok = await AuthenticationFactory.Instance.CreateSession(_auth, autoRefresh: AutoRefreshToken).ConfigureAwait(false);
                if (ok == null || !string.Equals(ok.Status, "Success", StringComparison.OrdinalIgnoreCase))
                {
                    RaiseDiagnostic(AuthDiagnosticLevel.Warn, "[AuthSession] Re-authentication attempt did not succeed; will retry.");
                }
            }
            catch (Exception ex)
            {
                RaiseDiagnostic(AuthDiagnosticLevel.Error, "[AuthSession] Re-authentication attempt threw " + ex.GetType().Name + "; will retry.");
            }
            finally
            {
                // Reached only after the gate was acquired, so each Release matches one successful
                // WaitAsync.
                _refreshGate.Release();
            }
        }

        /// <summary>
        /// Waits until 'until', chunking long waits so no single Delay exceeds
        /// the chunk size. Returns false if cancelled.
        /// </summary>
        private async Task<bool> WaitUntilAsync(DateTime until, CancellationToken ct)
        {
            // The remaining time is recomputed from Now() each chunk. Example: a 30 h wait becomes
            // up to 30 one-hour delays, and a clock jump takes effect within one chunk.
            while (!ct.IsCancellationRequested)
            {
                var remaining = until - Now();
                if (remaining <= TimeSpan.Zero) return true;

                var chunk = remaining < MaxDelayChunk ? remaining : MaxDelayChunk;
                if (!await DelaySafeAsync(chunk, ct).ConfigureAwait(false)) return false;
            }
            return false;
        }

        /// <summary>
        /// Delays, returning false when the session's cancellation fired
        /// (whether it surfaced as OperationCanceledException or
        /// ObjectDisposedException).
        /// </summary>
        private async Task<bool> DelaySafeAsync(TimeSpan delay, CancellationToken ct)
        {
            try
            {
                await Delay(delay, ct).ConfigureAwait(false);
                // A Delay that ignores ct can complete normally after cancellation, so
                // cancellation is checked again.
                return !ct.IsCancellationRequested;
            }
            catch (OperationCanceledException) { return false; }
            catch (ObjectDisposedException) { return false; }
        }

        private void OnTokenSet()
        {
            var handler = TokenSet;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Publishes the TokenExpired event only; does not set IsTokenExpired.
        /// </summary>
        private void OnTokenExpiredEventOnly()
        {
            var handler = TokenExpired;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #endregion

        #region Seams

        /// <summary>
        /// Clock used by all scheduling decisions. Test hook.
        /// </summary>
        internal Func<DateTime> Now = () => DateTime.Now;

        /// <summary>
        /// Delay used by the scheduler. Test hook.
        /// </summary>
        internal Func<TimeSpan, CancellationToken, Task> Delay = (d, ct) => Task.Delay(d, ct);

        #endregion

        #region Duplicate-refresh immunity (CEF-A)

        /// <summary>
        /// Records a token acquisition and returns the earliest moment the next
        /// refresh may happen: pushed out by the minimum re-authentication
        /// interval, by an open storm circuit breaker, and by a lifetime below
        /// <see cref="MinUsableLifetime"/>. The breaker opens for
        /// <see cref="StormCooldown"/> once <see cref="StormThreshold"/>
        /// acquisitions fall within <see cref="StormWindow"/>.
        /// </summary>
        /// <param name="lifetime">The acquired token's lifetime (expiry minus issue).</param>
        private DateTime ReserveNextRefreshSlot(TimeSpan lifetime)
        {
            DateTime earliest;
            string degradedNotice = null;
            string stormNotice = null;

            lock (_rateSync)
            {
                var now = Now();
                earliest = now;

                #region CEF-C: storm circuit breaker

                // Enqueue first, then trim, so the count includes this acquisition. Entries
                // exactly StormWindow old are kept, because the comparison is strict.
                _recentAcceptances.Enqueue(now);
                while (_recentAcceptances.Count > 0
                       && (now - _recentAcceptances.Peek()) > StormWindow)
                {
                    _recentAcceptances.Dequeue();
                }

                // Trips only while the breaker is closed, so acquisitions during the cooldown do
                // not extend it. Clearing the queue restarts the count. Example: acquisitions at
                // 10:00, 10:01, 10:02, 10:03 and 10:04 open the breaker until 10:19.
                if (_recentAcceptances.Count >= StormThreshold && now >= _breakerOpenUntil)
                {
                    _breakerOpenUntil = now + StormCooldown;
                    _recentAcceptances.Clear();
                    stormNotice = string.Format(
                        "[AuthSession] RE-AUTHENTICATION STORM: {0} token acquisitions within {1}. Circuit breaker OPEN until {2:HH:mm:ss} - refreshes deferred until then. Rapid SUCCESSFUL re-issuance is never legitimate; check the host clock, the UTC offset, and the OAuth server's token expiration setting.",
                        StormThreshold, StormWindow, _breakerOpenUntil);
                }

                #endregion

                #region CEF-A: minimum reservation interval

                if (_lastAccepted != DateTime.MinValue)
                {
                    // Example: previous acquisition at 10:00:00 and this one at 10:00:20 give
                    // earliest = 10:01:00.
                    var minNextRefresh = _lastAccepted + MinReauthInterval;
                    if (minNextRefresh > earliest)
                    {
                        degradedNotice = string.Format(
                            "[AuthSession] Token re-acquired {0:F1}s after the previous one, inside the {1} minimum interval; next refresh deferred to {2:HH:mm:ss} (#10948).",
                            (now - _lastAccepted).TotalSeconds, MinReauthInterval, minNextRefresh);
                        earliest = minNextRefresh;
                    }
                }

                #endregion

                // Applies on every acquisition while the breaker is open, not only the one that
                // tripped it.
                if (_breakerOpenUntil > earliest)
                {
                    earliest = _breakerOpenUntil;
                }

                #region CEF-D: minimum usable lifetime

                if (lifetime < MinUsableLifetime)
                {
                    // At most one degraded notice per call; an interval notice takes precedence.
                    if (degradedNotice == null)
                    {
                        degradedNotice = string.Format(
                            "[AuthSession] Token lifetime {0} is below the {1} minimum usable lifetime; refreshes will be held to the {2} minimum interval. Check the OAuth server's token expiration setting.",
                            lifetime, MinUsableLifetime, MinReauthInterval);
                    }
                    // Example: a 90 s token accepted at 10:00:00 cannot refresh before 10:01:00.
                    var minUsable = now + MinReauthInterval;
                    if (minUsable > earliest)
                    {
                        earliest = minUsable;
                    }
                }

                #endregion

                // Stamped after all checks, so the interval is always measured from the previous
                // acquisition.
                _lastAccepted = now;
            }

            #region Notices (outside the monitor)

            // Raised after _rateSync is released, so a slow subscriber never holds up other
            // acquisitions waiting on that lock.
            if (stormNotice != null)
            {
                RaiseDiagnostic(AuthDiagnosticLevel.Error, stormNotice);
            }
            if (degradedNotice != null)
            {
                RaiseDiagnostic(AuthDiagnosticLevel.Error, degradedNotice);
            }

            #endregion

            return earliest;
        }


        /// <summary>
        /// Sets the expired latch under <c>_sync</c>, but only if this
        /// scheduler has not been cancelled by a newer token.
        /// </summary>
        private bool TrySetExpiredLatch(CancellationToken ct)
        {
            lock (_sync)
            {
                if (ct.IsCancellationRequested)
                {
                    return false;
                }
                IsTokenExpired = true;
                return true;
            }
        }

        #endregion

        #region Diagnostics (CEF-G)

        /// <summary>
        /// CEF-E: throttled notice that a request was suppressed. The first
        /// suppression raises immediately; later ones at most once per
        /// <see cref="SuppressedNoticeInterval"/>, carrying the suppressed count.
        /// </summary>
        internal void RaiseRequestSuppressed(string message)
        {
            // Counted before the throttle check, so suppressions that return early carry over to
            // the next notice.
            Interlocked.Increment(ref _suppressedSinceNotice);
            long suppressed;

            lock (_suppressSync)
            {
                var now = Now();
                // Example: suppressions at 10:00:00, 10:00:10, 10:00:30 and 10:01:05 raise a
                // notice at 10:00:00 with a count of 1, then one at 10:01:05 with a count of 3.
                if (_lastSuppressedNotice != DateTime.MinValue
                    && (now - _lastSuppressedNotice) < SuppressedNoticeInterval)
                {
                    return; // count carries to the next notice
                }
                _lastSuppressedNotice = now;
                // Read and reset atomically; an increment racing with this lands in the next
                // notice's count.
                suppressed = Interlocked.Exchange(ref _suppressedSinceNotice, 0);
            }

            RaiseDiagnostic(AuthDiagnosticLevel.Error, string.Format("{0} ({1} request(s) suppressed since the last notice)", message, suppressed));
        }

        /// <summary>A diagnostics subscriber failure must never disturb auth behavior.</summary>
        private void RaiseDiagnostic(AuthDiagnosticLevel level, string message)
        {
            var handler = AuthDiagnostic;
            if (handler == null)
            {
                return;
            }
            try
            {
                // Runs synchronously on the calling thread, which may be the scheduler's.
                handler(this, new AuthDiagnosticEventArgs(level, message));
            }
            catch
            {
                // Diagnostics hook failures must never disturb auth behavior.
            }
        }

        #endregion

        #region TEST HOOKS 

        /// <summary>
        /// Test seam: cancels the scheduler, clears the rate-limit state and
        /// drops the singleton for per-test isolation.
        /// </summary>
        internal static void ResetForTests()
        {
            var existing = _instance;
            if (existing != null)
            {
                lock (existing._sync)
                {
                    if (existing._schedulerCts != null)
                    {
                        existing._schedulerCts.Cancel();
                        existing._schedulerCts = null;
                    }
                }

                lock (existing._rateSync)
                {
                    existing._lastAccepted = DateTime.MinValue;
                    existing._breakerOpenUntil = DateTime.MinValue;
                    existing._recentAcceptances.Clear();
                }
            }

            // The next Instance access builds a fresh session; references to the old one still see
            // the cancelled state.
            _instance = null;
        }

        #endregion
    }
}
