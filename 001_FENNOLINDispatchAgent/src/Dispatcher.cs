/*
 * Runs as a Windows service that drives a remote dispatch API on four timers. A sync tick sends an
 * auto-sync request. A schedule tick queries the schedule, then pulls one job from each of six
 * queues and sends it on. A purge tick fetches items and deletes the listed files under their
 * credentials, and a daily timer purges server logs at a configured time of day. The constructor
 * wires handlers, the certificate callback and authentication; OnStart reads intervals and enables
 * the timers. All calls share one RequestClient, and every handler logs and swallows its own
 * exceptions.
 */
using GARTEVIO.ServiceAgent;
using GARTEVIO.ServiceAgent.Model;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Job;
using FENNOLIN.Entity.Model;
using FENNOLIN.Network.IO;
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Timers;

namespace FENNOLIN.DispatchAgent
{
    public class Dispatcher : ServiceBase
    {
        // ############ ATTRIBUTE ##########
        private string _server = ConfigurationManager.AppSettings["Server"];
        private int _port = Convert.ToInt32(ConfigurationManager.AppSettings["Port"]);
        /// <summary>
        /// These three intervals are in seconds; the defaults of 5 are replaced in OnStart by the
        /// Interval, SyncInterval and PurgeInterval settings.
        /// </summary>
        private int _interval = 5;
        private int _intervalSync = 5;
        private int _intervalPurge = 5;
        /// <summary>
        /// Starts true, so purging only logs until OnStart loads PurgeDebug; while true, RunPurge
        /// counts the items and deletes nothing.
        /// </summary>
        private bool _isDebug = true;
        /// <summary>
        /// Time of day as H, H:M or H:M:S, which OnStart parses into _NextPurgeLogDT.
        /// </summary>
        private string purgeLogStartTime = ConfigurationManager.AppSettings["PurgeLogStartTime"];
        /// <summary>
        /// Next moment the daily log purge is due; CalcPurgeLogInterval moves it forward one day
        /// once it is reached.
        /// </summary>
        private DateTime _NextPurgeLogDT = DateTime.Now;
        /// <summary>
        /// When true, OnStart leaves the purge timer off; the log purge timer is not affected.
        /// </summary>
        private bool _purgeDisable = false;

        private Timer _purgeLogTimer = new Timer();
        private Timer _purgeTimer = new Timer();
        private Timer _scheduleTimer = new Timer();
        private Timer _syncTimer = new Timer();
        /// <summary>
        /// Created once in the constructor and used by every request the timers trigger.
        /// </summary>
        private readonly RequestClient _requestClient;
        /// <summary>
        /// Sent as the Id of every purge-items request.
        /// </summary>
        private const String _debugID = "<DEBUG_ID>";
        /// <summary>
        /// Sent as the Id of every auto-sync request.
        /// </summary>
        private const String _syncID = "<SYNC_ID>";
        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);



        /// <summary>
        /// Authentication credential
        /// </summary>
        private String _clientID = ConfigurationManager.AppSettings.Get("api:client_id");
        /// <summary>
        /// Both values come from the api:client_id and api:client_secret app settings and are
        /// handed to Authenticate for the client-credentials session.
        /// </summary>
        private String _clientSecret = ConfigurationManager.AppSettings.Get("api:client_secret");


        // ############ END ATTRIBUTE ##########

