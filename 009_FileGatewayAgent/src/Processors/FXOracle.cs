/*
 * Processes one control file: it reads the text, pulls out {{KEY value}} tokens, fills a shared
 * GatewayObject, authenticates the sender and sends the message through APIWork, then files the
 * control file and its attachments by outcome. GWOracle is the entry point: it stores the
 * configuration and calls ReadFile, which resets objCtl and passes the content to ExtractToken.
 * ExtractToken runs AssignTokens, which uploads attachments through Upload, and then SendFax,
 * which calls ValidateControlFileUser. A sent message goes to a dated complete folder, a rejected
 * user to a dated unauthorised folder, and any exception that reaches GWOracle sends the files to
 * the exception folder. All state is held in static fields, so each run overwrites the previous
 * run's configuration and control object.
 */
using log4net;
using GARTEVIO.ServiceAgent;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;


namespace FileGatewayAgent.Processors
{

    public class FXOracle
    {
        private static readonly log4net.ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Starts as a default instance and is replaced by the config passed to each GWOracle call
        /// before any other method reads it.
        /// </summary>
        private static fConfig _configuration = new fConfig();
        /// <summary>
        /// Holds the tokens of the file being processed; ReadFile replaces it at the start of each
        /// run so lists from an earlier file do not carry over.
        /// </summary>
        private static GatewayObject objCtl = new GatewayObject();
        static string[] _Attachments = new string[] { };

        #region Properties


        /// <summary>
        /// Set at the start of GWOracle and used only by its exception handler, to build the name
        /// of the companion inbox file.
        /// </summary>
        private static FileInfo _orcFileInfo;
        #endregion

        #region Main
        /// <summary>
        /// The certificate callback is process-wide and is installed only when none is registered,
        /// so an existing callback is left in place.
        /// </summary>
        public static async Task GWOracle(string oFilePath, fConfig config)
        {
            _orcFileInfo = new FileInfo(oFilePath);

            if (ServicePointManager.ServerCertificateValidationCallback == null)
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(Helper.ValidateRemoteCertificate);
            }

            try
            {
                _configuration = config;
                await ReadFile(oFilePath).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                log.Error("GWORCFile Error: " + ex);
                // The control file moves first, then the inbox file with the same base name and
                // the configured input extension, e.g. "job.ctl" with InputFileType "pdf" gives
                // "job.pdf"; Split('.')[0] keeps only the text before the first dot.
                var movedFile = Helper.MoveFile(oFilePath, Path.Combine(_configuration.ExceptionDirectory, Path.GetFileName(oFilePath)));
                Helper.MoveFile(Path.Combine(_configuration.InboxDirectory, _orcFileInfo.Name.Split('.')[0] + "." + _configuration.InputFileType), Path.Combine(_configuration.ExceptionDirectory, _orcFileInfo.Name.Split('.')[0] + "." + _configuration.InputFileType));
                // Lists only the attachments that AssignTokens recorded before the failure; each
                // entry is already a bare file name, so it is looked up directly in the inbox.
                foreach (string attachment in objCtl.AttachmentFile)
                {
                    Helper.MoveFile(Path.Combine(_configuration.InboxDirectory, attachment), Path.Combine(_configuration.ExceptionDirectory, attachment));
                }
                Helper.HandleException(ex, movedFile);
            }
        }


        #endregion

        #region ReadFile
        private static async Task ReadFile(string filePath)
        {
            objCtl = new GatewayObject();
            try
            {
                string content = string.Empty;
                using (StreamReader sr = new StreamReader(filePath))
                {
                    content = sr.ReadToEnd();
                }
                await ExtractToken(content, filePath).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                log.Error("Read OracleFile: " + ex.Message);
                Console.WriteLine("Read OracleFile: " + ex.Message);
                throw;
            }
        }
        #endregion

