using System;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing;
using System.Security.Principal;
using FENNOLIN.Secure;
using System.Xml.Serialization;
using System.Text;
using log4net;

namespace FENNOLIN.Network.IO
{
    /// <summary>
    /// Implements IDisposable so a using block ends any impersonation and blanks the stored
    /// credentials when the instance is done.
    /// </summary>
    public class FileManager : IDisposable
    {
        #region ATTRIBUTES
        /// <summary>
        /// Shared by all instances; debug entries trace access and file reads, and error entries
        /// carry the exception details, a redacted path and the thread's Windows identity.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(FileManager));
        private String _UserName = String.Empty;
        private String _Domain = String.Empty;
        private String _Password = String.Empty;
        private String _Error = String.Empty;
        /// <summary>
        /// Active impersonation, or null when none. ImpersonateUser logs in only while this is
        /// null, and TerminateImpersonation sets it back to null, so repeated or nested access
        /// calls reuse one login until it is ended.
        /// </summary>
        private Impersonation _Impersonate = null;
        private Exception _LastException = null;
        /// <summary>
        /// Static, so every instance and every ".enc" read and write in the class passes the same
        /// key to FileSecure.
        /// </summary>
        private static readonly String _FileKey = "{FILE-KEY-PLACEHOLDER}";
        /// <summary>
        /// Network connection opened by AccessUNCPath for UNC paths and disposed by
        /// TerminateUNCAccess; while it is set, later AccessUNCPath calls reuse it whatever server
        /// they name.
        /// </summary>
        private NetworkAccesser _NetAcc;
        #endregion //ATTRIBUTES

        #region PROPERTIES
        /// <summary>
        /// To get latest error
        /// </summary>
        public String Error { get { return _Error; } }
        /// <summary>
        /// To get latest exception happened
        /// </summary>
        public Exception LastException { get { return _LastException; } }

        /// <summary>
        /// Records the failure of the latest failing public call; a null exception would clear both
        /// Error and LastException. The fields are overwritten, not accumulated, and nothing resets
        /// them when a later call succeeds, so an older error can still be read after a call that
        /// returned true.
        /// </summary>
        private void SetError(Exception ex)
        {
            _Error = ex != null ? ex.Message : String.Empty;
            _LastException = ex;
        }
        #endregion //PROPERTIES

        /// <summary>
        /// Default constructor
        /// To be used when access folder where exteranl server / domain user is not required
        /// </summary>
        public FileManager()
        {
            //Default
        }

        /// <summary>
        /// To be used when access folder where exteranl server / domain user is required
        /// </summary>
        /// <param name="username"></param>
        /// <param name="domain"></param>
        /// <param name="password"></param>
        public FileManager(String username, String domain, String password)
        {
            // Credentials are stored as given, with no splitting or trimming. A blank user name or
            // password later makes ImpersonateUser skip the login, while AccessUNCPath still
            // builds a network credential from them.
            _UserName = username;
            _Domain = domain;
            _Password = password;
        }
        /// <summary>
        /// To be used when access folder where exteranl server / domain user is required
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public FileManager(String username, String password)
        {
            String tUserNameAll = username;
            if(username.Contains("\\"))
            {
                _Domain = username.Substring(0, username.IndexOf("\\")).Trim();
                tUserNameAll = username.Substring(username.IndexOf("\\")+1).Trim();
            }
            _UserName = tUserNameAll;
            _Password = password;
        }

        /// <summary>
        /// To encrypt a single file
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="outputFile"></param>
        /// <returns>Process result, true = success</returns>
        public bool EncryptSingleFile(String inputFile, String outputFile)
        {
            // Uses ImpersonateUser directly rather than GrantAccess, so the stored user is
            // impersonated whatever the path and no network connection is opened. Any existing
            // output is overwritten, and a missing or hidden input writes nothing yet still
            // returns true.
            Boolean lRes = true;
            try
            {
                ImpersonateUser();
                EncryptFile(inputFile, outputFile);
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
            }
            finally
            {
                // Runs even when the login failed; TerminateImpersonation does nothing when
                // _Impersonate is already null.
                TerminateImpersonation();
            }

            return lRes;
        }

        /// <summary>
        /// To encrypt multiple file or files in a folder
        /// </summary>
        /// <param name="inputs"></param>
        /// <param name="inclSubFolders"></param>
        /// <returns>Process result, true = success</returns>
        public bool EncryptMultipleFile(String[] inputs, Boolean inclSubFolders)
        {
            Boolean lRes = true;
            try
            {
                ImpersonateUser();
                // An entry with no extension is treated as a folder and anything else as a file,
                // so a folder whose name contains a dot goes to EncryptFile, where FileInfo.Exists
                // is false for a folder and nothing is written. Files are encrypted beside
                // themselves, "D:\x\a.pdf" becoming "D:\x\a.pdf.enc", and the plain file is kept.
                // A null array or the first exception ends the call with false, leaving outputs
                // already written in place.
                foreach (String input in inputs)
                {
                    if (String.IsNullOrWhiteSpace(Path.GetExtension(input)))
                    { EncryptFolder(input, inclSubFolders); }
                    else
                    {
                        String outFile = String.Format("{0}.enc", input);
                        EncryptFile(input, outFile);
                    }
                }
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
            }
            finally
            {
                TerminateImpersonation();
            }

            return lRes;
        }

        /// <summary>
        /// To decrypt a single file
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="outputFile"></param>
        /// <returns>Process result, true = success</returns>
        public bool DecryptSingleFile(String inputFile, String outputFile)
        {
            Boolean lRes = true;
            try
            {
                // As with EncryptSingleFile, the stored user is impersonated for any path, and a
                // missing or hidden input is skipped without error.
                ImpersonateUser();
                DecryptFile(inputFile, outputFile);
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
            }
            finally
            {
                TerminateImpersonation();
            }

            return lRes;
        }