        public Dispatcher()
        {
            // Sets ServiceName to the same name that ProjectInstaller registers.
            InitializeComponent();

            try
            {
                // Handlers are attached here, but no timer is enabled until OnStart sets the
                // intervals, so constructing the service starts no work.
                this._purgeLogTimer.Elapsed += _purgeLogTimer_Elapsed;
                this._purgeTimer.Elapsed += _purgeTimer_Elapsed;
                this._scheduleTimer.Elapsed += _scheduleTimer_Elapsed;
                this._syncTimer.Elapsed += _syncTimer_Elapsed;

                ///Override Server Certificate Validation Callback
                ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(this.ValidateRemoteCertificate);

                this._requestClient = new RequestClient();

                // Authenticate returns as soon as the session request has started; its outcome is
                // handled in a continuation, so failures there never reach this catch.
                Authenticate();
            }
            catch (Exception e)
            {
                // Only the message is logged and construction continues with whatever was set up
                // before the failure.
                log.ErrorFormat("Service initialize error: {0}", e.Message);
            }
        }
        protected override void OnStart(string[] args)
        {
            // Convert turns a missing key into 0 or false, while an unparsable value throws here,
            // outside the try blocks, and makes OnStart fail.
            this._port = Convert.ToInt32(ConfigurationManager.AppSettings["Port"]);
            this._interval = Convert.ToInt32(ConfigurationManager.AppSettings["Interval"]);
            this._intervalSync = Convert.ToInt32(ConfigurationManager.AppSettings["SyncInterval"]);
            this._intervalPurge = Convert.ToInt32(ConfigurationManager.AppSettings["PurgeInterval"]);
            this._isDebug = Convert.ToBoolean(ConfigurationManager.AppSettings["PurgeDebug"]);
            try
            {
                // A missing PurgeDisable reads as false; an unparsable one is logged and also
                // falls back to false, which leaves purging enabled.
                this._purgeDisable = Convert.ToBoolean(ConfigurationManager.AppSettings["PurgeDisable"]);
            }
            catch (Exception oex)
            {
                log.ErrorFormat("Error loading PurgeDebug config. {0}", oex.Message);
                this._purgeDisable = false;
            }

            try
            {
                // Config values are seconds; for example, SyncInterval 30 gives 30,000 ms. A value
                // of 0, which a missing key also produces, makes the Timer.Interval setter throw,
                // and the catch below handles it.
                TimeSpan syncInterval = TimeSpan.FromSeconds(_intervalSync);
                TimeSpan purgeInterval = TimeSpan.FromSeconds(_intervalPurge);
                TimeSpan schedInterval = TimeSpan.FromSeconds(_interval);

                // Interval is set even when purging is disabled, so only Enabled decides whether
                // the purge timer runs.
                this._purgeTimer.Interval = purgeInterval.TotalMilliseconds;
                if (this._purgeDisable)
                {
                    this._purgeTimer.Enabled = false;
                }
                else
                {
                    this._purgeTimer.Enabled = true;
                }
                this._syncTimer.Interval = syncInterval.TotalMilliseconds;
                this._syncTimer.Enabled = true;

                this._scheduleTimer.Interval = schedInterval.TotalMilliseconds;
                this._scheduleTimer.Enabled = true;


                // Example: "02:30" splits into "02" and "30", giving 02:30:00, "3" gives 03:00:00,
                // and an empty setting gives midnight; a missing part and a blank part both count
                // as 0.
                String[] timeArray = this.purgeLogStartTime.Split(new char[] { ':' });
                int hour = string.IsNullOrWhiteSpace(timeArray[0].Trim()) ? 0 : Convert.ToInt32(timeArray[0].Trim());
                int minute = timeArray.Length > 1 ? string.IsNullOrWhiteSpace(timeArray[1].Trim()) ? 0 : Convert.ToInt32(timeArray[1].Trim()) : 0;
                int second = timeArray.Length > 2 ? string.IsNullOrWhiteSpace(timeArray[2].Trim()) ? 0 : Convert.ToInt32(timeArray[2].Trim()) : 0;
                // The time is anchored to today's date; if it has already passed,
                // CalcPurgeLogInterval moves it to tomorrow before the timer is armed.
                this._NextPurgeLogDT = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hour, minute, second);
                // Unlike the other timers, this interval is the time left until _NextPurgeLogDT
                // rather than a fixed period.
                this._purgeLogTimer.Interval = CalcPurgeLogInterval();
                this._purgeLogTimer.Enabled = true;

                // The jobs are registered only after all timer setup in the same try, so any throw
                // above leaves exeJobs null and every schedule tick then fails inside
                // RunDispatchSchedule's catch. Invocation order is email, file, FTP, HTTP,
                // internal, print.
                exeJobs += new ExecuteJobs(JobEmail);
                exeJobs += new ExecuteJobs(JobFile);
                exeJobs += new ExecuteJobs(JobFtp);
                exeJobs += new ExecuteJobs(JobHttp);
                exeJobs += new ExecuteJobs(JobInternal);
                exeJobs += new ExecuteJobs(JobPrint);
            }
            catch (Exception e)
            {
                log.ErrorFormat("Error starting svc. {0}", e.Message);
            }

        }

        /// <summary>
        /// Only the timers are switched off; requests already in flight are not cancelled.
        /// </summary>
        protected override void OnStop()
        {
            this._purgeTimer.Enabled = false;
            this._purgeLogTimer.Enabled = false;
            this._scheduleTimer.Enabled = false;
            this._syncTimer.Enabled = false;
        }
        /// <summary>
        /// Lets code outside the class run the protected OnStart when hosted in a console instead
        /// of by the service control manager.
        /// </summary>
        internal void OnStartConsole(string[] args)
        {
            this.OnStart(args);
        }

        /// <summary>
        /// Multicast delegate that OnStart fills with the six queue jobs; RunDispatchSchedule
        /// invokes it once per schedule tick.
        /// </summary>
        private ExecuteJobs exeJobs;

        #region "   TIMERS  "
        /// <summary>
        /// Stopping first and restarting in finally resets the countdown, so the next tick comes a
        /// full interval after this handler returns, and a throw still leaves the timer running.
        /// </summary>
        private void _syncTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _syncTimer.Stop();
            try
            {
                RunSync();
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Sync timer error: {0}", ex.Message);
            }
            finally
            {
                _syncTimer.Start();
            }
        }

        /// <summary>
        /// This timer is stopped and restarted inside RunDispatchSchedule instead of here, so its
        /// restart waits for the schedule request to complete.
        /// </summary>
        private void _scheduleTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            RunDispatchSchedule();
        }

        private void _purgeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _purgeTimer.Stop();
            try
            {
                this.RunPurge();
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Purge timer error: {0}", ex.Message);
            }
            finally
            {
                _purgeTimer.Start();
            }
        }

        /// <summary>
        /// Runs the daily log purge and recomputes the interval on every firing, because the wait
        /// until the next due time is not a fixed period.
        /// </summary>
        private void _purgeLogTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _purgeLogTimer.Stop();
            try
            {
                this.PurgeLogs();
                // By now _NextPurgeLogDT has been reached, so a day is added; for example, due at
                // 02:00 and reached at 02:00:00.5, it becomes tomorrow's 02:00 and the interval is
                // 86,399,500 ms.
                this._purgeLogTimer.Interval = CalcPurgeLogInterval();
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Purgelog timer error: {0}", ex.Message);
                // On failure the next run is a flat 24 hours later instead of at the configured
                // time of day.
                this._purgeLogTimer.Interval = TimeSpan.FromDays(1.0).TotalMilliseconds;
            }
            finally
            {
                _purgeLogTimer.Start();
            }
        }

        /// <summary>
        /// One schedule cycle sends the schedule query, then starts every queue job. exeJobs.Invoke
        /// calls the async void jobs one after another, each returning at its first await, so the
        /// six queue requests overlap and the timer restart does not wait for them.
        /// </summary>
        private async void RunDispatchSchedule()
        {
            _scheduleTimer.Stop();
            try
            {
                var model = new QueryScheduleRequestModel();

                // The response is only written to the console; the jobs run whatever its status,
                // but a throw here skips them for this tick.
                var response = await this._requestClient.Execute<QueryScheduleRequestModel, ResponseModel<string>>(model, Api.Post.QuerySchedule, RequestType.Put);
                Console.WriteLine("RunDispatchSchedule: {0}-{1}", response.Status, response.Message);

                this.exeJobs.Invoke();
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Schedule timer error: {0}", ex.Message);
            }
            finally
            {
                _scheduleTimer.Start();
            }
        }

        #endregion

        #region "   WEB REQUESTS    "

        /// <summary>
        /// Two drain loops run in turn, first the action-trail purge and then the error-log purge.
        /// Each repeats its request while the server returns Data true and ends on false or on the
        /// first exception; the second loop runs whether or not the first failed.
        /// </summary>
        private async void PurgeLogs()
        {
            /// Purge server error logs
            try
            {
                log.DebugFormat("[PurgeLogs]Start purging actial trail.");
                var flag = true;

                while (flag)
                {
                    var model = new PurgeLogsRequestModel();

                    var response = await this._requestClient.Execute<PurgeLogsRequestModel, ResponseModel<Boolean>>(model, Api.Post.PurgeLogs, RequestType.Put);
                    Console.WriteLine("PurgeLogs: {0}-{1}", response.Status, response.Message);

                    // Data false ends the loop; for example, replies of true, true, false mean
                    // three requests.
                    flag = response.Data;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Purge action trail error: {0}", ex.Message);
            }

            try
            {
                log.DebugFormat("[PurgeLogs]Start purging error logs.");
                var flag = true;

                while (flag)
                {
                    var model = new PurgeErrorLogsRequestModel();

                    var response = await this._requestClient.Execute<PurgeErrorLogsRequestModel, ResponseModel<Boolean>>(model, Api.Post.PurgeErrorLogs, RequestType.Put);
                    Console.WriteLine("PurgeTrails: {0}-{1}", response.Status, response.Message);

                    flag = response.Data;
                }

            }
            catch (Exception ex)
            {
                log.ErrorFormat("Purge error log: {0}", ex.Message);
            }
        }

        /// <summary>
        /// The six Job methods share this fetch-then-send pattern. Each GETs one QJob from its
        /// queue and, if one came back, PUTs it to SendMessage tagged with the matching QJobType. A
        /// null Data means nothing was dequeued and nothing is sent.
        /// </summary>
        private async void JobEmail()
        {
            /// Get E-Mail job
            try
            {
                var model = new EmailQueueRequestModel();
                var qReponse = await this._requestClient.Execute<EmailQueueRequestModel, ResponseModel<QJob>>(model, Api.Get.GetEmailQueue, RequestType.Get);
                Console.WriteLine("EmailJob: {0}-{1} {2}", qReponse.Status, qReponse.Message, qReponse.Data);

                if (qReponse.Data != null)
                {
                    /// Send Mail
                    var sendRequest = new SendMessageRequestModel();
                    sendRequest.Job = qReponse.Data;
                    // Type is sent as the int value of the QJobType, so each Job method must use
                    // the type that matches the queue it read from.
                    sendRequest.Type = (int)QJobType.Email;

                    var hResponse = await this._requestClient.Execute<SendMessageRequestModel, ResponseModel<Boolean>>(sendRequest, Api.Post.SendMessage, RequestType.Put);
                    // Only the status is printed; a failed send is neither retried nor logged
                    // here.
                    Console.WriteLine("Email job state: {0}", hResponse.Status);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Email job error: {0}", ex.Message);
                Console.WriteLine("Email job error: {0}", ex.Message);
            }

        }

        /// <summary>
        /// Same pattern as JobEmail, using the FTP queue and QJobType.Ftp.
        /// </summary>
        private async void JobFtp()
        {
            /// Get Ftp job
            try
            {
                var model = new FtpQueueRequestModel();
                var qReponse = await this._requestClient.Execute<FtpQueueRequestModel, ResponseModel<QJob>>(model, Api.Get.GetFtpQueue, RequestType.Get);
                Console.WriteLine("FTPJob: {0}-{1} {2}", qReponse.Status, qReponse.Message, qReponse.Data);

                if (qReponse.Data != null)
                {
                    /// Send Ftp
                    var sendRequest = new SendMessageRequestModel();
                    sendRequest.Job = qReponse.Data;
                    sendRequest.Type = (int)QJobType.Ftp;

                    var hResponse = await this._requestClient.Execute<SendMessageRequestModel, ResponseModel<Boolean>>(sendRequest, Api.Post.SendMessage, RequestType.Put);
                    Console.WriteLine("FTP job state: {0}", hResponse.Status);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("FTP job error: {0}", ex.Message);
                Console.WriteLine("FTP job error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Same pattern, using the HTTP queue and QJobType.Http.
        /// </summary>
        private async void JobHttp()
        {
            /// Get HTTP job
            try
            {
                var model = new HttpQueueRequestModel();
                var qReponse = await this._requestClient.Execute<HttpQueueRequestModel, ResponseModel<QJob>>(model, Api.Get.GetHttpQueue, RequestType.Get);
                Console.WriteLine("HttpJob: {0}-{1} {2}", qReponse.Status, qReponse.Message, qReponse.Data);

                if (qReponse.Data != null)
                {
                    /// Send HTTP
                    var sendRequest = new SendMessageRequestModel();
                    sendRequest.Job = qReponse.Data;
                    sendRequest.Type = (int)QJobType.Http;

                    var hResponse = await this._requestClient.Execute<SendMessageRequestModel, ResponseModel<Boolean>>(sendRequest, Api.Post.SendMessage, RequestType.Put);
                    Console.WriteLine("HTTP job state: {0}", hResponse.Status);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("HTTP job error: {0}", ex.Message);
                Console.WriteLine("HTTP job error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Same pattern, using the file queue and QJobType.File.
        /// </summary>
        private async void JobFile()
        {
            ///Get File Job
            try
            {

                var model = new FileQueueRequestModel();
                var qReponse = await this._requestClient.Execute<FileQueueRequestModel, ResponseModel<QJob>>(model, Api.Get.GetFileQueue, RequestType.Get);
                Console.WriteLine("FileJob: {0}-{1} {2}", qReponse.Status, qReponse.Message, qReponse.Data);

                if (qReponse.Data != null)
                {
                    ///Send File
                    var sendRequest = new SendMessageRequestModel();
                    sendRequest.Job = qReponse.Data;
                    sendRequest.Type = (int)QJobType.File;

                    var hResponse = await this._requestClient.Execute<SendMessageRequestModel, ResponseModel<Boolean>>(sendRequest, Api.Post.SendMessage, RequestType.Put);
                    Console.WriteLine("File job state: {0}", hResponse.Status);
                }

            }
            catch (Exception ex)
            {
                log.ErrorFormat("File job error: {0}", ex.Message);
                Console.WriteLine("File job error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Same pattern, using the print queue and QJobType.Print.
        /// </summary>
        private async void JobPrint()
        {
            /// Get Print job
            try
            {
                var model = new PrintQueueRequestModel();
                var qReponse = await this._requestClient.Execute<PrintQueueRequestModel, ResponseModel<QJob>>(model, Api.Get.GetPrintQueue, RequestType.Get);
                Console.WriteLine("PrintJob: {0}-{1} {2}", qReponse.Status, qReponse.Message, qReponse.Data);

                if (qReponse.Data != null)
                {
                    /// Send Print
                    var sendRequest = new SendMessageRequestModel();
                    sendRequest.Job = qReponse.Data;
                    sendRequest.Type = (int)QJobType.Print;

                    var hResponse = await this._requestClient.Execute<SendMessageRequestModel, ResponseModel<Boolean>>(sendRequest, Api.Post.SendMessage, RequestType.Put);
                    Console.WriteLine("Print job state: {0}", hResponse.Status);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Print job error: {0}", ex.Message);
                Console.WriteLine("Print job error: {0}", ex.Message);
            }
        }
        /// <summary>
        /// Same pattern, using the internal queue and QJobType.Internal.
        /// </summary>
        private async void JobInternal()
        {
            /// Get Internal Process job
            try
            {
                var model = new InternalQueueRequestModel();
                var qReponse = await this._requestClient.Execute<InternalQueueRequestModel, ResponseModel<QJob>>(model, Api.Get.GetInternalQueue, RequestType.Get);
                Console.WriteLine("InternalJob: {0}-{1} {2}", qReponse.Status, qReponse.Message, qReponse.Data);

                if (qReponse.Data != null)
                {
                    /// Send Internal
                    var sendRequest = new SendMessageRequestModel();
                    sendRequest.Job = qReponse.Data;
                    sendRequest.Type = (int)QJobType.Internal;

                    var hResponse = await this._requestClient.Execute<SendMessageRequestModel, ResponseModel<Boolean>>(sendRequest, Api.Post.SendMessage, RequestType.Put);
                    Console.WriteLine("Internal job state: {0}", hResponse.Status);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Internal job error: {0}", ex.Message);
                Console.WriteLine("Internal job error: {0}", ex.Message);
            }
        }

        #endregion

        #region "   UTILS   "

        /// <summary>
        /// Returns true only when SslPolicyErrors is None; a name mismatch, a chain error or a
        /// missing certificate makes the handshake fail.
        /// </summary>
        private bool ValidateRemoteCertificate(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Returns the milliseconds until _NextPurgeLogDT, first moving it forward a day if that
        /// moment is now or past. Example: due today at 02:00 and now 14:30, it becomes tomorrow's
        /// 02:00 and the result is 41,400,000 ms (11.5 h); at 01:00 the date stays and the result
        /// is 3,600,000 ms.
        /// </summary>
        private Double CalcPurgeLogInterval()
        {
            Double interval = 0.0;
            int flag = DateTime.Compare(DateTime.Now, _NextPurgeLogDT);
            log.DebugFormat("nextPurgeLogDt(1): {0}", _NextPurgeLogDT);
            log.DebugFormat("Compare: {0}", flag);
            if (flag >= 0)
            {
                // One day is enough because OnStart anchors the date to today, and each later call
                // moves it forward from the due time just reached.
                this._NextPurgeLogDT = this._NextPurgeLogDT.AddDays(1);
            }
            log.DebugFormat("nextPurgeLogDt: {0}", _NextPurgeLogDT);
            log.DebugFormat("currentDt: {0}", DateTime.Now);

            // Calculate interval
            interval = (_NextPurgeLogDT - DateTime.Now).TotalMilliseconds;
            log.DebugFormat("interval: {0}", interval);

            return interval;
        }

        /// <summary>
        /// Subscribes to the shared token events and starts a client-credentials session without
        /// awaiting it, so this returns before authentication finishes.
        /// </summary>
        private void Authenticate()
        {
            // AuthContextSession.Instance is shared, so each call to Authenticate adds another
            // pair of handlers; it is called once, from the constructor.
            AuthContextSession.Instance.TokenSet += Instance_TokenSet;
            AuthContextSession.Instance.TokenExpired += Instance_TokenExpired;

            var rModel = new AuthClientCredentialModel();
            rModel.ClientId = this._clientID;
            rModel.ClientSecret = this._clientSecret;

            // The secret is written as a fixed mask, so its value never reaches the log.
            log.DebugFormat("clientid:{0} | clientsecret:{1} | url:{2}", rModel.ClientId, "******", rModel.GrantType);

            // The continuation prints the token on success and throws otherwise; those exceptions
            // stay in the task that ContinueWith returns, which nothing awaits, so they are not
            // logged.
            AuthenticationFactory.Instance.CreateSession(rModel, true).ContinueWith((Task<ResponseModel<Object>> model) =>
            {
                if (model.IsCompleted)
                {
                    if (model.Result.IsSuccess() && AuthContextSession.Instance.HasToken)
                    {
                        Console.WriteLine(AuthContextSession.Instance.Token.Token);
                    }
                    else
                    {
                        throw new Exception("Unable to connect to OAuth server");
                    }
                }
                else
                {
                    throw new Exception("Authentication incomplete.");
                }
            });

        }

        /// <summary>
        /// Only logs and prints; nothing here requests a new token.
        /// </summary>
        private void Instance_TokenExpired(object sender, EventArgs e)
        {
            log.DebugFormat("Token expires.");
            Console.WriteLine("token expires...");
        }

        private void Instance_TokenSet(object sender, EventArgs e)
        {
            log.DebugFormat("Token setup.");
            Console.WriteLine("token setup.");
        }

        #endregion

        #region "   REST    "
        /// <summary>
        /// Asks the server for purge items and, outside debug mode, deletes each listed file. Each
        /// item is a string of the form path|user|pwd; for example, "D:\out\a.pdf|DOM\svc|pw" gives
        /// path D:\out\a.pdf, user DOM\svc and password pw.
        /// </summary>
        private async void RunPurge()
        {
            this._purgeTimer.Stop();
            try
            {
                var requestModel = new PurgeItemsRequestModel();
                requestModel.Debug = this._isDebug;
                // Debug travels with the request, and the same flag decides below whether the
                // listed items are deleted or only counted.
                requestModel.Id = _debugID;

                var response = await this._requestClient.Execute<PurgeItemsRequestModel, ResponseModel<ArrayList>>(requestModel, Api.Post.PurgeItems, RequestType.Put);
                Console.WriteLine("RunPurge: {0}-{1} {2}", response.Status, response.Message, response.Data != null ? response.Data.Count : 0);
                if (response.Data != null)
                {
                    if (this._isDebug)
                    {
                        log.DebugFormat("[PurgeDebug]Get purge items completed. Total items:{0}", response.Data.Count);
                    }
                    else
                    {
                        log.DebugFormat("[Purge]Total items to purge: {0}", response.Data.Count);
                        // Items are deleted one at a time in list order; PurgeItems catches its
                        // own errors, so one failed delete does not stop the rest.
                        foreach (var item in response.Data)
                        {
                            // Fields past the third are dropped, so a '|' inside the password cuts
                            // it short. Fewer than three fields throws IndexOutOfRangeException,
                            // which the catch below handles, and the remaining items are skipped
                            // for this tick.
                            String[] array = item.ToString().Split(new char[] { '|' });
                            String path = array[0].ToString();
                            String user = array[1].ToString();
                            String pwd = array[2].ToString();
                            this.PurgeItems(path, user, pwd);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("Purge Interval error: {0}", e.Message);
                Console.WriteLine("Purge error: {0}", e.Message);

            }
        }
        /// <summary>
        /// Deletes one file under the given account, or in debug mode only logs the path. A user
        /// such as DOM\svc is split into domain DOM and user svc, and without a backslash the
        /// domain stays empty. Errors are logged with the path and not rethrown.
        /// </summary>
        private void PurgeItems(string path, string user, string pwd)
        {

            String domain = String.Empty;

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
                        domain = user.Split(new char[] { '\\' })[0];
                        // Only the first two backslash-separated parts are used; for example,
                        // A\B\C gives domain A and user B.
                        user = user.Split(new char[] { '\\' })[1];
                    }

                    // The FileManager is disposed when the block ends, after the delete, and the
                    // delete's result is logged as the purge state.
                    using (var mgr = new FileManager(user, domain, pwd))
                    {
                        var state = mgr.DeleteFile(path);

                        log.InfoFormat("[Purge]File purge: {0}", state);
                    }
                }

            }
            catch (Exception ex)
            {
                log.ErrorFormat("PurgeItems: {0} at file: {1}", ex.Message, path);
                Console.WriteLine("PurgeItems: {0} at file: {1}", ex.Message, path);
            }
        }

        /// <summary>
        /// Sends an auto-sync request carrying _syncID. Unlike the other calls, the reply is read
        /// as an HttpResponseDetail, and only its status, error text and content are printed.
        /// </summary>
        private async void RunSync()
        {
            try
            {
                var requestModel = new AutoSyncRequestModel();
                requestModel.Id = _syncID;
                var response = await this._requestClient.Execute<AutoSyncRequestModel, HttpResponseDetail>(requestModel, Api.Post.AutoSync, RequestType.Put);

                Console.WriteLine("RunSync: {0}-{1} {2}", response.StatusDescription, response.ErrorMessage, response.Content);
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Sync timer error: {0}", ex.Message);
            }
        }

        #endregion



        #region    InitializeComponent
        /// <summary>
        /// Designer container that stays null here, so Dispose only passes through to ServiceBase.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The name set here must stay equal to ProjectInstaller's ServiceName,
        /// FENNOLIN.DispatchAgent.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // Dispatcher
            // 
            this.ServiceName = "FENNOLIN.DispatchAgent";
        }
        #endregion
    }
}