        #region ExtractToken
        private static async Task ExtractToken(string content, string filePath)
        {
            ArrayList matches = new ArrayList();

            // The 5-second timeout makes a slow match throw, and that exception reaches GWOracle's
            // handler like any other failure.
            Regex rx = new Regex(@"{{([\w\s\t\e\.\r\/\#\\\:,.#-@()]+)\}\}",
            RegexOptions.None, TimeSpan.FromSeconds(5));

            // Find matches.
            MatchCollection allMatches = rx.Matches(content);

            // A single match is ignored, so a file holding only one token, or only a BEGIN marker,
            // produces no tokens.
            if (allMatches.Count > 1)
            {
                foreach (var m in allMatches)
                {
                    string v = m.ToString().Trim();

                    // BEGIN and END markers are compared case-insensitively and are dropped; every
                    // other token is kept.
                    if (!v.ToUpper().Equals(("{{BEGIN}}")) && !v.ToUpper().Equals(("{{END}}")))
                    {
                        // TrimEnd and TrimStart remove all leading and trailing braces, so "{{FAX
                        // 123}}" becomes "FAX 123".
                        string tokenValue = v.TrimEnd('}', '}').TrimStart('{', '{');
                        matches.Add(tokenValue);
                    }
                };
            }

            // At least two real tokens are needed; with fewer, nothing is sent or moved and the
            // control file stays where it is.
            if (matches.Count > 1)
            {

                await AssignTokens(matches).ConfigureAwait(false);

                // Set after the tokens are assigned, so the cover-page choice always comes from
                // configuration.
                if (_configuration.InclSenderCoverPage)
                {
                    objCtl.NoCover = false;
                }
                else
                {
                    objCtl.NoCover = true;
                }
                string msgGuid = await SendFax().ConfigureAwait(false);
                // SendFax returns this sentinel instead of a message id when the user id is below
                // the threshold.
                if (msgGuid.Equals("UNAUTHORIZED"))
                {
                    string authDir = Path.Combine(_configuration.UnauthorisedDirectory, DateTime.Now.ToString("yyyyMMdd"));
                    Helper.CreateWorkDirectory(authDir);
                    Helper.MoveFile(filePath, Path.Combine(authDir, Path.GetFileName(filePath)));
                    for (int i = 0; i < objCtl.AttachmentFile.Count; i++)
                    {
                        string bAttachment = objCtl.AttachmentFile[i].ToString();
                        string aAttachment = string.Empty;

                        // Entries come from AssignTokens as bare file names, so this first branch
                        // is the usual one: the name is joined to the inbox, e.g. "A.PDF" becomes
                        // Inbox\A.PDF.
                        if ((bAttachment.IndexOf(":\\") < 1) && (bAttachment.IndexOf("\\\\") < 0))
                        {
                            aAttachment = Path.Combine(_configuration.InboxDirectory, bAttachment);
                        }
                        else if ((bAttachment.IndexOf(":\\") > 0))
                        {
                            aAttachment = Path.Combine(_configuration.InboxDirectory, Path.GetFileName(bAttachment));
                        }
                        Helper.MoveFile(aAttachment, Path.Combine(authDir, Path.GetFileName(aAttachment)));
                    }
                    // The control file and attachments are already in the unauthorised folder;
                    // HandleException receives the control file's new path.
                    Helper.HandleException(new Exception("Username invalid"), Path.Combine(authDir, Path.GetFileName(filePath)));
                }
                else
                {
                    // Successful runs are grouped by the day of processing, e.g.
                    // Complete\20240131, and the folder is created if needed.
                    string newDir = Path.Combine(_configuration.CompleteDirectory, DateTime.Now.ToString("yyyyMMdd"));
                    Helper.CreateWorkDirectory(newDir);
                    string movedFile = Helper.MoveFile(filePath, Path.Combine(newDir, Path.GetFileName(filePath)));
                    for (int i = 0; i < objCtl.AttachmentFile.Count; i++)
                    {
                        string aAttachment = string.Empty;
                        string bAttachment = objCtl.AttachmentFile[i].ToString();
                        // Same path rule as the unauthorised branch.
                        if ((bAttachment.IndexOf(":\\") < 1) && (bAttachment.IndexOf("\\\\") < 0))
                        {
                            aAttachment = Path.Combine(_configuration.InboxDirectory, bAttachment);
                        }
                        else if ((bAttachment.IndexOf(":\\") > 0))
                        {
                            aAttachment = Path.Combine(_configuration.InboxDirectory, Path.GetFileName(bAttachment));
                        }
                        Helper.MoveFile(aAttachment, Path.Combine(newDir, Path.GetFileName(aAttachment)));
                    }
                    // HandleException is also used on success, with the returned message id in the
                    // text and the moved control file's path.
                    Helper.HandleException(new Exception("Message create success: " + msgGuid), movedFile);
                }
            }
        }
        #endregion