        /// <summary>
        /// To decrypt multiple file or file in a folder
        /// </summary>
        /// <param name="inputs"></param>
        /// <param name="inclSubFolders"></param>
        /// <returns>Process result, true = success</returns>
        public bool DecryptMultipleFile(String[] inputs, Boolean inclSubFolders)
        {
            Boolean lRes = true;
            try
            {
                ImpersonateUser();
                // Entries without an extension go to DecryptFolder; files whose extension is not
                // ".enc" in any letter case are skipped without error. The first failure stops the
                // loop and earlier decrypted outputs stay on disk.
                foreach (String input in inputs)
                {
                    String extension = Path.GetExtension(input);
                    if (String.IsNullOrWhiteSpace(extension))
                    { DecryptFolder(input, inclSubFolders); }
                    else
                    {
                        if (extension.ToLowerInvariant().Equals(".enc"))
                        {
                            // The output is written beside the input with ".enc" removed.
                            // Example: "\\srv\d\a.pdf.enc" writes "\\srv\d\a.pdf".
                            String outFile = input.Remove(input.Length - extension.Length);
                            DecryptFile(input, outFile);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
            }
            finally
            {
                TerminateImpersonation();
            }

            return lRes;
        }

        /// <summary>
        /// To drop (save) bytes into a file
        /// If file extension is .enc, all file will be encrypted
        /// </summary>
        /// <param name="destination">Where to store the file</param>
        /// <param name="fileBytes">File content in byte array</param>
        /// <returns>if success = true</returns>
        public Boolean DropFile(String destination, Byte[] fileBytes)
        {
            Boolean lRes = true;
            var ownServer = false;
            try
            {
                // A null array is reported as a false result through the catch below rather than
                // thrown to the caller; an empty array is passed on and written like any other
                // content.
                if (fileBytes != null)
                {
                    // The normalized path drives access, folder creation, the extension test and
                    // the write; only the error log uses the caller's original string.
                    String pDestination = FilePath.GetUNCPath(destination);
                    // Access must be opened before the folder is created and the file written,
                    // since both need the impersonated or network rights. ownServer records which
                    // kind was opened so the finally releases the same kind; if GrantAccess
                    // throws, ownServer is still false and the finally only tries to release a
                    // network connection.
                    GrantAccess(pDestination, out ownServer);

                    CreateDirIfNotExist(pDestination);
                    Byte[] newBinary = fileBytes;
                    if (System.IO.Path.GetExtension(pDestination).ToLowerInvariant().Equals(".enc", StringComparison.InvariantCultureIgnoreCase))
                    { newBinary = FileSecure.EncryptFile(fileBytes, _FileKey); }
                    // FileMode.Create truncates an existing file, and FileShare.ReadWrite lets
                    // other handles keep reading or writing it while this write runs.
                    using (FileStream fs = new FileStream(pDestination, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        fs.Write(newBinary, 0, newBinary.Length);
                    }
                }
                else { throw new ArgumentException("File corrupted!"); }
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                // Messages longer than 512 characters are cut to their first 499 and tagged: a
                // 600-character message is logged as 499 + 14 = 513 characters, while one of
                // exactly 512 is logged whole.
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                // GetWin32Exception searches the exception and two levels of inner exceptions, so
                // a wrapped access or network error still shows its Windows code; otherwise "N/A"
                // is logged.
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[DropFile] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    SafeGetThreadIdentity());
            }
            finally
            {
                // Releases only what this call's GrantAccess opened: the impersonation when
                // ownServer is true, otherwise the connection held in _NetAcc.
                TerminateAccess(ownServer);
            }
            return lRes;
        }

        /// <summary>
        /// To move a file from soure to destination
        /// </summary>
        /// <param name="destination">Where the main file exists</param>
        /// <param name="newDestination">Where the file need to be moved</param>
        /// <returns>if success = true</returns>
        public Boolean MoveFile(String destination, String newDestination)
        {
            Boolean lRes = true;
            var ownServer = false;
            try
            {
                // The comparison runs on the raw strings, ordinal and case-sensitive, before
                // normalization, so "a.txt" and "A.TXT", or a local and a UNC spelling of one
                // file, are not caught here.
                if (destination.Equals(newDestination))
                { throw new ArgumentException("Moving to the same path is not allowed!"); }
                String pDestination = FilePath.GetUNCPath(destination);
                String pNewDestination = FilePath.GetUNCPath(newDestination);

                // Access is opened from the source path only; the destination is reached under
                // that same impersonation or network connection.
                GrantAccess(pDestination, out ownServer);
                // The destination folder is made first, since both the rewrite branch and MoveTo
                // need it to exist.
                CreateDirIfNotExist(pNewDestination);
                FileInfo file = new FileInfo(pDestination);
                // The source is checked under its exact name; unlike the read methods, no ".enc"
                // or plain twin is tried, so a missing source fails with "File does not exist!".
                if (file.Exists)
                {
                    // When either side is ".enc", the file is rewritten rather than moved. A
                    // ".enc" source is decrypted and a ".enc" destination is encrypted, and the
                    // source file is left in place. When both sides are ".enc", the bytes are
                    // decrypted and encrypted again, so the new file stays encrypted.
                    if (System.IO.Path.GetExtension(pDestination).ToLowerInvariant().Equals(".enc") || System.IO.Path.GetExtension(pNewDestination).ToLowerInvariant().Equals(".enc"))
                    {
                        using (FileStream fs = new FileStream(pDestination, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            // The whole source is loaded into one buffer sized from the stream
                            // length; for example "r.txt" moved to "r.txt.enc" writes an encrypted
                            // copy and keeps "r.txt".
                            Byte[] bin = new Byte[fs.Length];
                            fs.Read(bin, 0, bin.Length);
                            Byte[] newBin = bin;
                            if (System.IO.Path.GetExtension(pDestination).ToLowerInvariant().Equals(".enc"))
                            { newBin = FileSecure.DecryptFile(bin, _FileKey); }
                            if (System.IO.Path.GetExtension(pNewDestination).ToLowerInvariant().Equals(".enc"))
                            { newBin = FileSecure.EncryptFile(newBin, _FileKey); }
                            using (FileStream fnew = new FileStream(pNewDestination, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                            {
                                fnew.Write(newBin, 0, newBin.Length);
                            }
                        }
                    }
                    else
                    { file.MoveTo(pNewDestination); }
                }
                else { throw new ArgumentException("File does not exist!"); }
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                // Both the source and the destination are logged as the caller gave them, each
                // passed through RedactPath.
                log.ErrorFormat("[MoveFile] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Source={3} Destination={4} ThreadIdentity={5}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    RedactPath(newDestination),
                    SafeGetThreadIdentity());
            }
            finally
            {
                TerminateAccess(ownServer);
            }
            return lRes;
        }

        /// <summary>
        /// To serialize object into xml
        /// If file extension is .enc, all file will be encrypted
        /// </summary>
        /// <param name="destination">Where to store the file</param>
        /// <param name="type">Type of the object</param>
        /// <param name="obj">Object to be serialize</param>
        /// <returns>if success = true</returns>
        public Boolean SerializeXml(String destination, Type type, Object obj)
        {
            Boolean lRes = true;
            var ownServer = false;
            try
            {
                String pDestination = FilePath.GetUNCPath(destination);

                // Access is opened before the folder check and write, and released in the finally
                // whether serialization succeeds or not.
                GrantAccess(pDestination, out ownServer);

                CreateDirIfNotExist(pDestination);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Disposing the StreamWriter flushes the XML into the buffer and also closes
                    // memoryStream, which is why its content is taken with ToArray, still allowed
                    // on a closed MemoryStream, rather than by reading the stream back.
                    using (StreamWriter sreamWriter = new StreamWriter(memoryStream))
                    {
                        //Write
                        XmlSerializer xsSubmit = new XmlSerializer(type);
                        // A type that XmlSerializer cannot handle, or an obj that does not match
                        // it, throws here; because the file is opened only afterwards, an existing
                        // file at the destination is left untouched in that case.
                        xsSubmit.Serialize(sreamWriter, obj);
                    }

                    // The plain bytes are wrapped first and replaced by the encrypted bytes for
                    // ".enc" destinations, so one WriteTo call serves both cases.
                    MemoryStream streamFlow = new MemoryStream(memoryStream.ToArray());
                    if (System.IO.Path.GetExtension(pDestination).ToLowerInvariant().Equals(".enc"))
                    { streamFlow = new MemoryStream(FileSecure.EncryptFile(memoryStream.ToArray(), _FileKey)); }

                    // FileMode.Create replaces any previous content at the destination.
                    using (FileStream fs = new FileStream(pDestination, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        streamFlow.WriteTo(fs);
                    }
                }
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[SerializeXml] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    SafeGetThreadIdentity());
            }
            finally
            {
                TerminateAccess(ownServer);
            }
            return lRes;
        }

        /// <summary>
        /// To deserialize xml file content into an object
        /// Only "Enc" file need to be decrypted
        /// </summary>
        /// <param name="destination">Where to store the file</param>
        /// <param name="type">Type of the object</param>
        /// <param name="desObj">Deserialized object</param>
        /// <returns>if success = true</returns>
        public Boolean DeserializeXml(String destination, Type type, out Object desObj)
        {
            Boolean lRes = true;
            var ownServer = false;
            // Set before the try so the out value is null whenever false is returned.
            desObj = null;
            try
            {
                String pPath = FilePath.GetUNCPath(destination);
                GrantAccess(pPath, out ownServer);

                // IsPathExist may swap pPath to its twin, so asking for "cfg.xml" reads
                // "cfg.xml.enc" when only that exists, and the extension test below then sees the
                // swapped name and decrypts it.
                if (IsPathExist(ref pPath))
                {
                    CreateDirIfNotExist(pPath);
                    using (FileStream fs = new FileStream(pPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        Stream stream = fs;
                        // A plain file is deserialized straight from the FileStream; an encrypted
                        // one is read whole, decrypted, and deserialized from memory.
                        if (System.IO.Path.GetExtension(pPath).ToLowerInvariant().Equals(".enc"))
                        {
                            Byte[] bin = new Byte[fs.Length];
                            fs.Read(bin, 0, bin.Length);
                            stream = new MemoryStream(FileSecure.DecryptFile(bin, _FileKey));
                        }

                        XmlSerializer xsSubmit = new XmlSerializer(type);
                        desObj = xsSubmit.Deserialize(stream);
                        // The explicit close covers the decrypted MemoryStream, which the using
                        // block does not own; when stream is fs itself, the using disposes it a
                        // second time, which a FileStream allows.
                        stream.Flush();
                        stream.Close();
                        stream.Dispose();
                    }
                }
                else { throw new ArgumentException("File does not exist!"); }
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[DeserializeXml] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    SafeGetThreadIdentity());
            }
            finally
            {
                TerminateAccess(ownServer);
            }
            return lRes;
        }

        /// <summary>
        /// To write a file
        /// </summary>
        /// <param name="destination">Where to store the file</param>
        /// <param name="content">File content in string</param>
        /// <param name="fileSize">File size</param>
        /// <returns>if success = true</returns>
        public Boolean WriteFile(String destination, String content, out Int32 fileSize)
        {
            Boolean lRes = true;
            var ownServer = false;
            // fileSize stays 0 on failure. The private overload normalizes the path again itself,
            // and its result is the number of bytes written: "héllo" in UTF-8 is 6 bytes, so a
            // plain target reports 6, while a ".enc" target reports the encrypted length.
            fileSize = 0;
            try
            {
                String pPath = FilePath.GetUNCPath(destination);
                GrantAccess(pPath, out ownServer);

                fileSize = WriteFile(destination, content, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[WriteFile] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    SafeGetThreadIdentity());
            }
            finally { TerminateAccess(ownServer); }
            return lRes;
        }

        /// <summary>
        /// To write a file with charset encoding
        /// </summary>
        /// <param name="destination">Where to store the file</param>
        /// <param name="content">File content in string</param>
        /// <param name="encoding">System.Text.Encoding encoding</param>
        /// <param name="fileSize">File size</param>
        /// <returns>if success = true</returns>
        public Boolean WriteFile(String destination, String content, Encoding encoding, out Int32 fileSize)
        {
            Boolean lRes = true;
            var ownServer = false;
            fileSize = 0;
            try
            {
                String pPath = FilePath.GetUNCPath(destination);
                GrantAccess(pPath, out ownServer);

                // Same as the UTF-8 overload but with the caller's encoding, whose GetBytes adds
                // no byte order mark: "abc" in Encoding.Unicode writes 6 bytes.
                fileSize = WriteFile(destination, content, encoding);
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[WriteFile] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    SafeGetThreadIdentity());
            }
            finally
            {
                TerminateAccess(ownServer);
            }
            return lRes;
        }

        /// <summary>
        /// To write append content to file
        /// </summary>
        /// <param name="destination">Where to store the file</param>
        /// <param name="content">File content in string</param>
        /// <param name="fileSize">File size</param>
        /// <returns>if success = true</returns>
        public Boolean AppendFile(String destination, String content, out Int32 fileSize)
        {
            Boolean lRes = true;
            var ownServer = false;
            fileSize = 0;
            try
            {
                String pPath = FilePath.GetUNCPath(destination);
                GrantAccess(pPath, out ownServer);

                // fileSize is the size of the whole file after the append, not of the appended
                // text; the private AppendFile works it out.
                fileSize = AppendFile(destination, content, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[AppendFile] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    SafeGetThreadIdentity());
            }
            finally
            {
                TerminateAccess(ownServer);
            }
            return lRes;
        }

        /// <summary>
        /// To write append content to file with charset encoding
        /// </summary>
        /// <param name="destination">Where to store the file</param>
        /// <param name="content">File content in string</param>
        /// <param name="encoding">System.Text.Encoding encoding</param>
        /// <param name="fileSize">File size</param>
        /// <returns>if success = true</returns>
        public Boolean AppendFile(String destination, String content, Encoding encoding, out Int32 fileSize)
        {
            Boolean lRes = true;
            var ownServer = false;
            fileSize = 0;
            try
            {
                String pPath = FilePath.GetUNCPath(destination);
                GrantAccess(pPath, out ownServer);

                // Same as the UTF-8 overload with the caller's encoding; the stored ".enc" content
                // is still re-encrypted as a whole.
                fileSize = AppendFile(destination, content, encoding);
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[AppendFile] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    SafeGetThreadIdentity());
            }
            finally
            {
                TerminateAccess(ownServer);
            }
            return lRes;
        }

        /// <summary>
        /// To read (default encoding = UTF8)
        /// Only "Enc" file need to be decrypted
        /// </summary>
        /// <param name="destination">File location</param>
        /// <param name="content">File content in string</param>
        /// <returns>if success = true</returns>
        public Boolean ReadToEnd(String destination, out String content)
        {
            Boolean lRes = true;
            var ownServer = false;
            content = String.Empty;
            try
            {
                String pPath = FilePath.GetUNCPath(destination);
                GrantAccess(pPath, out ownServer);

                // content stays empty on failure, including when neither the path nor its plain or
                // ".enc" twin exists.
                content = ReadToEnd(destination, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[ReadToEnd] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    SafeGetThreadIdentity());
            }
            finally { TerminateAccess(ownServer); }
            return lRes;
        }

        /// <summary>
        /// To read with charset encoding
        /// Only "Enc" file need to be decrypted
        /// </summary>
        /// <param name="destination">File location</param>
        /// <param name="encoding">System.Text.Encoding encoding</param>
        /// <param name="content">File content in string</param>
        /// <returns>if success = true</returns>
        public Boolean ReadToEnd(String destination, Encoding encoding, out String content)
        {
            Boolean lRes = true;
            var ownServer = false;
            content = String.Empty;
            try
            {
                String pPath = FilePath.GetUNCPath(destination);
                GrantAccess(pPath, out ownServer);

                // The given encoding is only a default: the private ReadToEnd lets a byte order
                // mark in the file override it.
                content = ReadToEnd(destination, encoding);
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[ReadToEnd] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    SafeGetThreadIdentity());
            }
            finally
            {
                TerminateAccess(ownServer);
            }
            return lRes;
        }

        /// <summary>
        /// To get File Information
        /// All file will be read as bytes and return as FileMetaInfo object
        /// Only "Enc" file need to be decrypted
        /// </summary>
        /// <param name="destination">File location</param>
        /// <param name="fileInfo">All file information</param>
        /// <returns>if success = true</returns>
        public Boolean GetFileInfo(String destination, out FileMetaInfo fileInfo)
        {
            log.Debug("[GetFileInfo]Begin");
            Boolean lRes = true;
            var ownServer = false;
            // A fresh FileMetaInfo is handed back even when the call fails, so its fields mean
            // something only when true is returned.
            fileInfo = new FileMetaInfo();
            try
            {
                log.Debug("[GetFileInfo]Impersonate");
                String pPath = FilePath.GetUNCPath(destination);
                GrantAccess(pPath, out ownServer);

                log.DebugFormat("[GetFileInfo]Check if path exist : {0}", pPath);
                // After this check pPath may be the twin, and FullPath and the name fields report
                // that resolved name, so FileExt can be ".enc" for a request made without it.
                if (IsPathExist(ref pPath))
                {
                    Boolean isEncrypted = false;

                    fileInfo.FullPath = pPath;
                    fileInfo.FileName = Path.GetFileName(pPath);
                    fileInfo.FileExt = Path.GetExtension(pPath);
                    fileInfo.FileNameWithoutExt = Path.GetFileNameWithoutExtension(pPath);

                    log.Debug("[GetFileInfo]Open and Read file");
                    using (FileStream fs = new FileStream(pPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // Convert.ToInt32 throws OverflowException for a file longer than
                        // 2,147,483,647 bytes, which the catch below turns into a false result.
                        Byte[] bin = new Byte[Convert.ToInt32(fs.Length)];
                        fs.Read(bin, 0, bin.Length);
                        if (System.IO.Path.GetExtension(pPath).ToLowerInvariant().Equals(".enc"))
                        {
                            bin = FileSecure.DecryptFile(bin, _FileKey);
                            isEncrypted = true;
                        }

                        // FileBytes and FileSize describe the decrypted content, so for an
                        // encrypted file FileSize is the plain length, not the size on disk.
                        fileInfo.FileBytes = bin;
                        fileInfo.IsEncrypted = isEncrypted;
                        fileInfo.FileSize = bin.Length;
                    }
                    log.Debug("[GetFileInfo]File is read and closed");
                }
                else { throw new ArgumentException("File does not exist! destination : " + destination); }
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[GetFileInfo] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    SafeGetThreadIdentity());
            }
            finally { TerminateAccess(ownServer); }
            log.DebugFormat("[GetFileInfo]End: {0}", lRes);

            return lRes;
        }

        /// <summary>
        /// To get File Information, only for image (jpeg, bmp, png, tiff, ico)
        /// All file will be read as bytes and return as FileMetaInfo object
        /// Only "Enc" file need to be decrypted
        /// </summary>
        /// <param name="destination">File location</param>
        /// <param name="imgInfo">All file information</param>
        /// <returns>if success = true</returns>
        public Boolean GetImageInfo(String destination, out ImageMetaInfo imgInfo)
        {
            log.Debug("[GetImageInfo]Begin");
            Boolean lRes = true;
            var ownServer = false;
            imgInfo = new ImageMetaInfo();
            try
            {
                String pPath = FilePath.GetUNCPath(destination);
                GrantAccess(pPath, out ownServer);

                log.DebugFormat("[GetImageInfo]Check if path exist : {0}", pPath);

                if (IsPathExist(ref pPath))
                {
                    Boolean isEncrypted = false;

                    imgInfo.FileName = Path.GetFileName(pPath);
                    imgInfo.FileExt = Path.GetExtension(pPath);
                    imgInfo.FileNameWithoutExt = Path.GetFileNameWithoutExtension(pPath);

                    log.Debug("[GetImageInfo]Open and Read file");
                    using (FileStream fs = new FileStream(pPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        Stream stream = fs;
                        Byte[] bin = new Byte[fs.Length];
                        fs.Read(bin, 0, bin.Length);
                        // A plain file is decoded from fs, so it is wound back to the start after
                        // the Read above.
                        fs.Position = 0;
                        if (System.IO.Path.GetExtension(pPath).ToLowerInvariant().Equals(".enc"))
                        {
                            bin = FileSecure.DecryptFile(bin, _FileKey);
                            // Only decrypted content is read through a MemoryStream.
                            stream = new MemoryStream(bin);
                            isEncrypted = true;
                        }

                        imgInfo.FileBytes = bin;

                        // Image.FromStream reads either the rewound fs or the decrypted
                        // MemoryStream; content GDI+ cannot decode throws ArgumentException, which
                        // the catch records as a failure.
                        Image image = System.Drawing.Image.FromStream(stream);
                        // Only the first frame dimension is counted: a 5-page TIFF gives PageCount
                        // 5, and a single-frame PNG or BMP gives 1.
                        FrameDimension frameDimensions = new FrameDimension(image.FrameDimensionsList[0]);
                        Int32 frameNum = image.GetFrameCount(frameDimensions); //Number of Pages is here

                        imgInfo.PageCount = frameNum;
                        imgInfo.IsEncrypted = isEncrypted;
                        imgInfo.FileSize = bin.Length;
                    }
                    log.Debug("[GetImageInfo]File is read and closed");
                }
                else { throw new ArgumentException("File does not exist!"); }
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[GetImageInfo] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    SafeGetThreadIdentity());
            }
            finally { TerminateAccess(ownServer); }
            log.DebugFormat("[GetImageInfo]End: {0}", lRes);

            return lRes;
        }

        /// <summary>
        /// To delete a file
        /// </summary>
        /// <param name="destination">File location</param>
        /// <returns>if success = true</returns>
        public Boolean DeleteFile(String destination)
        {
            Boolean lRes = true;
            var ownServer = false;
            try
            {
                String pPath = FilePath.GetUNCPath(destination);
                GrantAccess(pPath, out ownServer);

                // IsPathExist can swap pPath to its twin, so deleting "a.txt" removes "a.txt.enc"
                // when only that exists. Unlike most methods here, a failure is recorded through
                // SetError but not logged.
                if (IsPathExist(ref pPath)) { new FileInfo(pPath).Delete(); }
                else { throw new ArgumentException("File does not exist!"); }
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
            }
            finally { TerminateAccess(ownServer); }
            return lRes;
        }

        /// <summary>
        /// To check if destionation already exist
        /// </summary>
        /// <param name="destination">File location</param>
        /// <param name="isPathExist">true if file already exist</param>
        /// <returns>if success = true</returns>
        public Boolean CheckPathExist(String destination, out Boolean isPathExist)
        {
            Boolean lRes = true;
            var ownServer = false;
            // isPathExist starts as true and stays true when the call fails, so it is meaningful
            // only when the method returns true.
            isPathExist = true;
            try
            {
                String pPath = FilePath.GetUNCPath(destination);
                GrantAccess(pPath, out ownServer);

                // Counts the twin as well: "a.txt" is reported present when only "a.txt.enc"
                // exists, and the reverse.
                isPathExist = IsPathExist(ref destination);
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[CheckPathExist] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(destination),
                    SafeGetThreadIdentity());
            }
            finally { TerminateAccess(ownServer); }
            return lRes;
        }

        /// <summary>
        /// To create a new diretory / folder
        /// </summary>
        /// <param name="dirPath">Path to be created</param>
        /// <returns>if success = true</returns>
        public Boolean CreateDirectory(String dirPath)
        {
            Boolean lRes = true;
            var ownServer = false;
            try
            {
                String pPath = FilePath.GetUNCPath(dirPath);
                GrantAccess(pPath, out ownServer);

                // Directory.CreateDirectory also creates any missing parent folders, and an
                // existing folder is left as it is, so true is returned in both cases.
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
            }
            catch (Exception ex)
            {
                SetError(ex);
                lRes = false;
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[CreateDirectory] ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} Path={3} ThreadIdentity={4}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(dirPath),
                    SafeGetThreadIdentity());
            }
            finally { TerminateAccess(ownServer); }
            return lRes;
        }

