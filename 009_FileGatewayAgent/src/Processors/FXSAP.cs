/*
 * Processes one SAPscript control file and sends its contents as a fax or email through the
 * gateway API. GWSAP stores the configuration in static state and calls ReadFile, which parses
 * each "KEY:value" line into the shared GatewayObject. FILELIST lines rename and upload
 * attachments during parsing, and SendFax runs only after the whole file is read. The control file
 * and its attachments then go to a dated complete or unauthorised folder, or to the exception
 * folder if anything throws. Every outcome, including success, is recorded by HandleException as
 * an XML file written next to a moved file.
 */
using FileGatewayAgent.Gateways;

using FENNOLIN.Entity.Api;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Threading;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

using log4net;
using GARTEVIO.ServiceAgent;

namespace FileGatewayAgent.Processors
{
    public static class FXSAP
    {
        #region Methods

        /// <summary>
        /// Reads and interprets a configured SAPscript file configured for submission via Fax.
        /// </summary>
        /// <param name="sapFilePath">string</param>
        /// <param name="config">fConfig</param>
        public async static Task GWSAP(string sapFilePath, fConfig config)
        {
            // Set before the try block so the catch handler can derive the control file's base
            // name even when reading fails early.
            sapFileInfo = new FileInfo(sapFilePath);

            // The callback is process-wide, so it is only installed when no other code has set
            // one. This keeps an existing validator in place.
            if (ServicePointManager.ServerCertificateValidationCallback == null)
            {
                ServicePointManager.ServerCertificateValidationCallback = ValidateRemoteCertificate;
            }

            try
            {
                // Every later method reads this static field, so it must be assigned before
                // ReadFile runs. Each call replaces the previous configuration.
                configuration = config;

                await ReadFile(sapFilePath).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                log.Error("GWSAPFile Error: " + e);

                // The moved control file's path becomes the base name of the exception XML written
                // by HandleException below.
                string excpath = Helper.MoveFile(sapFilePath, Path.Combine(configuration.ExceptionDirectory, Path.GetFileName(sapFilePath)));
                // Also moves the inbox file with the same base name and the configured input
                // extension. Split('.')[0] keeps the text before the first dot, so "order1.sap"
                // with InputFileType "pdf" moves "order1.pdf".
                Helper.MoveFile(Path.Combine(configuration.InboxDirectory, sapFileInfo.Name.Split('.')[0] + "." + configuration.InputFileType), Path.Combine(configuration.ExceptionDirectory, sapFileInfo.Name.Split('.')[0] + "." + configuration.InputFileType));

                // objCtl holds only the attachments registered before the failure, so files from
                // later FILELIST lines stay where they are.
                for (int i = 0; i < objCtl.AttachmentFile.Count; i++)
                {
                    string fname = string.Empty;
                    string attachment = objCtl.AttachmentFile[i].ToString();

                    // A path with neither a drive form (":\" after the first character) nor "\\"
                    // is treated as relative to ImageDirectory. "doc1.pdf" resolves under
                    // ImageDirectory, while "C:\out\doc1.pdf" is used as it is.
                    if (attachment.IndexOf(":\\") < 1 && attachment.IndexOf("\\\\") < 0)
                    {
                        fname = Path.Combine(configuration.ImageDirectory, attachment);
                    }
                    else
                    {
                        fname = attachment;
                    }

                    Helper.MoveFile(fname, Path.Combine(configuration.ExceptionDirectory, Path.GetFileName(fname)));
                }

                HandleException(e, excpath);
            }
        }

        /// <summary>
        /// Stepping through SAPscript file and mapping values to a GatewayObject.
        /// </summary>
        /// <param name="path">SAPscript file full path</param>       
        private async static Task ReadFile(string path)
        {
            // Each run starts with a fresh GatewayObject, so recipients and attachments from an
            // earlier file never carry over.
            objCtl = new GatewayObject();
            string outmsg = string.Empty;

            using (StreamReader sr = new StreamReader(path))
            {
                string line = string.Empty;

                while ((line = sr.ReadLine()) != null)
                {
                    log.Debug(line);

                    // Blank lines are skipped. Every other line is split on ':' with empty parts
                    // removed, so "USERINFO:" yields a one-element array and its handler falls
                    // into the catch branch.
                    if (!String.IsNullOrEmpty(line))
                    {
                        // Lines are awaited one at a time, so uploads happen in file order and
                        // lists filled by AssignSAPObject keep that order.
                        await AssignSAPObject(line.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries)).ConfigureAwait(false);

                    }
                }
            }