        #region SendFax
        private static async Task<string> SendFax()
        {
            string msgGuid = string.Empty;

            long usrid = await ValidateControlFileUser().ConfigureAwait(false);
            // -1 and any id below the fallback threshold of 3 are routed to the unauthorised
            // folder; any other result goes on to send.
            if (usrid < 3)
            {//force move to unauth
                msgGuid = "UNAUTHORIZED";
            }
            else
            {//continue to process
                // A missing FAX token throws here, and GWOracle then moves the files to the
                // exception folder.
                if (objCtl.RecipientAddress.Count < 1)
                {
                    throw new Exception("Invalid recipient address. Must contain at least one valid address.");
                }
                else
                {
                    // The numeric id from authentication replaces the USERID token text before
                    // sending.
                    objCtl.Username = usrid.ToString();
                    APIWork vApi = new APIWork();
                    var send = await vApi.Send(objCtl).ConfigureAwait(false);
                    if (!send.IsSuccess())
                    {
                        throw new Exception("Message send failed: " + send.Message);
                    }
                    msgGuid = send.Data;
                }
            }
            return msgGuid;
        }
        #endregion

        #region ValidateControlFileUser
        /// <summary>
        /// Returns -1 whenever no user can be authenticated, including after any exception, so a
        /// failure here leads to the unauthorised folder and is never thrown.
        /// </summary>
        private static async Task<long> ValidateControlFileUser()
        {
            long result = -1;

            string username = objCtl.Username;
            try
            {
                // With no USERID token and anonymous use turned off, result stays -1.
                if (string.IsNullOrEmpty(objCtl.Username))
                {
                    if (_configuration.AllowAnonymousUser)
                    {
                        //assume anonymoys user
                        username = _configuration.DefaultUsername;
                        var authDefaultUser = await new APIWork().Authenticate(username).ConfigureAwait(false);
                        result = Convert.ToInt64(authDefaultUser);
                    }
                }
                else
                {
                    // The prefix is compared against the uppercased token text, e.g. prefix "FX"
                    // turns "FXJSMITH" into "JSMITH".
                    if (!string.IsNullOrEmpty(_configuration.UsernamePrefix))
                    {
                        if (username.StartsWith(_configuration.UsernamePrefix))
                        {
                            username = username.Remove(0, _configuration.UsernamePrefix.Length);
                        }
                    }
                    var authUser = await new APIWork().Authenticate(username).ConfigureAwait(false);
                    result = Convert.ToInt64(authUser);
                    // A named user scoring below 3 gets a second try with the default user when
                    // anonymous use is on; otherwise the low id is returned as is.
                    if (result < 3 && _configuration.AllowAnonymousUser)
                    {
                        username = _configuration.DefaultUsername;
                        var authDefaultUser = await new APIWork().Authenticate(username).ConfigureAwait(false);
                        result = Convert.ToInt64(authDefaultUser);
                        log.DebugFormat("Anon auth triggered");
                    }
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Unable to validate user: {0}", ex.Message);
                Console.WriteLine("Unable to validate user: {0}", ex.Message);
            }
            return result;
        }
        #endregion

        #region AssignTokens
        /// <summary>
        /// Keys are matched against the original token text, so they must be uppercase, while every
        /// value is uppercased; tokens with unknown keys are ignored.
        /// </summary>
        private static async Task AssignTokens(ArrayList tokens)
        {
            foreach (string s in tokens)
            {
                // The key is the text before the first space, so TrimStart in each case stops at
                // that space, e.g. "COMMENT call back" yields "CALL BACK".
                string keyName = s.Split(' ')[0]; ;
                switch (keyName)
                {
                    case "FAX":
                        // Each FAX token adds one entry to four lists, so equal indexes describe
                        // the same recipient.
                        objCtl.RecipientAddress.Add(s.ToUpper().TrimStart('F', 'A', 'X').Trim());
                        objCtl.RecipientName.Add(string.Empty);
                        objCtl.IsRaw.Add(_configuration.IsRaw);
                        objCtl.IsEmail.Add(false);
                        break;
                    case "COMMENT":
                        objCtl.Notes = s.ToUpper().TrimStart('C', 'O', 'M', 'M', 'E', 'N', 'T').Trim();
                        break;
                    case "SUBJECT":
                        objCtl.Subject = s.ToUpper().TrimStart('S', 'U', 'B', 'J', 'E', 'C', 'T').Trim();
                        break;
                    case "COMPANY":
                        objCtl.RecipientCompany.Add(s.ToUpper().TrimStart('C', 'O', 'M', 'P', 'A', 'N', 'Y').Trim());
                        break;
                    case "USERID":
                        objCtl.Username = s.ToUpper().TrimStart('U', 'S', 'E', 'R', 'I', 'D').Trim();
                        break;
                    case "EMAIL":
                        objCtl.SenderAddress = s.ToUpper().TrimStart('E', 'M', 'A', 'I', 'L').Trim();
                        break;
                    case "ATTACH":
                        // Upload runs first, so a rejected or missing file throws before any list
                        // changes; the returned id goes into both FileName and FileGuid.
                        string fileGuid = await Upload(s.ToUpper().TrimStart('A', 'T', 'T', 'A', 'C', 'H').Trim()).ConfigureAwait(false);
                        objCtl.AttachmentFile.Add(Path.GetFileName(s.ToUpper().TrimStart('A', 'T', 'T', 'A', 'C', 'H').Trim()));//yes file name only
                        objCtl.FileName.Add(fileGuid);
                        objCtl.FileGuid.Add(fileGuid);
                        objCtl.IsDocMerge.Add(false);
                        break;
                    case "OWNER":
                        objCtl.SenderName = s.ToUpper().TrimStart('O', 'W', 'N', 'E', 'R').Trim();
                        break;
                    case "BILLING":
                        objCtl.BillingCode = s.ToUpper().TrimStart('B', 'I', 'L', 'L', 'I', 'N', 'G').Trim();
                        break;
                    case "COVERPAGE":
                        objCtl.CoverPageName = s.ToUpper().TrimStart('C', 'O', 'V', 'E', 'R', 'P', 'A', 'G', 'E').Trim();
                        // Inserting at index 0 keeps the cover page first in FileName, IsDocMerge
                        // and FileGuid, whatever its position among the tokens.
                        objCtl.FileName.Insert(0, objCtl.CoverPageName);
                        objCtl.IsDocMerge.Insert(0, true);
                        objCtl.FileGuid.Insert(0, string.Empty);
                        break;
                    case "TRACKING":
                        // Each value is paired with the fixed key "TRACKING" at the same index.
                        objCtl.TrackingValues.Add(s.ToUpper().TrimStart('T', 'R', 'A', 'C', 'K', 'I', 'N', 'G').Trim());
                        objCtl.TrackingKeys.Add("TRACKING");
                        break;
                }
            }
        }
        #endregion

        #region Upload
        /// <summary>
        /// Returns the id from the upload result, or an empty string if the result is empty; every
        /// rejection throws.
        /// </summary>
        private static async Task<string> Upload(string filePath)
        {
            string fileGuid = string.Empty;
            if (Helper.IsFileAllowed(Path.GetExtension(filePath), _configuration.InputFileType))
            {
                // A relative name is joined to the inbox; any other form keeps only its file name,
                // e.g. "C:\OUT\A.PDF" becomes Inbox\A.PDF.
                if ((filePath.IndexOf(":\\") < 1) && (filePath.IndexOf("\\\\") < 0))
                {
                    filePath = Path.Combine(_configuration.InboxDirectory, filePath);
                }
                else
                {
                    filePath = Path.Combine(_configuration.InboxDirectory, Path.GetFileName(filePath));
                }

                // Relative names such as "..\X.PDF" can resolve outside the inbox, and they are
                // rejected here.
                if (!IsInsideDirectory(filePath, _configuration.InboxDirectory))
                {
                    throw new Exception("Invalid or missing file: " + filePath);
                }

                try
                {
                    // Checks readiness up to RetryAttempt times with 500 ms blocking sleeps, e.g.
                    // 4 attempts wait at most about 2 seconds; processing goes on even if the file
                    // never becomes ready.
                    for (int i = 0; i < _configuration.RetryAttempt; i++)
                    {
                        bool isFileReady = Helper.IsFileReady(filePath);
                        if (isFileReady)
                        {
                            break;
                        }

                        Thread.Sleep(500);
                    }

                    if (File.Exists(filePath))
                    {
                        Console.WriteLine("begin file upload {0}", filePath);
                        var fileUploadResult = await new APIWork().UploadFile(new[] { filePath }, new[] { Path.GetFileName(filePath) }).ConfigureAwait(false);
                        // If several results come back, the last one's name wins.
                        foreach (var f in fileUploadResult)
                        {
                            fileGuid = f.FileName;
                            log.DebugFormat("file uploaded. {0}", fileGuid);
                        }
                    }
                    else
                    {
                        throw new Exception("Invalid or missing file: " + filePath);
                    }

                }
                catch (Exception ex)
                {
                    Console.WriteLine("File upload err: {0}", ex.Message);
                    throw;
                }
            }
            else
            {
                throw new Exception("File attachment not permitted");
            }

            return fileGuid;
        }

        /// <summary>
        /// An empty base directory means the current directory; the comparison ignores case.
        /// </summary>
        private static bool IsInsideDirectory(string path, string baseDirectory)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
            // The trailing separator stops a sibling such as C:\Inbox2\a.pdf from passing as
            // inside C:\Inbox.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
    }
}