        #region PRIVATE_METHODS
        /// <summary>
        /// Throws instead of returning a flag; the public overloads catch and record the failure
        /// and must open access before calling this.
        /// </summary>
        private String ReadToEnd(String destination, Encoding encoding)
        {
            String lRes = String.Empty;

            String pPath = FilePath.GetUNCPath(destination);
            if (IsPathExist(ref pPath))
            {
                using (FileStream fs = new FileStream(pPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // A plain file is read straight through fs, while an encrypted one is read
                    // whole, decrypted and read from memory.
                    Stream newFs = fs;
                    if (System.IO.Path.GetExtension(pPath).ToLowerInvariant().Equals(".enc"))
                    {
                        Byte[] bin = new Byte[fs.Length];
                        fs.Read(bin, 0, bin.Length);
                        newFs = new MemoryStream(FileSecure.DecryptFile(bin, _FileKey));
                    }

                    // With byte order mark detection on, a UTF-8, UTF-16 or UTF-32 mark at the
                    // start of the content overrides the encoding argument, which then applies
                    // only to content without a mark. Disposing the reader also closes newFs.
                    using (StreamReader sr = new StreamReader(newFs, encoding, true))
                    {
                        lRes = sr.ReadToEnd();
                    }
                }
            }
            else { throw new Exception("File does not exist!"); }

            return lRes;
        }

        /// <summary>
        /// Writes exactly the named file, with no twin lookup, replacing earlier content. The
        /// returned count is the length stored on disk: the encrypted length for ".enc" files and
        /// the encoded text length otherwise.
        /// </summary>
        private Int32 WriteFile(String destination, String content, Encoding encoding)
        {
            String pPath = FilePath.GetUNCPath(destination);
            CreateDirIfNotExist(pPath);
            Byte[] outByte = encoding.GetBytes(content);
            if (System.IO.Path.GetExtension(pPath).ToLowerInvariant().Equals(".enc"))
            { outByte = FileSecure.EncryptFile(outByte, _FileKey); }
            using (FileStream fs = new FileStream(pPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                fs.Write(outByte, 0, outByte.Length);
            }

            return outByte.Length;
        }

        /// <summary>
        /// Appends the text in the given encoding. A ".enc" file is decrypted, the text added and
        /// the whole encrypted again. The size is then found by calling the public GetFileInfo.
        /// </summary>
        private Int32 AppendFile(String destination, String content, Encoding encoding)
        {
            Int32 lRes = 0;
            String pPath = FilePath.GetUNCPath(destination);
            CreateDirIfNotExist(pPath);
            Byte[] outByte = encoding.GetBytes(content);
            // Plain files are appended in place; FileMode.Append creates the file when it is
            // missing and writes at its end.
            FileMode mode = FileMode.Append;
            if (System.IO.Path.GetExtension(pPath).ToLowerInvariant().Equals(".enc"))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // A missing ".enc" file is treated as empty, so the first append creates it
                    // holding only the new text, encrypted.
                    if (File.Exists(pPath))
                    {
                        Byte[] oldByte = FileSecure.DecryptFile(File.ReadAllBytes(pPath), _FileKey);
                        ms.Write(oldByte, 0, oldByte.Length);
                    }
                    ms.Write(outByte, 0, outByte.Length);
                    outByte = FileSecure.EncryptFile(ms.ToArray(), _FileKey);
                }
                // The encrypted file is rewritten whole, because outByte now holds a full
                // encryption of the old and new text together.
                mode = FileMode.Create;
            }
            using (FileStream fs = new FileStream(pPath, mode, FileAccess.Write, FileShare.ReadWrite))
            {
                fs.Write(outByte, 0, outByte.Length);
            }

            FileMetaInfo finfo = new FileMetaInfo();
            // GetFileInfo opens and releases access on its own: it reuses the impersonation or
            // connection already held in _Impersonate or _NetAcc, but its finally clears them, so
            // the caller's TerminateAccess later finds nothing to release. It may also resolve to
            // the twin path. If it fails, the size stays 0 and Error holds its exception.
            if (GetFileInfo(destination, out finfo))
            {
                Byte[] bin = finfo.FileBytes;
                // The decrypted bytes are encrypted again only to measure their stored length. For
                // a plain file of 10 bytes with "abc" appended in UTF-8, the result is 13.
                if (System.IO.Path.GetExtension(pPath).ToLowerInvariant().Equals(".enc"))
                { bin = FileSecure.EncryptFile(bin, _FileKey); }

                lRes = bin.Length;
            }

            return lRes;
        }