            // Sending happens only after all lines are parsed, so recipients and attachments are
            // complete. An exception from SendFax goes to GWSAP's catch.
            string msgID = await SendFax().ConfigureAwait(false);

            // SendFax returns this sentinel when no service id of 3 or more was obtained.
            if (msgID.Equals("UNAUTHORIZED"))
            {
                string mpath = string.Empty;

                // Rejected files are grouped by the current local date, for example
                // UnauthorisedDirectory\20240131.
                string exceptionDir = Path.Combine(configuration.UnauthorisedDirectory, DateTime.Now.ToString("yyyyMMdd"));
                Helper.CreateWorkDirectory(exceptionDir);

                Helper.MoveFile(path, Path.Combine(exceptionDir, Path.GetFileName(path)));
                for (int i = 0; i < objCtl.AttachmentFile.Count; i++)
                {
                    string tval = objCtl.AttachmentFile[i].ToString();
                    string fname = string.Empty;

                    if (tval.IndexOf(":\\") < 1)
                    {
                        fname = Path.Combine(configuration.ImageDirectory, tval);
                    }
                    else
                    {
                        fname = tval;
                    }

                    // Only the last attachment's moved path is kept, and it names the XML written
                    // below.
                    mpath = Helper.MoveFile(fname, Path.Combine(exceptionDir, Path.GetFileName(fname)));
                }

                // The authentication failure is recorded as an XML report rather than thrown, so
                // GWSAP's exception handling does not run for this case.
                HandleException(new Exception("Authentication Error: Invalid user or password"), mpath);
            }
            else
            {
                string attachpath = string.Empty;

                // Sent files go to a folder named with the current local date under
                // CompleteDirectory, created before any file is moved into it.
                string comDir = Path.Combine(configuration.CompleteDirectory, DateTime.Now.ToString("yyyyMMdd"));
                Helper.CreateWorkDirectory(comDir);

                Helper.MoveFile(path, Path.Combine(comDir, Path.GetFileName(path)));
                for (int i = 0; i < objCtl.AttachmentFile.Count; i++)
                {
                    string fname = string.Empty;
                    string attachment = objCtl.AttachmentFile[i].ToString();

                    if (attachment.IndexOf(":\\") < 1 && attachment.IndexOf("\\\\") < 0)
                    {
                        fname = Path.Combine(configuration.ImageDirectory, attachment);
                    }
                    else
                    {
                        fname = attachment;
                    }

                    attachpath = Helper.MoveFile(fname, Path.Combine(comDir, Path.GetFileName(fname)));
                }

                // Success reuses HandleException only to write the message id into an XML report
                // beside the last moved attachment.
                HandleException(new Exception("Message create success: " + msgID), attachpath);
            }
        }

