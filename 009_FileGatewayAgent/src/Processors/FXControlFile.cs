/*
 * Reads a colon-delimited control file describing a fax job into a shared GatewayObject, uploading
 * each referenced attachment as soon as its line is read. It then authenticates the named user and
 * submits the job through APIWork. The control file and its attachments are moved into an
 * exception, unauthorised or complete folder, chosen by the text SendFax returns. All state sits
 * in static fields that GWControlFile and ParseCtlFile reset on each call under one lock, so
 * parsing, address assignment and sending must run in that order inside a single locked call. Any
 * exception moves the control file and the attachments recorded so far to the exception directory.
 */
using FENNOLIN.Entity.Api;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace FileGatewayAgent.Processors
{
    /// <summary>
    /// Holds no per-instance state; every member works on the static fields below, so only one
    /// control file can be in progress at a time.
    /// </summary>
    public static class FXControlFile
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Replaced on every GWControlFile call and read by Upload, AssignAddresses, SendFax and
        /// ValidateControlFileUser; the catch block in GWControlFile also reads it, even when the
        /// failure came before the assignment.
        /// </summary>
        private static fConfig _configuration = new fConfig();
        /// <summary>
        /// Job under construction; AssignCtlObject fills it line by line, and the error handlers
        /// read its AttachmentFile list to know which files to move.
        /// </summary>
        private static GatewayObject _objCtl = new GatewayObject();
        /// <summary>
        /// Serializes whole runs of GWControlFile, because all job state is static and shared
        /// between calls.
        /// </summary>
        private static object thisLock = new object();

        /// <summary>
        /// Entry point for one control file: installs certificate validation, stores the
        /// configuration, then parses, sends and files everything; failures are turned into file
        /// moves plus HandleException rather than propagated.
        /// </summary>
        public static void GWControlFile(string ctlFilePath, fConfig config)
        {
            // Held for the whole run, including network calls and file moves, so a second caller
            // waits until the first file is fully routed.
            lock (thisLock)
            {
                try
                {
                    // Sets the process-wide callback only when none exists, so a callback
                    // installed elsewhere is kept.
                    if (ServicePointManager.ServerCertificateValidationCallback == null)
                    {
                        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(Helper.ValidateRemoteCertificate);
                    }
                    // Must be stored before parsing, because Upload and AssignAddresses read it
                    // while lines are being processed.
                    _configuration = config;
                    ParseCtlFile(ctlFilePath);
                }
                catch (Exception e)
                {
                    log.ErrorFormat("Error loading Control File. {0}", e.Message);
                    Console.WriteLine("Error loading Control File. {0}", e.Message);
                    // The control file goes straight into the exception directory, with no date
                    // subfolder, keeping its own file name.
                    string srcFileMove = Helper.MoveFile(ctlFilePath, _configuration.ExceptionDirectory + "\\" + Path.GetFileName(ctlFilePath));
                    for (int i = 0; i < _objCtl.AttachmentFile.Count; i++)
                    {
                        string objFilePath = string.Empty;
                        string currentFile = _objCtl.AttachmentFile[i].ToString();
                        // A name counts as relative unless ":\" appears at index 1 or later;
                        // "doc.pdf" gives -1 and is looked up in the inbox, while "C:\in\doc.pdf"
                        // gives 1 and is used as is. Unlike the checks in ParseCtlFile, a
                        // backslash alone does not make the path absolute here.
                        if (currentFile.IndexOf(":\\") < 1)
                        {
                            objFilePath = _configuration.InboxDirectory + "\\" + currentFile;
                        }
                        else
                        {
                            objFilePath = currentFile;
                        }
                        Helper.MoveFile(objFilePath, _configuration.ExceptionDirectory + "\\" + Path.GetFileName(objFilePath));

                    }
                    // Receives the path returned for the moved control file, not for any
                    // attachment.
                    Helper.HandleException(e, srcFileMove);
                }
            }
        }

        /// <summary>
        /// Resets job state, reads every non-blank line into _objCtl, sends the job, then moves the
        /// control file and attachments into a folder chosen by SendFax's result text.
        /// </summary>
        private static void ParseCtlFile(string ctlFilePath)
        {
            _objCtl = new GatewayObject();
            // Cleared so that a nocover line from the previous control file does not carry over
            // into this one.
            _cpSet = false;
            
            lock (_objCtl)
            {
                using (StreamReader objFileReader = new StreamReader(ctlFilePath))
                {
                    string line = string.Empty;
                    while ((line = objFileReader.ReadLine()) != null)
                    {
                        log.DebugFormat("Read: {0}", line);
                        if (!String.IsNullOrWhiteSpace(line))
                        {
                            // Splitting on ':' with RemoveEmptyEntries drops every colon from
                            // values, so AssignCtlObject rejoins them; "subject:Re: Hi" gives
                            // ["subject", "Re", " Hi"], and "notes:" gives just ["notes"]. Keys
                            // are matched case-sensitively and must not carry leading spaces.
                            AssignCtlObject(line.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries));
                        }
                    }
                    objFileReader.Close();
                }
            }

            // Routing depends only on the returned text: a prefix of "Error" goes to the exception
            // folder, "Authorization Failed" to the unauthorised folder, and anything else counts
            // as success.
            var sendRes = SendFax();

            if (sendRes.StartsWith("Error", StringComparison.InvariantCultureIgnoreCase))
            {
                string srcFileMove = string.Empty;
                // Failed jobs go into a date-stamped subfolder of the exception directory, created
                // first so the moves have a target.
                string errorPath = _configuration.ExceptionDirectory + @"\" + DateTime.Now.ToString("yyMdMd");
                Helper.CreateWorkDirectory(errorPath);
                Helper.MoveFile(ctlFilePath, errorPath + "\\" + Path.GetFileName(ctlFilePath));
                for (int i = 0; i < _objCtl.AttachmentFile.Count; i++)
                {
                    string actualFile = _objCtl.AttachmentFile[i];
                    string objFilePath = string.Empty;
                    // Here a name is taken as inbox-relative only if it has neither a drive
                    // separator nor any backslash.
                    if (actualFile.IndexOf(":\\") < 1 && actualFile.IndexOf(@"\") < 0)
                    {
                        objFilePath = _configuration.InboxDirectory + "\\" + actualFile;
                    }
                    else
                    {
                        objFilePath = actualFile;
                    }
                    // After the loop this holds the result of the last attachment move, or stays
                    // empty when there are no attachments; that value is what HandleException
                    // receives.
                    srcFileMove = Helper.MoveFile(objFilePath, errorPath + @"\" + Path.GetFileName(objFilePath));
                }
                // Wraps the send error text so the exception message matches what SendFax
                // reported.
                Helper.HandleException(new Exception(sendRes), srcFileMove);
                return;
            }
            else if (sendRes.StartsWith("Authorization Failed", StringComparison.InvariantCultureIgnoreCase))
            {
                //handle authotrization error & move file
                string srcFileMove = string.Empty;
                // Authorization failures are kept apart from other errors in a date-stamped
                // subfolder of the unauthorised directory.
                string unauthPath = _configuration.UnauthorisedDirectory + @"\" + DateTime.Now.ToString("yyMdMd");
                Helper.CreateWorkDirectory(unauthPath);

                Helper.MoveFile(ctlFilePath, unauthPath + "\\" + Path.GetFileName(ctlFilePath));
                for (int i = 0; i < _objCtl.AttachmentFile.Count; i++)
                {
                    string actualFile = _objCtl.AttachmentFile[i];
                    string objFilePath = string.Empty;
                    if (actualFile.IndexOf(":\\") < 1 && actualFile.IndexOf(@"\") < 0)
                    {
                        objFilePath = _configuration.InboxDirectory + "\\" + actualFile;
                    }
                    else
                    {
                        objFilePath = actualFile;
                    }
                    srcFileMove = Helper.MoveFile(objFilePath, unauthPath + "\\" + Path.GetFileName(objFilePath));
                }
                // Reports a fixed message instead of the text SendFax returned.
                Helper.HandleException(new Exception("Unauthorized: Invalid user/password"), srcFileMove);
            }
            else
            {
                string srcFileMove = string.Empty;
                // Successful jobs go into a subfolder named with the eight-digit year, month and
                // day.
                string completePath = _configuration.CompleteDirectory + @"\" + DateTime.Now.ToString("yyyyMMdd");
                Helper.CreateWorkDirectory(completePath);
                Helper.MoveFile(ctlFilePath, completePath + "\\" + Path.GetFileName(ctlFilePath));
                for (int i = 0; i < _objCtl.AttachmentFile.Count; i++)
                {
                    string objFilePath = string.Empty;
                    string currentFile = _objCtl.AttachmentFile[i].ToString();
                    if (currentFile.IndexOf(":\\") < 1 && currentFile.IndexOf(@"\") < 0)
                    {
                        objFilePath = _configuration.InboxDirectory + "\\" + currentFile;
                    }
                    else
                    {
                        objFilePath = currentFile;
                    }
                    // A failed attachment move is retried once after a 350 ms pause; if the second
                    // attempt also throws, the exception reaches GWControlFile's handler.
                    try
                    {
                        Helper.MoveFile(objFilePath, completePath + "\\" + Path.GetFileName(objFilePath));
                    }
                    catch (Exception ex)
                    {
                        log.Error("Move attachment error[126]: " + objFilePath + " " + ex.Message);
                        Thread.Sleep(350);
                        Helper.MoveFile(objFilePath, completePath + "\\" + Path.GetFileName(objFilePath));
                    }
                }
            }
        }

        /// <summary>
        /// Maps one split control line onto _objCtl; v[0] is the key and the rest is the value.
        /// When v has more than two parts the parts are rejoined with ':'; "subject:Re: Hi" builds
        /// "Re:" + " Hi:" and trims the tail to "Re: Hi". Rejoined values are not
        /// whitespace-trimmed, and "a::b" comes back as "a:b" because empty parts were dropped.
        /// </summary>
        private static void AssignCtlObject(string[] v)
        {
            string CtlKey = v[0].ToString();

            switch (CtlKey)
            {
                case "subject":
                    if (v.Length > 2)
                    {
                        string strval = string.Empty;
                        for (int i = 1; i < v.Length; i++)
                        {
                            strval = strval + v[i].ToString() + ":";
                        }
                        _objCtl.Subject = strval.TrimEnd(':');
                    }
                    else
                    {
                        // A bare "subject" line has no v[1]; the IndexOutOfRangeException is
                        // caught and the subject set empty, so this key alone never aborts the
                        // file.
                        try
                        {
                            _objCtl.Subject = v[1].ToString().Trim();
                        }
                        catch (Exception ex)
                        {
                            log.ErrorFormat("Subject not found. Set to empty value. {0}", ex.Message);
                            _objCtl.Subject = string.Empty;
                        }
                    }
                    break;
                case "notes":
                    if (v.Length > 2)
                    {
                        string strval = string.Empty;
                        for (int i = 1; i < v.Length; i++)
                        {
                            strval = strval + v[i].ToString() + ":";
                        }
                        _objCtl.Notes = strval.TrimEnd(':');
                    }
                    else
                    {
                        _objCtl.Notes = v.Length > 1 ? v[1].ToString().Trim() : string.Empty;
                    }
                    break;
                case "trackingKey":
                    if (v.Length > 2)
                    {
                        string strval = string.Empty;
                        for (int i = 1; i < v.Length; i++)
                        {
                            strval = strval + v[i].ToString() + ":";
                        }
                        _objCtl.TrackingKeys.Add(strval.TrimEnd(':'));
                    }
                    else
                    {
                        // A trackingKey line with no value throws here and aborts the whole file,
                        // unlike trackingValue, which stores an empty string.
                        _objCtl.TrackingKeys.Add(v[1].ToString().Trim());
                    }
                    break;
                case "trackingValue":
                    if (v.Length > 2)
                    {
                        string strval = string.Empty;
                        for (int i = 1; i < v.Length; i++)
                        {
                            strval = strval + v[i].ToString() + ":";
                        }
                        _objCtl.TrackingValues.Add(strval.TrimEnd(':'));
                    }
                    else
                    {
                        _objCtl.TrackingValues.Add(v.Length > 1 ? v[1].ToString().Trim() : string.Empty);
                    }
                    break;
                case "priority":
                    // A non-numeric or missing value throws and aborts the file.
                    _objCtl.Priority = Convert.ToInt32(v[1]);
                    break;
                case "senderName":
                    if (v.Length > 2)
                    {
                        string strval = string.Empty;
                        for (int i = 1; i < v.Length; i++)
                        {
                            strval = strval + v[i].ToString() + ":";
                        }
                        _objCtl.SenderName = strval.TrimEnd(':');
                    }
                    else
                    {
                        _objCtl.SenderName = v.Length > 1 ? v[1].ToString().Trim() : string.Empty;
                    }
                    break;
                case "senderCompany":
                    if (v.Length > 2)
                    {
                        string strval = string.Empty;
                        for (int i = 1; i < v.Length; i++)
                        {
                            strval = strval + v[i].ToString() + ":";
                        }
                        _objCtl.SenderCompany = strval.TrimEnd(':');
                    }
                    else
                    {
                        _objCtl.SenderCompany = v.Length > 1 ? v[1].ToString().Trim() : string.Empty;
                    }
                    break;
                case "senderAddress":
                    // Only the first part after the key is kept, so any text after a second colon
                    // is dropped.
                    _objCtl.SenderAddress = v.Length > 1 ? v[1].ToString().Trim() : string.Empty;
                    break;
                case "billingCode":
                    if (v.Length > 2)
                    {
                        string strval = string.Empty;
                        for (int i = 1; i < v.Length; i++)
                        {
                            strval = strval + v[i].ToString() + ":";
                        }
                        _objCtl.BillingCode = strval.Trim(':');
                    }
                    else
                    {
                        _objCtl.BillingCode = v.Length > 1 ? v[1].ToString().Trim() : string.Empty;
                    }
                    break;
                case "coverPageName":
                    // Adds the cover page to FileName with IsDocMerge true and an empty FileGuid,
                    // keeping those lists index-aligned with real attachments. It is not added to
                    // AttachmentFile, so it is never moved.
                    _objCtl.CoverPageName = v[1].ToString().Trim();
                    _objCtl.FileName.Add(_objCtl.CoverPageName);
                    _objCtl.IsDocMerge.Add(true);
                    _objCtl.FileGuid.Add(String.Empty);
                    break;
                case "nocover":
                    _cpSet = true;
                    // The value is parsed as an integer: 0 becomes false and any other number
                    // true. Setting _cpSet lets SendFax use this value instead of the configured
                    // default.
                    _objCtl.NoCover = Convert.ToBoolean(int.Parse(v[1].ToString()));
                    break;
                case "recipientName":
                    if (v.Length > 2)
                    {
                        string strval = string.Empty;
                        for (int i = 1; i < v.Length; i++)
                        {
                            strval = strval + v[i].ToString() + ":";
                        }
                        _objCtl.RecipientName.Add(strval.TrimEnd(':'));
                    }
                    else
                    {
                        _objCtl.RecipientName.Add(v.Length > 1 ? v[1].ToString().Trim() : string.Empty);
                    }
                    break;
                case "recipientCompany":
                    if (v.Length > 2)
                    {
                        string strval = string.Empty;
                        for (int i = 1; i < v.Length; i++)
                        {
                            strval = strval + v[i].ToString() + ":";
                        }
                        _objCtl.RecipientCompany.Add(strval.TrimEnd(':'));
                    }
                    else
                    {
                        _objCtl.RecipientCompany.Add(v.Length > 1 ? v[1].ToString().Trim() : string.Empty);
                    }
                    break;
                case "recipientAddress":
                    // Only v[1] is used, so an address containing a colon is cut at that colon.
                    AssignAddresses(v[1].ToString().Trim());
                    break;
                case "filename":
                    string srcFile = string.Empty;
                    if (v.Length > 2)
                    {
                        // A drive-letter path is split at its colon, so "filename:C:\in\a.pdf"
                        // gives "C" and "\in\a.pdf", which are rejoined here to "C:\in\a.pdf".
                        // Parts after v[2] are ignored.
                        srcFile = v[1].ToString() + ":" + v[2].ToString();
                    }
                    else
                    {
                        srcFile = v[1].ToString().Trim();
                    }
                    // Uploading happens during parsing; if it throws, this file is never added to
                    // AttachmentFile and so is not moved by GWControlFile's handler.
                    string uploadFileName = Upload(srcFile);
                    _objCtl.AttachmentFile.Add(srcFile);
                    _objCtl.FileName.Add(uploadFileName);
                    // The server-side file name without its extension serves as the GUID, keeping
                    // FileName, FileGuid and IsDocMerge the same length.
                    _objCtl.FileGuid.Add(Path.GetFileNameWithoutExtension(uploadFileName));
                    _objCtl.IsDocMerge.Add(false);
                    break;
                case "notification":
                    // Each notification address gets a matching pair of flags, keeping the three
                    // lists parallel.
                    _objCtl.Notification.Add(v[1].ToString().Trim());
                    _objCtl.MSFNotification.Add(false);
                    _objCtl.MSSNotification.Add(true);
                    break;
                case "userName":
                    _objCtl.Username = v[1].ToString().Trim();
                    break;
                case "schedule":
                    if (v.Length > 2)
                    {
                        string strval = string.Empty;
                        for (int i = 1; i < v.Length; i++)
                        {
                            strval = strval + v[i].ToString() + ":";
                        }
                        _objCtl.ScheduleDate = strval.TrimEnd(':');
                        log.Debug("Schedule date value: " + _objCtl.ScheduleDate);
                    }
                    else
                        _objCtl.ScheduleDate = v.Length > 1 ? v[1].ToString().Trim() : string.Empty;
                    break;
                // Unknown or misspelled keys are ignored without logging.
                default:
                    break;
            }
        }

        /// <summary>
        /// RecipientAddress and IsRaw grow on every call, but IsEmail grows only for non-printer
        /// addresses, so IsEmail is shorter than RecipientAddress when any address starts with
        /// "[PRINTER]".
        /// </summary>
        private static void AssignAddresses(string addr)
        {
            _objCtl.RecipientAddress.Add(addr);
            _objCtl.IsRaw.Add(_configuration.IsRaw);
            if (Helper.IsEmail(addr))
            {
                _objCtl.IsEmail.Add(true);
            }
            else if (addr.StartsWith("[PRINTER]"))
            {
                //do nothing
            }
            else
            {
                _objCtl.IsEmail.Add(false);
            }

        }

        /// <summary>
        /// True only when the current control file contained a nocover line; SendFax uses it to
        /// decide whether the configured default applies.
        /// </summary>
        private static bool _cpSet = false;

        /// <summary>
        /// Checks the user, settles the cover-page flag, validates the list counts, then sends, and
        /// reports the outcome as text that ParseCtlFile routes on.
        /// </summary>
        private static string SendFax()
        {
            string retval = string.Empty;

            // Authentication runs first, so the API is called even when the tracking-count check
            // below then returns an error.
            long valid = ValidateControlFileUser(_objCtl.Username);

            bool incCover = _configuration.InclSenderCoverPage;
            // Inverts the parsed value: nocover:1 sets NoCover true, which makes incCover false.
            // Without a nocover line the configured InclSenderCoverPage is used.
            if (_cpSet)
            {
                if (_objCtl.NoCover == false)
                {
                    incCover = true;
                }

                if (_objCtl.NoCover)
                {
                    incCover = false;
                }
            }

            // From here on NoCover holds the include-cover decision, not the value read from the
            // file.
            _objCtl.NoCover = incCover;

            // Tracking keys and values are paired by index, so unequal counts are rejected with
            // text starting "Error", which sends the files to the exception folder.
            if (_objCtl.TrackingKeys.Count != _objCtl.TrackingValues.Count)
            {
                return "Error: Missing 'trackingKey' or 'trackingValue'. Please check the control file.";
            }

            // Pads the company list with empty strings up to the address count; three addresses
            // and one company adds two empties. Longer lists are left unchanged, and the same
            // padding follows for names.
            if (_objCtl.RecipientCompany.Count < _objCtl.RecipientAddress.Count)
            {
                int empties = _objCtl.RecipientAddress.Count - _objCtl.RecipientCompany.Count;
                for (int i = 0; i < empties; i++)
                {
                    _objCtl.RecipientCompany.Add(String.Empty);
                }
            }

            if (_objCtl.RecipientName.Count < _objCtl.RecipientAddress.Count)
            {
                int empties = _objCtl.RecipientAddress.Count - _objCtl.RecipientName.Count;
                for (int i = 0; i < empties; i++)
                {
                    _objCtl.RecipientName.Add(String.Empty);
                }
            }

            // Only results above 3 count as an authenticated account; -1 from a failed lookup and
            // the values 0 to 3 all fall into the authorization-failure branch.
            if (valid > 3)
            {
                // The username sent to the API is replaced by the numeric account value from
                // authentication.
                _objCtl.Username = valid.ToString();
                // Blocks on Result, so the send runs synchronously while thisLock is held.
                Task<ResponseModel<string>> result = new APIWork().Send(_objCtl);
                if (result.Result.Status.Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {
                    retval = result.Result.Message;
                }
                else
                {
                    // The "Error: " prefix is what makes ParseCtlFile route this job to the
                    // exception folder.
                    retval = "Error: " + result.Result.Message;
                }
            }
            else
            {
                // Begins with "Authorization Failed", which ParseCtlFile matches
                // case-insensitively to choose the unauthorised folder.
                retval = "Authorization Failed. Check the username or account status.";
            }

            return retval;
        }

        /// <summary>
        /// Returns the Authenticate result as a number, or -1 when no username is given and
        /// anonymous use is off, or when the first call throws.
        /// </summary>
        private static long ValidateControlFileUser(string username)
        {
            long res = -1;
            try
            {
                if (string.IsNullOrEmpty(username))
                {
                    if (_configuration.AllowAnonymousUser)
                    {
                        username = _configuration.DefaultUsername;
                        res = Convert.ToInt64(new APIWork().Authenticate(username).Result);
                    }
                }
                else
                {
                    // Strips the configured prefix before authenticating; with prefix "gw_",
                    // "gw_user1" becomes "user1". A name without the prefix is used unchanged.
                    if (!string.IsNullOrEmpty(_configuration.UsernamePrefix))
                    {
                        if (username.StartsWith(_configuration.UsernamePrefix))
                        {
                            username = username.Remove(0, _configuration.UsernamePrefix.Length);
                        }
                    }

                    res = Convert.ToInt64(new APIWork().Authenticate(username).Result);
                    // Falls back to the default user when the result is below 3; a result of
                    // exactly 3 triggers no fallback yet still fails SendFax's check of above 3.
                    if (res < 3 && _configuration.AllowAnonymousUser)
                    {
                        username = _configuration.DefaultUsername;
                        res = Convert.ToInt64(new APIWork().Authenticate(username).Result);
                        log.DebugFormat("anon auth triggered");
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception is swallowed; res keeps the value from before the failing call, so
                // a throw in the fallback returns the first result.
                log.ErrorFormat("User validation error: {0} ", ex.Message);
                Console.WriteLine("User validation error: {0} ", ex.Message);
            }

            return res;
        }

        /// <summary>
        /// Checks the extension against the allowed types, resolves inbox-relative paths, waits for
        /// the file to become ready, uploads it, and returns the name the server assigned.
        /// </summary>
        private static string Upload(string filePath)
        {
            string retval = string.Empty;
            if (Helper.IsFileAllowed(Path.GetExtension(filePath), _configuration.InputFileType))
            {
                // Paths with a drive separator or a leading "\\" are used as they are; anything
                // else is prefixed with the inbox directory.
                if (filePath.IndexOf(":\\") < 1 && !filePath.StartsWith(@"\\"))
                {
                    filePath = _configuration.InboxDirectory + "\\" + filePath;
                }

                try
                {
                    // Polls readiness up to RetryAttempt times, 500 ms apart; if the file never
                    // becomes ready, the code still goes on to the existence check rather than
                    // failing.
                    for (int i = 0; i < _configuration.RetryAttempt; i++)
                    {
                        if (Helper.IsFileReady(filePath))
                        {
                            break;
                        }
                        else
                        {
                            Thread.Sleep(500);
                        }
                    }

                    // A missing file throws, which skips the upload and aborts parsing of the
                    // whole control file.
                    if (File.Exists(filePath))
                    {
                        Console.WriteLine("begin uploading file {0}", filePath);

                        string[] fileNames = { filePath };
                        string[] fileRenames = { Path.GetFileName(filePath) };
                        // The local file name is passed as the upload name, so the server sees the
                        // same name as in the inbox.
                        Task<IEnumerable<FileResult>> result = new APIWork().UploadFile(fileNames, fileRenames);

                        // If several results come back, the last name wins; with none, an empty
                        // string is returned.
                        foreach (FileResult fres in result.Result)
                        {
                            retval = fres.FileName;
                            log.DebugFormat("file uploaded: {0}", retval);
                        }
                    }
                    else
                    {
                        log.DebugFormat("unable to locate file {0}", filePath);
                        throw new Exception("Invalid file/file does not exist");
                    }
                }
                catch (Exception ex)
                {
                    log.ErrorFormat("File upload: {0}", ex.Message);
                    // Logged here and rethrown so GWControlFile's handler moves the files to the
                    // exception directory.
                    throw;
                }
            }
            else
            {
                log.DebugFormat("file attachment not permitted.");
                // A disallowed extension is rejected before any path resolution or upload is
                // attempted.
                throw new Exception("Attachment file not permitted");
            }


            return retval;
        }
    }
}
