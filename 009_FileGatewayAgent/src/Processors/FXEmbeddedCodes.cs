/*
 * Takes a document whose text carries embedded control codes, finds the codes and writes a copy of
 * the document without them. It then turns the codes into fields of a GatewayObject, authenticates
 * the user they name, uploads the stripped copy and sends the message through APIWork.
 * GWEmbeddedCodes stores the configuration and a fresh GatewayObject in static fields, and
 * ParseEmCodesAsync, StripCodes and the helpers read them from there. ParseEmCodesAsync detects
 * and strips, ProcessEmCodes splits the code text into one string per code, and StripCodes maps
 * each string by its first letter. Each path through ParseEmCodesAsync moves the input to the
 * complete, unauthorised or exception directory and has HandleException write an XML record beside
 * it.
 */
using System;
using System.Threading.Tasks;
using FENNOLIN.Entity.Api;
using log4net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using GARTEVIO.ServiceAgent;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Authentication;

namespace FileGatewayAgent.Processors
{
    public static class FXEmbeddedCodes
    {
        private static readonly ILog log =LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Replaced by GWEmbeddedCodes on each call; the later methods read it from here rather
        /// than taking it as a parameter.
        /// </summary>
        private static fConfig configuration = new fConfig();
        /// <summary>
        /// The message under construction for the file in progress, created in GWEmbeddedCodes and
        /// filled in StripCodes.
        /// </summary>
        private static GatewayObject faxObj;

        public static async Task GWEmbeddedCodes(string emFilePath, fConfig config)
        {
            // The callback is process-wide and is installed only when none is set, so a callback
            // set elsewhere is kept.
            if (ServicePointManager.ServerCertificateValidationCallback == null)
            {
                ServicePointManager.ServerCertificateValidationCallback =
                    Helper.ValidateRemoteCertificate;
            }

            try
            {
                // Both statics must be set before parsing starts because ParseEmCodesAsync and
                // StripCodes read them; a new GatewayObject keeps recipients and files from an
                // earlier call out of this one.
                configuration = config;
                faxObj = new GatewayObject();
                await ParseEmCodesAsync(emFilePath).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                log.ErrorFormat(ex.Message);
                string errFile = EmbeddedCodes.MoveFile(emFilePath,
                    Path.Combine(configuration.ExceptionDirectory, Path.GetFileName(emFilePath)));
                HandleException(ex, errFile);
            }
        }

        /// <summary>
        /// Serialises the message and the full exception text to the given path plus ".xml", so the
        /// record sits next to the moved file. It also writes success records, with the status
        /// carried in the exception message. An existing file of that name is overwritten.
        /// </summary>
        private static void HandleException(Exception err, string path)
        {
            fException xErr = new fException()
            {
                ErrorInfo = err.Message,
                ExtendedInfo = err.ToString()
            };

            string fileName = $"{path}.xml";
            XmlSerializer mySerializer = new XmlSerializer(typeof(fException));
            using (StreamWriter myWriter = new StreamWriter(fileName))
            {
                mySerializer.Serialize(myWriter, xErr);
                myWriter.Flush();
            }
        }