        /// <summary>
        /// Interpret SAPscript file and assign to local GatewayObject
        /// </summary>
        /// <param name="sapVal"></param>
        /// <returns></returns>
        private async static Task AssignSAPObject(string[] sapVal)
        {
            string fpath = string.Empty;

            // Keys are upper-cased and trimmed, so "req-id " matches REQ-ID. Unknown keys fall
            // through without effect, and only sapVal[1] is read, so text after a second ':' is
            // dropped for these keys.
            switch (sapVal[0].ToString().ToUpper().Trim())
            {
                case "REQ-ID":
                    // A missing value throws IndexOutOfRangeException. That is caught here and
                    // empty strings are added so the two tracking lists stay the same length.
                    try
                    {
                        objCtl.TrackingValues.Add(sapVal[1].ToString().Trim());
                        objCtl.TrackingKeys.Add("REQ-ID");
                    }
                    catch (Exception e)
                    {
                        log.ErrorFormat("Tracking not found or empty. {0}", e.Message);

                        objCtl.TrackingKeys.Add(string.Empty);
                        objCtl.TrackingValues.Add(string.Empty);
                    }
                    break;
                case "USERINFO":
                    // An empty username is allowed here. ValidateControlFileUser later substitutes
                    // the default user when anonymous access is configured.
                    try
                    {
                        objCtl.Username = sapVal[1].ToString().Trim();
                    }
                    catch (Exception e)
                    {
                        log.ErrorFormat("Username not found or empty. {0}", e.Message);
                        objCtl.Username = string.Empty;
                    }
                    break;
                case "USERKEY":
                    try
                    {
                        objCtl.Subject = sapVal[1].ToString().Trim();
                    }
                    catch (Exception e)
                    {
                        log.ErrorFormat("USERKEY not found or empty. {0}", e.Message);
                        objCtl.Subject = string.Empty;
                    }
                    break;
                case "ADDRESS":
                    // Not wrapped in try/catch, so an ADDRESS line with no value throws and the
                    // whole file goes to the exception directory.
                    AssignAddress(sapVal[1].ToString().Trim());

                    break;
                case "FILELIST":
                    string fname = string.Empty;
                    // A drive-letter path is split by the ':' separator too, so its pieces are
                    // rejoined. "FILELIST:C:\sap\doc1,VOID" gives
                    // ["FILELIST","C","\sap\doc1,VOID"], rebuilt as "C:\sap\doc1,VOID".
                    if (sapVal.Length > 2)
                    {
                        fname = sapVal[1].ToString() + ":" + sapVal[2].ToString();

                        fname = StripFileMask(fname);
                    }
                    else
                    {
                        fname = StripFileMask(sapVal[1].Trim().ToString());
                    }

                    // Both checks use the extension produced by StripFileMask. A file that fails
                    // either check has already been moved but is not uploaded or recorded.
                    if(IsFileAllowed(Path.GetExtension(fname)) && !IgnoreFile(Path.GetExtension(fname)))
                    {
                        string attachment = await Upload(fname).ConfigureAwait(false);
                    
                        // These four lists are appended together so that one index refers to the
                        // same attachment in each of them.
                        objCtl.IsDocMerge.Add(false);
                        objCtl.FileGuid.Add(Path.GetFileNameWithoutExtension(attachment));
                        objCtl.FileName.Add(attachment);
                        objCtl.AttachmentFile.Add(fname);
                        Console.WriteLine("add file: {0}", fname);
                    }

                    break;
                // Unused value
                case "FUNCTION":
                    break;
            }
        }

        /// <summary>
        /// Assigns provided address to GatewayObject.RecipientAddress and computes email or fax for GatewayObject.IsEmail
        /// </summary>
        /// <param name="addr"></param>
        private static void AssignAddress(string addr)
        {
            // Each recipient adds exactly one entry to every per-recipient list, so the lists stay
            // aligned by index. The address also serves as the recipient name.
            objCtl.RecipientAddress.Add(addr);
            objCtl.RecipientName.Add(addr);
            objCtl.RecipientCompany.Add(string.Empty);
            objCtl.Notification.Add(string.Empty);
            objCtl.MSFNotification.Add(false);
            objCtl.MSSNotification.Add(false);
            objCtl.IsRaw.Add(configuration.IsRaw);

            if (IsEmail(addr))
            {
                objCtl.IsEmail.Add(true);
            }
            else
            {
                objCtl.IsEmail.Add(false);
            }
        }

        /// <summary>
        /// Checks for valid email address format and returns true or false
        /// </summary>
        /// <param name="addr">address</param>
        /// <returns></returns>
        private static bool IsEmail(string addr)
        {
            return Regex.IsMatch(addr, @"^[^@\s]+@[^@\s]+\.[^@\s]+$", RegexOptions.IgnoreCase, TimeSpan.FromSeconds(2));
        }