        private void EncryptFile(String input, String output)
        {
            FileInfo inputFile = new FileInfo(input);
            // Exists is tested first so that GetAttributes, which throws for a missing path, runs
            // only for existing files; missing or hidden inputs are skipped without error.
            if (inputFile.Exists && (File.GetAttributes(input) & FileAttributes.Hidden) != FileAttributes.Hidden)
            {
                using (FileStream fs = inputFile.OpenRead())
                {
                    // The whole file and its encrypted copy are both held in memory before the
                    // output is written.
                    Byte[] inputBin = new Byte[fs.Length];
                    fs.Read(inputBin, 0, inputBin.Length);
                    Byte[] encBin = FileSecure.EncryptFile(inputBin, _FileKey);

                    // The output is created or overwritten. Input and output must differ, because
                    // the input is still open for reading and a second handle opened for writing
                    // on it would fail.
                    using (FileStream outputStream = new FileStream(output, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        outputStream.Write(encBin, 0, encBin.Length);
                    }
                }
            }
        }

        private void EncryptFolder(String folderName, Boolean inclSubFolders)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(folderName);
                // Missing or hidden folders are skipped without error, and the hidden test runs
                // again for each subfolder on recursion, so a hidden subtree is never entered.
                if (di.Exists && (di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                {
                    DirectoryInfo dirInfo = di;
                    FileInfo[] files = dirInfo.GetFiles();
                    foreach (FileInfo fInfo in files)
                    {
                        // GetFiles returned its array before the loop, so the ".enc" files written
                        // in this pass are not visited; files that already end in ".enc" are left
                        // alone, so a second run over "a.pdf" rewrites "a.pdf.enc" but never makes
                        // "a.pdf.enc.enc".
                        String extension = Path.GetExtension(fInfo.FullName);
                        if (extension.ToLowerInvariant().Equals(".enc"))
                        { }//So that we wont encrypt > recursive
                        else
                        {
                            String outFile = String.Format("{0}.enc", fInfo.FullName);
                            EncryptFile(fInfo.FullName, outFile);
                        }
                    }

                    //Subfolder
                    if (dirInfo.GetDirectories().Length > 0 & inclSubFolders)
                    {
                        // Because the test uses the non-short-circuit &, GetDirectories is called
                        // even when inclSubFolders is false, but recursion happens only when both
                        // sides hold. Subfolders are walked depth first with the same flag, and an
                        // exception anywhere stops the whole walk.
                        DirectoryInfo[] dInfos = dirInfo.GetDirectories();
                        foreach (DirectoryInfo dInfo in dInfos)
                        {
                            EncryptFolder(dInfo.FullName.Trim(), inclSubFolders);
                        }
                    }
                }
            }
            catch (Exception) { throw; }
        }

        private void DecryptFile(String input, String output)
        {
            FileInfo inputFile = new FileInfo(input);
            // Same rules as EncryptFile: a missing or hidden input is skipped without error, and
            // the ".enc" input is kept beside the new plain output.
            if (inputFile.Exists && (File.GetAttributes(input) & FileAttributes.Hidden) != FileAttributes.Hidden)
            {
                using (FileStream fs = inputFile.OpenRead())
                {
                    Byte[] inputBin = new Byte[fs.Length];
                    fs.Read(inputBin, 0, inputBin.Length);
                    Byte[] decBin = FileSecure.DecryptFile(inputBin, _FileKey);

                    // Any plain file already at the output path is overwritten by the decrypted
                    // content.
                    using (FileStream fOut = new FileStream(output, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        fOut.Write(decBin, 0, decBin.Length);
                    }
                }
            }
        }

        private void DecryptFolder(String folderName, Boolean inclSubFolders)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(folderName);
                if (di.Exists && (di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                {
                    DirectoryInfo dirInfo = di;
                    FileInfo[] files = dirInfo.GetFiles();
                    foreach (FileInfo fInfo in files)
                    {
                        String extension = Path.GetExtension(fInfo.FullName);
                        if (extension.ToLowerInvariant().Equals(".enc"))
                        {
                            // Drops the trailing ".enc": "C:\d\a.pdf.enc" becomes "C:\d\a.pdf".
                            // Files with any other extension in the folder are ignored.
                            String truncated = fInfo.FullName.Trim().Remove(fInfo.FullName.Length - ".enc".Length).Trim();
                            DecryptFile(fInfo.FullName, truncated);
                        }
                    }

                    //Subfolder
                    if (dirInfo.GetDirectories().Length > 0 & inclSubFolders)
                    {
                        DirectoryInfo[] dInfos = dirInfo.GetDirectories();
                        foreach (DirectoryInfo dInfo in dInfos)
                        {
                            DecryptFolder(dInfo.FullName.Trim(), inclSubFolders);
                        }
                    }
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Returns the Windows account of the current thread, which during impersonation is the
        /// impersonated user, so the logs show whose rights an access ran under. Any failure yields
        /// "unknown", so logging from inside a catch block never throws from here.
        /// </summary>
        private string SafeGetThreadIdentity()
        {
            try
            {
                var windowsIdentity = WindowsIdentity.GetCurrent();
                return windowsIdentity != null ? windowsIdentity.Name : "unknown";
            }
            catch
            {
                return "unknown";
            }
        }

        /// <summary>
        /// Splits on "||" and masks only the third segment: "a||b||c||d" is logged as
        /// "a||b||*****||d". Null or empty input, and paths with fewer than two separators, such as
        /// ordinary file paths, pass through unchanged.
        /// </summary>
        private string RedactPath(string path)
        {
            if (string.IsNullOrEmpty(path)) { return path; }
            string[] segments = path.Split(new[] { "||" }, StringSplitOptions.None);
            if (segments.Length < 3) { return path; }
            segments[2] = "*****";
            return string.Join("||", segments);
        }

        /// <summary>
        /// Searches the exception, its inner exception and that one's inner exception, in that
        /// order, returning the first Win32Exception found; one nested deeper than that is not
        /// found.
        /// </summary>
        private static System.ComponentModel.Win32Exception GetWin32Exception(Exception ex)
        {
            if (ex == null) return null;
            if (ex is System.ComponentModel.Win32Exception) return (System.ComponentModel.Win32Exception)ex;
            if (ex.InnerException != null)
            {
                if (ex.InnerException is System.ComponentModel.Win32Exception) return (System.ComponentModel.Win32Exception)ex.InnerException;
                if (ex.InnerException.InnerException != null) return ex.InnerException.InnerException as System.ComponentModel.Win32Exception;
            }
            return null;
        }

        /// <summary>
        /// Virtual, so a subclass can replace how access is opened. A path starting with a
        /// backslash, such as "\\srv\share\f.txt", gets a network connection to the server named by
        /// FilePath.GetRemotePCName and leaves ownServer false; any other path impersonates the
        /// stored user and sets it true. Failures are logged and rethrown for the caller's catch.
        /// </summary>
        protected virtual void GrantAccess(string path, out bool ownServer)
        {
            ownServer = false;
            string compName = FilePath.GetRemotePCName(path);
            // Taken before any switch so the logs can show the original identity next to the
            // impersonated one.
            var originalIdentity = SafeGetThreadIdentity();
            try
            {
                if (path.StartsWith("\\"))
                {
                    AccessUNCPath(compName);
                    log.DebugFormat("[GrantAccess] UNC OK: RemotePCName={0} Path={1} ThreadIdentity={2}", RedactPath(compName), RedactPath(path), originalIdentity);
                }
                else
                {
                    ImpersonateUser();
                    // Set only after ImpersonateUser returns; a failed login has already ended its
                    // own impersonation, so ownServer stays false in that case.
                    ownServer = true;
                    log.DebugFormat("[GrantAccess] Impersonate OK: Path={0} OriginalIdentity={1} ImpersonatedUser={2} CurrentIdentity={3}", RedactPath(path), originalIdentity, _UserName, SafeGetThreadIdentity());
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = ex.Message ?? string.Empty;
                var truncatedExceptionMessage = exceptionMessage.Length > 512 ? exceptionMessage.Substring(0, 499) + "...[truncated]" : exceptionMessage;
                var win32Exception = GetWin32Exception(ex);
                var nativeErrorCode = win32Exception != null ? win32Exception.NativeErrorCode.ToString() : "N/A";
                log.ErrorFormat("[GrantAccess] FAIL ExceptionType={0} NativeErrorCode={1} ExceptionMessage={2} RemotePCName={3} Path={4} ThreadIdentity={5}",
                    ex.GetType().Name,
                    nativeErrorCode,
                    truncatedExceptionMessage,
                    RedactPath(compName),
                    RedactPath(path),
                    originalIdentity);
                throw;
            }
        }

        /// <summary>
        /// ownServer false means either a UNC path or a GrantAccess that threw before
        /// impersonating; both only need the network connection released, which does nothing when
        /// none is open.
        /// </summary>
        private void TerminateAccess(bool ownServer)
        {
            if (ownServer) { TerminateImpersonation(); }
            else { TerminateUNCAccess(); }
        }

        private void ImpersonateUser()
        {
            // Does nothing when already impersonating or when the user name or password is blank,
            // so an instance made with the default constructor runs every operation under the
            // process's own identity.
            if (_Impersonate == null && !String.IsNullOrWhiteSpace(_UserName) && !String.IsNullOrWhiteSpace(_Password))
            {
                try
                {
                    // Assigned before the login attempt; a failed login ends and clears it before
                    // the error goes on, so the next call tries the login again.
                    _Impersonate = new Impersonation(_UserName, _Domain, _Password);
                    // A false login result is turned into an exception so the catch below ends and
                    // clears the half-made impersonation.
                    if (!_Impersonate.ImpersonateUserWithNewCredential())
                    { throw new Exception("Login to server failed"); }
                }
                catch (Exception) { TerminateImpersonation(); throw; }
            }
        }

        private void TerminateImpersonation()
        {
            // Clearing the field makes repeat calls harmless, which matters because nested finally
            // blocks and Dispose can each call this.
            if (_Impersonate != null)
            {
                _Impersonate.TerminateImpersonation();
                _Impersonate = null;
            }
        }

        private void CreateDirIfNotExist(String destination)
        {
            // Takes a file path and makes sure its parent folder exists, creating missing parents
            // too; the file itself is not touched.
            String directory = Path.GetDirectoryName(destination);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// Returns true when the exact path exists as a file; otherwise it tries the twin name and
        /// rewrites destination to it. "D:\r\a.txt" missing is retried as "D:\r\a.txt.enc", and
        /// "D:\r\a.txt.enc" missing as "D:\r\a.txt". When false is returned, destination has still
        /// been changed to the twin.
        /// </summary>
        private Boolean IsPathExist(ref String destination)
        {
            Boolean lRes = true;
            try
            {
                // FileInfo.Exists is false for a folder, so only an existing file counts as
                // present.
                FileInfo inputFile = new FileInfo(destination);
                if (!inputFile.Exists)
                {
                    var extension = Path.GetExtension(destination);
                    // The test ignores letter case, so a missing "A.TXT.ENC" is retried as
                    // "A.TXT".
                    if (extension.ToLowerInvariant().Equals(".enc"))
                    {
                        destination = destination.Remove(destination.Length - ".enc".Length);
                        inputFile = new FileInfo(destination);
                    }
                    else
                    {
                        destination = String.Format("{0}.enc", destination);
                        inputFile = new FileInfo(destination);
                    }

                    if (!inputFile.Exists) { lRes = false; }
                }
            }
            catch (Exception) { throw; }
            return lRes;
        }

        /// <summary>
        /// Opens at most one network connection per instance; while _NetAcc is set, later calls
        /// reuse it and compName is ignored. Unlike ImpersonateUser, no check is made for blank
        /// credentials.
        /// </summary>
        private void AccessUNCPath(String compName)
        {
            if (_NetAcc == null)
            {
                try
                {
                    // The user is sent as "CORP\svc" when a domain is stored and as the bare "svc"
                    // otherwise.
                    var uName = String.Format("{0}{1}", String.IsNullOrWhiteSpace(_Domain) ? String.Empty : String.Format(@"{0}\", _Domain), _UserName);
                    System.Net.NetworkCredential uCred = new System.Net.NetworkCredential(uName, _Password);
                    // If the NetworkAccesser constructor throws, _NetAcc stays null, so the next
                    // call tries again.
                    _NetAcc = new NetworkAccesser(compName, uCred);
                    log.DebugFormat("[AccessUNCPath] WNet OK: CompName={0} ThreadIdentity={1}", RedactPath(compName), SafeGetThreadIdentity());
                }
                catch (Exception) { throw; }
            }
        }

        private void TerminateUNCAccess()
        {
            // Disposes the connection and clears the field, so a second call, as happens when
            // GetFileInfo runs inside AppendFile, does nothing.
            if (_NetAcc != null)
            {
                _NetAcc.Dispose();
                _NetAcc = null;
            }
        }
        #endregion //PRIVATE_METHODS

        /// <summary>
        /// To dispose all variable from memory when need to free manually
        /// </summary>
        public void Dispose()
        {
            // Ends any impersonation and blanks the credentials, so later calls on this instance
            // skip impersonation and run under the process identity.
            TerminateImpersonation();
            _Impersonate = null;
            _UserName = String.Empty;
            _Domain = String.Empty;
            _Password = String.Empty;
        }
    }
}