        /// <summary>
        /// Tries four detection steps in order and moves on only while no code text has been found.
        /// First the caret form as a single match, then the escape-character form with all matches
        /// joined, then the caret form again after line breaks are removed, then the literal "\033"
        /// form on the joined text. Found codes lead to a stripped copy, parsing and sending;
        /// otherwise the input goes to the exception directory.
        /// </summary>
        private static async Task ParseEmCodesAsync(string path)
        {
            int index = 0;
            bool emExist = false;
            string strCodes = string.Empty;
            string fileContent = string.Empty;
            string newFile = string.Empty;
            FileInfo emFileInfo = new FileInfo(path);
            Encoding currentEncoding;
            // A literal "^[" through a literal "^]"; without Singleline the dot does not cross a
            // newline, and being greedy it runs from the first opener on a line to the last closer
            // on it.
            string embededCodesPattern = @"\^\[.*\^]";
            // The ESC character followed by "[" through ESC followed by "]".
            string embededCodesPatternWithEscapeChar = @"\x1B\[.+\x1B\]";
            // The literal text backslash, 0, 3, 3 followed by a bracket, written out as characters
            // rather than as a control character.
            string embededCodesPatternWithEscapeCharInvoice = @"\\033\[.+\\033\]";
            log.Info("Start parsing em files. " + path);
            Regex regexCodes;

            try
            {
                // This constructor still honours a byte order mark, so CurrentEncoding read after
                // ReadToEnd can differ from Encoding.Default; the binary branch uses it to measure
                // the codes in bytes.
                using (StreamReader sr = new StreamReader(path, Encoding.Default))
                {
                    fileContent = sr.ReadToEnd();

                    currentEncoding = sr.CurrentEncoding;
                    log.DebugFormat("current file encoding: {0}", currentEncoding.ToString());

                    regexCodes = new Regex(embededCodesPattern, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(5));
                    // Only the first caret block is taken here, while the escape form collects
                    // every match.
                    if (regexCodes.IsMatch(fileContent))
                    {
                        strCodes = regexCodes.Match(fileContent).Value;
                    }
                    else
                    {
                        regexCodes = new Regex(embededCodesPatternWithEscapeChar, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(5));
                        MatchCollection matchEmbededCodes = regexCodes.Matches(fileContent);
                        foreach (Match subMatch in matchEmbededCodes)
                            strCodes = strCodes + subMatch.Value;
                    }
                    if (string.IsNullOrEmpty(strCodes))
                    {
                        regexCodes = new Regex(embededCodesPattern, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(5));
                        // Removing line breaks lets a caret block that spans lines match as one;
                        // the match comes from the joined text, so it may not occur verbatim in
                        // fileContent.
                        string tmpContent = fileContent.Replace(Environment.NewLine, string.Empty);
                        if (regexCodes.IsMatch(tmpContent))
                        {
                            strCodes = regexCodes.Match(tmpContent).Value;
                        }
                    }
                    if (string.IsNullOrEmpty(strCodes))
                    {
                        regexCodes = new Regex(embededCodesPatternWithEscapeCharInvoice, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(5));
                        string tmpContent = fileContent.Replace(Environment.NewLine, string.Empty);
                        MatchCollection matchEmbededCodes = regexCodes.Matches(tmpContent);
                        foreach (Match subMatch in matchEmbededCodes)
                            strCodes = strCodes + subMatch.Value;
                    }

                    if (!string.IsNullOrEmpty(strCodes))
                    {
                        log.Debug("Contain embedded codes");
                        emExist = true;
                        // The marker's character position becomes the binary start offset; it is
                        // -1 when the marker is absent, which the binary branch treats like zero.
                        if (!string.IsNullOrEmpty(configuration.BinaryDataStartIndex))
                        {
                            index = fileContent.IndexOf(configuration.BinaryDataStartIndex);
                        }
                    }
                    else
                    {
                        log.Debug("No embedded codes found.");
                        emExist = false;
                    }
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("ParseEmCodes: {0}", ex.Message);
                throw;
            }

            if (emExist)
            {
                string newExt = emFileInfo.Extension;
                if (!string.IsNullOrEmpty(configuration.InputFileType))
                {
                    newExt = string.Format(".{0}", configuration.InputFileType);
                    log.Debug("Swap file extension with input file type: " + newExt);
                }

                // Example: "job.txt" with InputFileType "pdf" becomes "job.txt...xxx.pdf" in the
                // same directory; without InputFileType the extension is repeated, giving
                // "job.txt...xxx.txt".
                newFile = Path.Combine(emFileInfo.DirectoryName, emFileInfo.Name + "...xxx" + newExt);
                log.Info("New file name: " + newFile);

                try
                {
                    // A stripped copy is written unless codes are to be preserved and no start
                    // marker longer than one character is configured; in that case the original
                    // file is sent as it is.
                    if (configuration.IsPreserveCodesInOutput == false
                        || configuration.BinaryDataStartIndex.Length > 1)
                    {
                        if (configuration.IsInputFileBinary == false)
                        {
                            log.Debug("Start stripping non binary content...");
                            using (StreamWriter sw = new StreamWriter(newFile, false, Encoding.Default))
                            {
                                string output = string.Empty;
                                // Case-insensitive search for the detected code text; when several
                                // matches were joined, the combined text usually does not occur as
                                // one run, and the else branch removes the codes instead.
                                int valueIndex = fileContent.IndexOf(strCodes, StringComparison.InvariantCultureIgnoreCase);
                                if (valueIndex != -1)
                                {
                                    output = fileContent.Remove(valueIndex, strCodes.Length);
                                    // Turns each LF not preceded by CR into CRLF and leaves
                                    // existing CRLF pairs alone.
                                    output = Regex.Replace(output, @"(?<!\r)\n", "\r\n", RegexOptions.None, TimeSpan.FromSeconds(5));
                                }
                                else
                                {
                                    int startIndex = fileContent.IndexOf("^[", StringComparison.InvariantCultureIgnoreCase);
                                    int lastIndex = fileContent.LastIndexOf("^]", StringComparison.InvariantCultureIgnoreCase);
                                    if (startIndex != -1 || lastIndex != -1)
                                    {
                                        // Removes from the first "^[" through the end of the last
                                        // "^]", the +2 covering the closer itself. Example: opener
                                        // at 0 and closer at 30 removes 32 characters.
                                        fileContent = fileContent.Remove(startIndex, (lastIndex - startIndex) + 2);
                                    }
                                    else
                                    {
                                        // regexCodes still holds the last pattern tried during
                                        // detection, so removal uses the form that found the
                                        // codes.
                                        MatchCollection matchEmbededCodes = regexCodes.Matches(fileContent);
                                        foreach (Match subMatch in matchEmbededCodes)
                                        {
                                            // Removes the first ordinal occurrence of each match's
                                            // text.
                                            int subIndex = fileContent.IndexOf(subMatch.Value, StringComparison.Ordinal);
                                            if (subIndex != -1)
                                            {
                                                fileContent = fileContent.Remove(subIndex, subMatch.Value.Length);
                                            }
                                        }
                                    }

                                    output = Regex.Replace(fileContent, @"(?<!\r)\n", "\r\n", RegexOptions.None, TimeSpan.FromSeconds(5));
                                }

                                // TrimStart drops whitespace and line breaks left in front of the
                                // document once the codes were cut out.
                                sw.Write(output.TrimStart());
                            }
                        }
                        else
                        {
                            int bstart = 0;
                            log.Debug("Start stripping binary content...");
                            using (BinaryReader reader = new BinaryReader(emFileInfo.
                                Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                            {
                                byte[] bybuff = reader.ReadBytes(Convert.ToInt32(emFileInfo.Length));

                                // Without a start marker the copy begins right after the codes,
                                // measured as their byte length in the detected encoding. Example:
                                // 40 code characters in a single-byte encoding skip 40 bytes; a
                                // marker found at character 120 makes 120 the byte offset.
                                if (index <= 0)
                                {
                                    bstart = currentEncoding.GetBytes(strCodes).Length;
                                }
                                else
                                {
                                    bstart = index;
                                }

                                FileStream fs = new FileStream(newFile, FileMode.Create, FileAccess.Write);
                                using (BinaryWriter bw = new BinaryWriter(fs))
                                {
                                    // Copies every byte from bstart on, but drops CR or LF in the
                                    // first two positions so the line break that ended the codes
                                    // is not carried over. Example: bytes 13, 10, 37 at bstart
                                    // leave just 37.
                                    for (int m = bstart; m < bybuff.Length; m++)
                                    {
                                        if (m == bstart || m == bstart + 1)
                                        {
                                            if (!bybuff[m].ToString().Equals("13") && !bybuff[m].ToString().Equals("10"))
                                            {
                                                bw.Write(bybuff[m]);
                                            }
                                        }
                                        else
                                        {
                                            bw.Write(bybuff[m]);
                                        }
                                    }
                                }

                                fs.Close();
                                fs.Dispose();
                            }
                        }
                    }
                    else
                    {
                        // newFile now names the input itself, which is uploaded unchanged.
                        newFile = emFileInfo.FullName;
                    }
                }
                catch (Exception ex)
                {
                    log.Error("ProcessEmcodesErr 98: " + ex.Message);
                    // GWEmbeddedCodes catches this and moves the input to the exception directory.
                    throw new Exception("ProcessEmcodesErr 98: " + ex.Message, ex.InnerException);
                }

                // Parsing runs outside both try blocks here, so a failure in ProcessEmCodes also
                // reaches the catch in GWEmbeddedCodes.
                ArrayList emSegments = ProcessEmCodes(strCodes, newFile);
                try
                {
                    string outputResult = await StripCodes(emSegments, newFile,
                        Path.GetFileName(newFile)).ConfigureAwait(false);
                    // Successful files go to a per-day subfolder named in yyyyMMdd form under the
                    // complete directory.
                    string completeDepositPath = Path.Combine(configuration.CompleteDirectory, DateTime.Now.ToString("yyyyMMdd"));
                    EmbeddedCodes.CreateWorkDirectory(completeDepositPath);
                    EmbeddedCodes.MoveFile(newFile, Path.Combine(completeDepositPath,
                        Path.GetFileName(newFile)));
                    string hpdsFile = EmbeddedCodes.MoveFile(path, Path.Combine(completeDepositPath,
                        Path.GetFileName(path)));
                    // The success record reuses the exception XML format and is written next to
                    // the moved input.
                    HandleException(new Exception("Message create success: " + outputResult), hpdsFile);
                }
                catch (InvalidCredentialException icex)
                {
                    log.Error("Invalid credential: " + icex.Message);
                    string errFile = EmbeddedCodes.MoveFile(path,
                        Path.Combine(configuration.UnauthorisedDirectory, Path.GetFileName(path)));
                    EmbeddedCodes.MoveFile(newFile,
                        Path.Combine(configuration.UnauthorisedDirectory, Path.GetFileName(newFile)));
                    HandleException(icex, errFile);
                }
                catch (Exception ex)
                {
                    log.Error("ProcessEmcodesErr 174: " + ex.Message);
                    string errFile = EmbeddedCodes.MoveFile(path,
                        Path.Combine(configuration.ExceptionDirectory, Path.GetFileName(path)));
                    EmbeddedCodes.MoveFile(newFile,
                        Path.Combine(configuration.ExceptionDirectory, Path.GetFileName(newFile)));
                    HandleException(ex, errFile);
                }
            }
            else
            {
                log.Warn("Unable to detect embedded codes.");
                string errFile = EmbeddedCodes.MoveFile(path,
                    Path.Combine(configuration.ExceptionDirectory, Path.GetFileName(path)));
                // The file is still given an XML record so the reason is kept beside it.
                HandleException(new Exception("No embedded codes found."), errFile);
            }
        }

        /// <summary>
        /// Fills the shared GatewayObject from the code list, authenticates, attaches the cover
        /// page and the uploaded document, then sends. Returns the API message on success; throws
        /// InvalidCredentialException when authentication fails and a plain exception when there is
        /// no recipient or the send fails.
        /// </summary>
        private static async Task<string> StripCodes(ArrayList emCodes, string attachmentPath, string attachmentName)
        {
            log.DebugFormat("Start stripping codes...");
            string returnStatus = string.Empty;
            string billingCode = string.Empty;
            string senderName = string.Empty;
            string userName = string.Empty;
            string subject = string.Empty;
            string notes = string.Empty;
            string dateTime = DateTime.Now.ToString();
            int priority = 60;
            bool coverPage = configuration.InclSenderCoverPage;
            bool cpSelectCode = false;
            string coverpageName = string.Empty;
            bool excludeCP = false;
            string tmpRecipient = string.Empty;
            // Counter shared by K codes and unrecognised codes, so their keys number in order of
            // appearance. Example: "KA1", "Wx", "KB2" give "Track Key 1", "Track Custom 2", "Track
            // Key 3" with values "A1", "x", "B2".
            int strCount = 1;
            ArrayList faxAddr = new ArrayList();
            ArrayList faxRcpt = new ArrayList();
            ArrayList companyName = new ArrayList();

            try
            {
                // NoCover starts from InclSenderCoverPage; an E code forces it true, and a Y code
                // sets it false afterwards only when no E code appeared.
                faxObj.NoCover = coverPage;
                foreach (string oString in emCodes)
                {
                    // ProcessEmCodes returns no empty strings, so a first character always exists;
                    // it selects the field and the rest, trimmed except for tracking values, is
                    // the value.
                    string args = oString.Substring(0, 1).ToUpper();
                    switch (args)
                    {
                        case "B":
                            billingCode = oString.Remove(0, 1).Trim();
                            faxObj.BillingCode = billingCode;
                            break;
                        case "C":
                            notes = oString.Remove(0, 1).Trim();
                            faxObj.Notes = notes;
                            break;
                        case "D":
                            // Each D code appends one entry to every per-recipient list so they
                            // stay aligned by index; addresses recognised as email are never
                            // marked raw.
                            tmpRecipient = oString.Remove(0, 1).Trim();
                            faxAddr.Add(tmpRecipient);
                            faxObj.RecipientAddress.Add(oString.Remove(0, 1).Trim());
                            faxObj.IsEmail.Add(IsEmail(tmpRecipient));
                            if (IsEmail(tmpRecipient))
                            {
                                faxObj.IsRaw.Add(false);
                            }
                            else
                            {
                                faxObj.IsRaw.Add(configuration.IsRaw);
                            }
                            faxObj.Notification.Add(string.Empty);
                            faxObj.MSFNotification.Add(false);
                            faxObj.MSSNotification.Add(false);
                            break;
                        case "M":
                            subject = oString.Remove(0, 1).Trim();
                            faxObj.Subject = subject;
                            break;
                        case "N":
                            // Names and companies are appended in their own order, so they line up
                            // with addresses only when the codes list them in the same order.
                            faxRcpt.Add(oString.Remove(0, 1).Trim());
                            faxObj.RecipientName.Add(oString.Remove(0, 1).Trim());
                            break;
                        case "G":
                            companyName.Add(oString.Remove(0, 1).Trim());
                            faxObj.RecipientCompany.Add(oString.Remove(0, 1).Trim());
                            break;
                        case "O":
                            userName = oString.Remove(0, 1).Trim();
                            faxObj.Username = userName;
                            break;
                        case "P":
                            // A non-numeric value makes Convert.ToInt32 throw, which reaches the
                            // general catch in ParseEmCodesAsync.
                            priority = Convert.ToInt32(oString.Remove(0, 1).Trim());
                            faxObj.Priority = priority;
                            break;
                        case "S":
                            senderName = oString.Remove(0, 1).Trim();
                            faxObj.SenderName = senderName;
                            break;
                        case "T":
                            dateTime = oString.Remove(0, 1).Trim();
                            faxObj.ScheduleDate = dateTime;
                            break;
                        case "Y":
                            cpSelectCode = true;
                            break;
                        case "Z":
                            string cpName = coverpageName = oString.Remove(0, 1).Trim();
                            faxObj.CoverPageName = cpName;
                            break;
                        case "K":
                            faxObj.TrackingKeys.Add("Track Key " + strCount);
                            faxObj.TrackingValues.Add(oString.Remove(0, 1));
                            strCount++;
                            break;
                        case "E":
                            excludeCP = faxObj.NoCover = true;
                            break;
                        case "Q":
                            // ignore
                            break;
                        case "R":
                            // ignore
                            break;
                        case "X":
                            // ignore
                            break;
                        default:
                            faxObj.TrackingKeys.Add("Track Custom " + strCount);
                            faxObj.TrackingValues.Add(oString.Remove(0, 1));
                            strCount++;
                            break;
                    }
                }

                // The name from the O code is authenticated; with no O code an empty string is
                // passed.
                long authRes = await ValidateControlFileUser(userName).ConfigureAwait(false);
                // Results above 2 count as success, and the numeric result replaces the username
                // in the request.
                if (authRes > 2)
                {
                    faxObj.Username = authRes.ToString();
                    if (excludeCP == false)
                    {
                        if (cpSelectCode)
                        {
                            faxObj.NoCover = false;
                        }

                    }

                    // The cover page is listed first among the files and flagged for merging,
                    // ahead of the uploaded document.
                    if (!string.IsNullOrEmpty(coverpageName))
                    {
                        faxObj.CoverPageName = coverpageName;
                        faxObj.FileGuid.Add(coverpageName);
                        faxObj.FileName.Add(coverpageName);
                        faxObj.IsDocMerge.Add(true);
                    }

                    // Checked after authentication, so a file without recipients but with a bad
                    // user still ends in the unauthorised directory.
                    if (faxAddr.Count < 1)
                    {
                        log.DebugFormat("No fax address found.");
                        throw new Exception("No fax address found in file. ");
                    }

                    var uploadRes = await UploadFile(new[] { attachmentPath },
                        new[] { attachmentName }).ConfigureAwait(false);
                    // Upload results follow the cover page and are not flagged for merging.
                    foreach (FileResult result in uploadRes)
                    {
                        faxObj.FileGuid.Add(result.Id);
                        faxObj.FileName.Add(result.FileName);
                        faxObj.IsDocMerge.Add(false);
                    }

                    var processRes = await new APIWork().Send(faxObj).ConfigureAwait(false);
                    if (processRes.IsSuccess())
                    {
                        returnStatus = processRes.Message;
                    }
                    else
                    {
                        throw new Exception("Message send failed: " + processRes.Message);
                    }
                }
                else
                {
                    throw new InvalidCredentialException("Invalid auth value. User authorization failed.");
                }
            }
            catch (Exception)
            {
                throw;
            }

            return returnStatus;
        }

        /// <summary>
        /// Rewrites all three code forms into the caret form and splits the text into one string
        /// per code. ESC-*-p-digits-x sequences are removed first, then ESC becomes '^', ']'
        /// becomes '[' and the literal "\033" becomes '^', so every delimiter reads "^[". Example:
        /// "^[DFAX1^]^[MHello^]" becomes "^[DFAX1^[^[MHello^[", which splits into "DFAX1" and
        /// "MHello". Empty pieces are dropped, so each result has at least one character.
        /// </summary>
        internal static ArrayList ProcessEmCodes(string codes, string processFilePath)
        {
            log.Info("Start rx codes...");
            ArrayList outputs = new ArrayList();
            char split = '\u001b';
            char newLn = ']';
            char newLine = '[';
            char esc = '^';
            string newLineStr = @"\r\n";
            string pattern = @"\x1B\x2Ap\d+x"; //pattern will match the text \x1B\x2Ap450x
            string esc2 = @"\033";

            foreach (string split2 in Regex.Replace(codes, pattern, string.Empty, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(5)).
                Replace(split, esc).
                Replace(newLn, newLine).
                Replace(esc2, @"^").
                Trim(newLineStr.ToCharArray()).
                Split(new[] { "^[" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Drops a trailing '^' and surrounding whitespace such as line breaks between
                // codes.
                string em = split2.ToString().TrimEnd(new[] { esc, newLn }).Trim();

                if (!string.IsNullOrEmpty(em))
                {
                    outputs.Add(em);
                }
            }

            return outputs;
        }

        private static bool IsEmail(string addr)
        {
            if (addr.EndsWith("FMT=PDF", StringComparison.InvariantCultureIgnoreCase) ||
                addr.EndsWith("FMT=TIF", StringComparison.InvariantCultureIgnoreCase))
            {
                addr = addr.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0];
            }

            return Regex.IsMatch(addr, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$",
                RegexOptions.None, TimeSpan.FromSeconds(5));
        }

        private static async Task<long> ValidateControlFileUser(string user)
        {
            // The reply is converted to a number; a non-numeric reply throws FormatException to
            // StripCodes.
            return Convert.ToInt64(await new APIWork().Authenticate(user));
        }

        /// <summary>
        /// Writes the result count and each id and name to the console before returning the
        /// results.
        /// </summary>
        private static async Task<IEnumerable<FileResult>> UploadFile(string[] files, string[] names)
        {
            var result = await new APIWork().UploadFile(files, names);
            Console.WriteLine("file uploaded: {0}", result.Count());
            foreach (FileResult file in result)
            {
                Console.WriteLine("{0}:{1}", file.Id, file.FileName);
            }

            return result;
        }
    }
}