        /// <summary>
        /// handles convertion of attachment from SAP older version data structure
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        private static string StripFileMask(string filepath)
        {
            // The input has the form "path,type". values[1] is the type, so input without a comma
            // throws IndexOutOfRangeException.
            string[] values = filepath.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string ext = string.Empty;

            // Types are mapped case-insensitively: VOID becomes PCL, ASCII becomes TXT, and any
            // other type is used unchanged as the new extension.
            if (values[1].ToString().ToUpper().Equals("VOID"))
            {
                ext = "PCL";
            }
            else if (values[1].ToString().ToUpper().Equals("ASCII"))
            {
                ext = "TXT";
            }
            else
            {
                ext = values[1].ToString();
            }

            string fpath = string.Empty;
            // Takes everything before the first comma as the source path. "C:\sap\doc1,ASCII"
            // yields "C:\sap\doc1".
            fpath = Regex.Match(filepath, @"^(?<file>[^,]+)", RegexOptions.None, TimeSpan.FromSeconds(5)).Value;

            // The file is physically renamed into ImageDirectory with the derived extension, so
            // "C:\sap\doc1" becomes "ImageDirectory\doc1.TXT". File.Move throws if the target
            // already exists.
            File.Move(fpath, Path.Combine(configuration.ImageDirectory, Path.GetFileName(fpath)) + "." + ext);

            // Returns the same full path the file was moved to, so later extension checks and the
            // upload use the renamed file.
            return Path.Combine(configuration.ImageDirectory, Path.GetFileName(fpath) + "." + ext);
        }

