/*
 * Processes a scanner control file made of "##Header value" lines, together with the document
 * files it names in the inbox. ReadFile parses the lines with ReadHPDSControlFile, and
 * AssignHPDSObject fills a static GatewayObject and uploads each named file as it is met. Send
 * then authenticates and submits the message. The control file and its attachments move to a dated
 * complete or unauthorised folder, or on an exception to the exception directory, with an XML
 * record from Helper.HandleException. Most per-file state lives in static fields that ReadFile
 * resets.
 */
using System;
using System.IO;
using System.Linq;
using log4net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using FENNOLIN.Entity.Api;
using System.Net;
using System.Net.Security;
using GARTEVIO.ServiceAgent;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace FileGatewayAgent.Processors
{
    public static class FXHpds
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static fConfig _configuration = new fConfig();
        private static FileInfo _hpdsFileInfo;
        /// <summary>
        /// Replaced by ReadFile for each control file; the catch in GWHPDS reads its AttachmentFile
        /// list to move the files.
        /// </summary>
        private static GatewayObject _objCtl = new GatewayObject();
        private static string[] _Attachments = new string[] { };
        /// <summary>
        /// Set by a SCANNERNAME line and used as the username when the control file names a guest
        /// user.
        /// </summary>
        private static string _ScannerName = string.Empty;
        private static string _ScannerHostname = string.Empty;

        public static async Task GWHPDS(string hpFilePath, fConfig config)
        {
            // Set before the try block so the catch can derive the companion file name even when
            // reading fails.
            _hpdsFileInfo = new FileInfo(hpFilePath);

            if (ServicePointManager.ServerCertificateValidationCallback == null)
            {
                ServicePointManager.ServerCertificateValidationCallback =
                    Helper.ValidateRemoteCertificate;
            }

            try
            {
                _configuration = config;
                await ReadFile(hpFilePath).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                log.ErrorFormat("GWHPDS Error {0}", ex.Message);
                string errFile = Helper.MoveFile(hpFilePath,
                    Path.Combine(_configuration.ExceptionDirectory, Path.GetFileName(hpFilePath)));
                // Moves the inbox file with the control file's base name and the InputFileType
                // extension; the base is the text before the first dot, so "scan.01.hpd" with type
                // "pdf" gives "scan.pdf".
                Helper.MoveFile(
                    Path.Combine(_configuration.InboxDirectory,
                        _hpdsFileInfo.Name.Split('.')[0] + "." + _configuration.InputFileType),
                    Path.Combine(_configuration.ExceptionDirectory,
                        _hpdsFileInfo.Name.Split('.')[0] + "." + _configuration.InputFileType));
                for (int nCount = 0; nCount < _objCtl.AttachmentFile.Count; nCount++)
                {
                    string pathname = string.Empty;
                    string strTemp = _objCtl.AttachmentFile[nCount].ToString();
                    // A name counts as relative when ":\" is absent or at position 0 and it has no
                    // "\\"; relative names resolve against the inbox. Example: "DOC1.PDF" becomes
                    // inbox\DOC1.PDF, while "C:\scan\DOC1.PDF" is used as is.
                    if ((strTemp.IndexOf(@":\") < 1) && (strTemp.IndexOf(@"\\") < 0))
                    {
                        pathname = Path.Combine(_configuration.InboxDirectory, strTemp);
                    }
                    else
                    {
                        pathname = strTemp;
                    }

                    Helper.MoveFile(pathname, Path.Combine(_configuration.ExceptionDirectory,
                        Path.GetFileName(pathname)));
                }

                Helper.HandleException(ex, errFile);
            }
        }

        private static async Task ReadFile(string path)
        {
            // Clears the message and scanner name so nothing carries over from the previous
            // control file.
            _objCtl = new GatewayObject();
            _ScannerName = string.Empty;
            var myMatches = ReadHPDSControlFile(path);

            if (myMatches.Count > 0)
            {
                foreach (Match m in myMatches)
                {
                    GroupCollection hpdsGrp = m.Groups;
                    // Header and value are uppercased and joined with '|', and AssignHPDSObject
                    // splits them again, so a value containing '|' keeps only its first part.
                    // Lines are awaited in file order, so uploads follow FILENAME order.
                    await AssignHPDSObject(hpdsGrp["ParamHeader"].Value.ToUpper().ToString() + "|" + hpdsGrp["ParamValue"].Value.ToUpper().ToString()).ConfigureAwait(false);
                }
            }

            // Send runs after every line is applied, so a USERNAME line may appear anywhere in the
            // file.
            var status = await Send().ConfigureAwait(false);
            if (status.Equals("UNAUTHORIZED"))
            {
                string errorunAuthFile = string.Empty;
                // Unauthorised files go to a subfolder named by today's date in yyyyMMdd form.
                string unAuthDepositPath = Path.Combine(_configuration.UnauthorisedDirectory, DateTime.Now.ToString("yyyyMMdd"));
                Helper.CreateWorkDirectory(unAuthDepositPath);
                Helper.MoveFile(path, Path.Combine(unAuthDepositPath,
                    Path.GetFileName(path)));
                for (int nCount = 0; nCount < _objCtl.AttachmentFile.Count; nCount++)
                {
                    string strTemp = _objCtl.AttachmentFile[nCount].ToString();
                    string flName = string.Empty;
                    if ((strTemp.IndexOf(@":\") < 1) && (strTemp.IndexOf(@"\\") < 0))
                    {
                        flName = Path.Combine(_configuration.InboxDirectory, strTemp);
                    }
                    else
                    {
                        flName = strTemp.TrimEnd(_configuration.InputFileType.ToCharArray());
                    }

                    errorunAuthFile = Helper.MoveFile(flName,
                        System.IO.Path.Combine(unAuthDepositPath, System.IO.Path.GetFileName(flName)));
                }

                // The record is written next to the last attachment moved.
                Helper.HandleException(new Exception("Authentication Error: Invalid user or password"), errorunAuthFile);
            }
            else
            {
                string hpdsFile = string.Empty;
                // Completed files go to a per-day subfolder under the complete directory.
                string completeDepositPath = Path.Combine(_configuration.CompleteDirectory, DateTime.Now.ToString("yyyyMMdd"));
                Helper.CreateWorkDirectory(completeDepositPath);
                Helper.MoveFile(path, Path.Combine(completeDepositPath,
                    Path.GetFileName(path)));
                for (int nCount = 0; nCount < _objCtl.AttachmentFile.Count; nCount++)
                {
                    string pathname = string.Empty;
                    string strTemp = _objCtl.AttachmentFile[nCount].ToString();
                    if ((strTemp.IndexOf(@":\") < 1) && (strTemp.IndexOf(@"\\") < 0))
                    {
                        pathname = Path.Combine(_configuration.InboxDirectory, strTemp);
                    }
                    else
                    {
                        pathname = strTemp.TrimEnd(_configuration.InputFileType.ToCharArray());
                    }

                    hpdsFile = Helper.MoveFile(pathname, Path.Combine(completeDepositPath,
                        System.IO.Path.GetFileName(pathname)));
                }

                Helper.HandleException(new Exception("Message create success: " + status), hpdsFile);
            }
        }

        /// <summary>
        /// Requires an authentication result above 3; otherwise it returns the marker
        /// "UNAUTHORIZED" instead of throwing, which ReadFile checks. On success the numeric result
        /// replaces the username and the returned Data becomes the status.
        /// </summary>
        private static async Task<string> Send()
        {
            string billId = string.Empty;
            long authRes = await ValidateControlFileUser().ConfigureAwait(false);
            if (authRes > 3)
            {
                // A control file without a DIAL line throws here and ends in the exception
                // directory.
                if (_objCtl.RecipientAddress.Count < 1)
                {
                    throw new Exception("Invalid recipient address. Must contain more than one address.");
                }

                _objCtl.Username = authRes.ToString();
                var res = await new APIWork().Send(_objCtl).ConfigureAwait(false);
                log.DebugFormat("Msg send result: {0}-{1}-{2}", res.Status, res.Message, res.Data);
                if (!res.IsSuccess())
                {
                    throw new Exception("Message send failed: " + res.Message);
                }
                billId = res.Data;
                return billId;
            }
            return "UNAUTHORIZED";
        }

        /// <summary>
        /// Returns -1 when there is no username and anonymous use is off, or when a call throws,
        /// since the exception is logged and not rethrown. Otherwise the configured prefix is
        /// removed, guest names are replaced by the scanner name, and a result below 3 falls back
        /// to the default user when anonymous use is allowed. Example: a reply of "2" with
        /// anonymous use on leads to a second call for DefaultUsername.
        /// </summary>
        private static async Task<long> ValidateControlFileUser()
        {
            long res = -1;
            string un = _objCtl.Username;
            try
            {
                if (string.IsNullOrEmpty(un))
                {
                    if (_configuration.AllowAnonymousUser)
                    {
                        un = _configuration.DefaultUsername;
                        string retValue = await new APIWork().Authenticate(un).ConfigureAwait(false);
                        res = Convert.ToInt64(retValue);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(_configuration.UsernamePrefix))
                    {
                        if (un.StartsWith(_configuration.UsernamePrefix))
                            un = un.Remove(0, _configuration.UsernamePrefix.Length);
                    }

                    // Values arrive uppercased by ReadFile, so these uppercase literals match.
                    if (un.ToUpper().Equals("HP_SCANNER-GUEST") ||
                        un.ToUpper().Equals("GUEST"))
                        un = _ScannerName;

                    string retValue = await new APIWork().Authenticate(un).ConfigureAwait(false);
                    res = Convert.ToInt64(retValue);

                    if (res < 3 && _configuration.AllowAnonymousUser)
                    {
                        un = _configuration.DefaultUsername;
                        retValue = await new APIWork().Authenticate(un).ConfigureAwait(false);
                        res = Convert.ToInt64(retValue);
                        log.DebugFormat("Anon auth triggered.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Authentication error for {0} - {1}", un, ex.Message);
            }

            return res;
        }

        /// <summary>
        /// Headers not listed are ignored. Example: "DIAL|5551234" adds one recipient through
        /// AssignAddress.
        /// </summary>
        private static async Task AssignHPDSObject(string v)
        {
            string[] array = v.Split('|');
            switch (array[0].ToUpper())
            {
                case "SCANNERNAME":
                    _ScannerName = string.Empty;
                    _ScannerName = array[1].ToString().Trim();
                    break;
                case "REQ-ID":
                    _objCtl.TrackingValues.Add(array[1].ToString().Trim());
                    _objCtl.TrackingKeys.Add("REQ-ID");
                    break;
                case "BILLBACK":
                    _objCtl.BillingCode = array[1].ToString().Trim();
                    break;
                case "USERNAME":
                    _objCtl.Username = array[1].ToString().Trim();
                    break;
                case "DESCRIPTION":
                    _objCtl.Subject = array[1].ToString().Trim();
                    break;
                case "NOCOVER":
                    _objCtl.NoCover = true;
                    break;
                case "DIAL":
                    AssignAddress(array[1].ToString().Trim());
                    break;
                case "COVERPAGENAME":
                    string cpName = array[1].ToString().Trim();
                    _objCtl.CoverPageName = cpName;
                    break;
                case "FILENAME":
                    string name;
                    // A ':' after the first character marks a full path, and only the part after
                    // the last backslash is kept. Example: "C:\SCANS\DOC1.PDF" becomes "DOC1.PDF".
                    if (array[1].ToString().IndexOf(":") > 0)
                    {
                        string[] strval = array[1].ToString().Split('\\');
                        name = strval.GetValue(strval.Length - 1).ToString().Trim();
                    }
                    else
                    {
                        name = array[1].ToString().Trim();
                    }

                    // The upload happens during parsing, so a missing file stops the whole control
                    // file before authentication.
                    string hpFileName = await Upload(name).ConfigureAwait(false);

                    // The uploaded name without extension serves as the file id, while
                    // AttachmentFile keeps the local name for the later moves.
                    _objCtl.FileGuid.Add(Path.GetFileNameWithoutExtension(hpFileName));
                    _objCtl.FileName.Add(hpFileName);
                    _objCtl.IsDocMerge.Add(false);
                    _objCtl.AttachmentFile.Add(name);
                    break;
                case "SCANNERHOSTNAME":
                    _ScannerHostname = string.Empty;
                    _ScannerHostname = array[1].ToString().Trim();
                    break;
            }
        }

        /// <summary>
        /// Appends one entry to each per-recipient list so they stay aligned by index; the raw flag
        /// comes from configuration whether or not the address is an email.
        /// </summary>
        private static void AssignAddress(string v)
        {
            _objCtl.RecipientAddress.Add(v);
            _objCtl.RecipientName.Add(string.Empty);
            _objCtl.IsRaw.Add(_configuration.IsRaw);
            _objCtl.Notification.Add(string.Empty);
            _objCtl.MSSNotification.Add(false);
            _objCtl.MSFNotification.Add(false);
            if (Helper.IsEmail(v))
            {
                _objCtl.IsEmail.Add(true);
            }
            else
            {
                _objCtl.IsEmail.Add(false);
            }
        }

        /// <summary>
        /// Reads the whole file and returns one match per "##" header; in Multiline mode without
        /// Singleline each value runs to the end of its line. Example: "##DIAL 5551234" gives
        /// ParamHeader "DIAL" and ParamValue "5551234".
        /// </summary>
        private static MatchCollection ReadHPDSControlFile(string path)
        {
            MatchCollection myMatches = null;
            using (StreamReader sr = new StreamReader(path))
            {
                string sFile = sr.ReadToEnd();
                log.Debug(sFile);

                var myRegEx = new Regex(@"##(?<ParamHeader>([\w-]*))\s(?<ParamValue>(\d*\w*\p{S}*\.*\w*\d*.*))",
                    RegexOptions.Multiline | RegexOptions.IgnoreCase, TimeSpan.FromSeconds(5));
                myMatches = myRegEx.Matches(sFile);
            }

            return myMatches;
        }

        /// <summary>
        /// Relative names are placed in the inbox, and any path that is not rooted or is still
        /// relative must lie under the inbox before upload. Returns the file name from the last
        /// upload result; a missing file or upload error is logged and rethrown.
        /// </summary>
        private static async Task<string> Upload(string fileName)
        {
            string result = string.Empty;
            if (fileName.IndexOf(":\\") < 1 && fileName.IndexOf("\\\\") < 0)
            {
                fileName = Path.Combine(_configuration.InboxDirectory, fileName.Trim());
            }

            try
            {
                if (!Path.IsPathRooted(fileName.Trim()) || fileName.IndexOf(":\\") < 1 && fileName.IndexOf("\\\\") < 0)
                {
                    if (!IsInInbox(fileName))
                    {
                        throw new Exception("File is not in the inbox directory. " + fileName);
                    }
                }

                if (File.Exists(fileName))
                {
                    Console.WriteLine("begin uploading file {0}", fileName);
                    var uploadRes = await new APIWork().UploadFile(new[] { fileName }, new[] { Path.GetFileName(fileName) }).ConfigureAwait(false);
                    foreach (FileResult res in uploadRes)
                    {
                        result = res.FileName;
                        log.DebugFormat("File {0} uploaded.", fileName);
                    }
                }
                else
                {
                    throw new Exception("File does not exist. " + fileName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("File upload: {0}", ex.Message);
                log.ErrorFormat("File upload: {0}", ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Compares full paths case-insensitively; the base directory gets exactly one trailing
        /// separator, so "C:\inbox2\a" does not pass for inbox "C:\inbox". An empty inbox setting
        /// means the current directory.
        /// </summary>
        private static bool IsInInbox(string filePath)
        {
            string inbox = string.IsNullOrEmpty(_configuration.InboxDirectory) ? "." : _configuration.InboxDirectory;
            string baseDir = Path.GetFullPath(inbox).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                + Path.DirectorySeparatorChar;
            return Path.GetFullPath(filePath).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }
    }
}