        /// <summary>
        /// Returns a byte array of a specified file
        /// </summary>
        /// <param name="filename">The filename incl. path</param>
        /// <returns></returns>
        private static byte[] ConvertFileToByte(string filename)
        {
            byte[] fileBuffer = null;

            // Uses the same drive/UNC test as elsewhere: relative names are resolved against
            // ImageDirectory.
            if (filename.IndexOf(":\\") < 1 && filename.IndexOf("\\\\") < 0)
            {
                filename = Path.Combine(configuration.ImageDirectory, filename);
            }

            try
            {
                // Polls up to RetryAttempt times with a 500 ms pause after each miss. RetryAttempt
                // 4 waits at most 2 seconds, and a value of 0 skips waiting.
                for (int i = 0; i < configuration.RetryAttempt; i++)
                {
                    if (IsFileReady(filename))
                    {
                        break;
                    }
                    else
                    {
                        Thread.Sleep(500);
                    }
                }

                // Existence is checked again after the wait, and a file that never appeared
                // becomes an exception naming the resolved path.
                if (File.Exists(filename))
                {
                    using (FileStream fStream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                    {
                        BinaryReader binaryReader = new BinaryReader(fStream);
                        // The whole file is read in one call, so its length must fit in an int.
                        int fLen = Convert.ToInt32(fStream.Length);

                        fileBuffer = binaryReader.ReadBytes(fLen);
                        binaryReader.Close();
                    }
                }
                else
                {
                    throw new Exception("Invalid file. Does not exist: " + filename);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return fileBuffer;
        }

        /// <summary>
        /// Determines if the attached file is allowed
        /// </summary>
        /// <param name="ext">string: file extension</param>
        /// <returns></returns>
        private static bool IsFileAllowed(string ext)
        {
            bool allowed = false;
            // The dot is removed, so ".pdf" is compared as "pdf".
            string extn = ext.Replace(".", "");

            // InputFileType is a '|'-separated list such as "pdf|tif".
            string[] arr = configuration.InputFileType.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            StringComparison compare = StringComparison.InvariantCultureIgnoreCase;

            if (String.IsNullOrEmpty(configuration.InputFileType))
            {
                allowed = true;
            }
            else if (Array.FindIndex(arr, t => t.IndexOf(extn, compare) >= 0) >= 0)
            {
                allowed = true;
            }

            return allowed;
        }

        /// <summary>
        /// Checks if file is available for files in Inbox
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private static bool IsFileReady(string file)
        {
            bool isready = false;

            // Readiness here means only that the file exists.
            if (File.Exists(file))
            {
                isready = true;
            }
            else
            {
                isready = false;
            }

            return isready;
        }

        /// <summary>
        /// Checks for attachments that need to be excluded: eg. sapcover attachments
        /// </summary>
        /// <param name="ext"></param>
        /// <returns></returns>
        private static bool IgnoreFile(string ext)
        {
            bool ignore = false;
            string extn = ext.Replace(".", "");

            if (String.IsNullOrEmpty(configuration.IgnoreFileType))
            {
                ignore = false;
            }
            else if (extn.Trim().Equals(configuration.IgnoreFileType, StringComparison.InvariantCultureIgnoreCase))
            {
                ignore = true;
            }

            return ignore;
        }

        /// <summary>
        /// Method calls gateway to send the fax
        /// </summary>
        /// <returns></returns>
        private async static Task<string> SendFax()
        {
            string ret = string.Empty;
            // Authentication runs first, and its numeric result decides whether the message is
            // sent.
            long serviceId = await ValidateControlFileUser(objCtl.Username).ConfigureAwait(false);

            bool clientCover = configuration.InclSenderCoverPage;
            // The configured cover-page setting is copied into the message on every send.
            objCtl.NoCover = clientCover;

            // Service ids below 3 count as unauthorised. This includes the -1 returned when
            // authentication fails or no user could be resolved.
            if (serviceId < 3)
            {
                ret = "UNAUTHORIZED";
            }
            else
            {
                if (objCtl.RecipientAddress.Count < 1)
                {
                    throw new Exception("Invalid recipient address. Must contain more that one address.");
                }

                // The gateway receives the numeric service id in place of the username from the
                // control file.
                objCtl.Username = serviceId.ToString();
                var res = await new APIWork().Send(objCtl).ConfigureAwait(false);
                // A failed API result is turned into an exception, which sends the files to the
                // exception directory in GWSAP rather than to the unauthorised folder.
                if (!res.IsSuccess())
                {
                    throw new Exception("Message send failed: " + res.Message);
                }
                // The returned data is the message id reported in the success XML.
                ret = res.Data;
            }

            Console.WriteLine("Send status: {0}", ret);

            return ret;
        }

        /// <summary>
        /// Resolves the control file's user to a numeric service id and falls back to
        /// DefaultUsername when AllowAnonymousUser is set. Any failure, including a non-numeric
        /// reply, is logged and leaves -1.
        /// </summary>
        private async static Task<long> ValidateControlFileUser(string username)
        {
            long rStat = -1;

            try
            {
                // Tests the username stored on objCtl, which is the same value SendFax passes in
                // as the argument.
                if (String.IsNullOrEmpty(objCtl.Username))
                {
                    if (configuration.AllowAnonymousUser)
                    {
                        username = configuration.DefaultUsername;
                        // service id
                        string defaultUserId = await new APIWork().Authenticate(username).ConfigureAwait(false);
                        rStat = Convert.ToInt64(defaultUserId);
                    }
                }
                else
                {
                    // With prefix "SAP_", "SAP_jdoe" is authenticated as "jdoe". Names without the
                    // prefix are used unchanged.
                    if (!String.IsNullOrEmpty(configuration.UsernamePrefix))
                    {
                        if (username.StartsWith(configuration.UsernamePrefix))
                        {
                            username = username.Remove(0, configuration.UsernamePrefix.Length);
                        }
                    }

                    // service id
                    string userId = await new APIWork().Authenticate(username).ConfigureAwait(false);
                    rStat = Convert.ToInt64(userId);

                    // An unknown or rejected user is retried once as the default user, but only
                    // when anonymous access is allowed.
                    if (rStat < 3)
                    {
                        if (configuration.AllowAnonymousUser)
                        {
                            username = configuration.DefaultUsername;
                            string defaultUserId = await new APIWork().Authenticate(username).ConfigureAwait(false);
                            rStat = Convert.ToInt64(defaultUserId);

                            log.Info("allow anonymous authentication triggered.");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("User validation error: " + e.Message);
                Console.WriteLine("User auth error: {0}", e.Message);
            }

            return rStat;
        }

        /// <summary>
        /// Uploads a file through the API
        /// </summary>
        /// <param name="filePath"> Full path of the file</param>
        /// <returns></returns>
        private async static Task<string> Upload(string filePath)
        {
            string fname = string.Empty;

            // Checked against the same InputFileType list as the caller's check, but through
            // Helper. A disallowed file throws instead of being skipped.
            if (Helper.IsFileAllowed(Path.GetExtension(filePath), configuration.InputFileType))
            {
                // Relative names resolve against InboxDirectory here, not ImageDirectory. Paths
                // coming from StripFileMask are already absolute.
                if (filePath.IndexOf(":\\") < 1 && !filePath.StartsWith("\\\\"))
                {
                    filePath = Path.Combine(configuration.InboxDirectory, filePath);
                }

                try
                {
                    // Same polling as ConvertFileToByte: up to RetryAttempt checks with 500 ms
                    // pauses, followed by a final existence check.
                    for (int i = 0; i < configuration.RetryAttempt; i++)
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

                    if (File.Exists(filePath))
                    {
                        Console.WriteLine("begin uploading file {0}", filePath);

                        var upload = await new APIWork().UploadFile(new string[] { filePath }, new string[] { Path.GetFileName(filePath) }).ConfigureAwait(false);
                        // Only the last returned file name is kept. Its name without extension
                        // becomes the FileGuid in AssignSAPObject.
                        foreach (var v in upload)
                        {
                            fname = v.FileName;
                            log.DebugFormat("file uploaded: {0}", fname);
                        }
                    }
                    else
                    {
                        log.DebugFormat("unable to locate file {0}", filePath);
                        throw new Exception("Invalid file/File not exist.");
                    }
                }
                catch(Exception e)
                {
                    log.ErrorFormat("File upload: {0}", e.Message);
                    // The exception is rethrown after logging, so a failed upload aborts parsing
                    // and GWSAP moves the files to the exception directory.
                    throw;
                }
            }
            else
            {
                log.DebugFormat("file attachment not permitted");
                throw new Exception("Attachment file not permitted");
            }

            return fname;
        }

        /// <summary>
        /// Generates exception file on occurrence and writes it to an xml file
        /// </summary>
        /// <param name="ex">The exception being handling</param>
        /// <param name="path">The path of the file reported in exception</param>
        private static void HandleException(Exception ex, string path)
        {
            // Used for both errors and status messages. The message goes into ErrorInfo and the
            // full exception text into ExtendedInfo.
            fException ctlXml = new fException();

            ctlXml.ErrorInfo = ex.Message;

            ctlXml.ExtendedInfo = ex.ToString();

            // The report is named after the given path with ".xml" added, so "doc1.pdf" produces
            // "doc1.pdf.xml" in the same folder. An existing report of that name is overwritten.
            string fname = string.Format(@"{0}.xml", path);

            XmlSerializer xs = new XmlSerializer(typeof(fException));
            using (StreamWriter sw = new StreamWriter(fname))
            {
                xs.Serialize(sw, ctlXml);
                sw.Flush();
            }
        }

        /// <summary>
        /// Accepts a server certificate only when the TLS policy check found no errors.
        /// </summary>
        private static bool ValidateRemoteCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors policyError)
        {
            if (policyError == SslPolicyErrors.None)
                return true;
            else
                return false;
        }

        #endregion

        #region Variables

        /// <summary>
        /// Set by GWSAP for each file so the catch block can find the matching inbox file.
        /// </summary>
        static FileInfo sapFileInfo;
        static ILog log = log4net.LogManager.GetLogger(typeof(FXSAP));
        /// <summary>
        /// Shared by every method and replaced on each GWSAP call.
        /// </summary>
        static fConfig configuration = new fConfig();
        /// <summary>
        /// Holds the message being built for the current file. ReadFile replaces it, and GWSAP's
        /// catch reads its attachment list.
        /// </summary>
        static GatewayObject objCtl = new GatewayObject();

        static string[] _Attachments = new string[0];
        static bool _cpSet = false;

        #endregion
    }
}
