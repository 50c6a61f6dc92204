/*
 * Moves document files between callers and network file shares, using either a packed external
 * path or a numbered document store looked up in the database. Each entry point first resolves
 * credentials and a file path, through ExtPathParser for external paths or Retrieval.GetDocStore
 * for stores, then opens a FileManager with those credentials inside a using block so it is
 * released per call. Uploads run inside a Polly retry policy, while reads, deletes and cover-page
 * merges run once. Cover-page merges read a template from one share, pass it through a DataParser,
 * and write the result to another share. Passwords are masked through RedactInputPath before any
 * external path reaches the log.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BL.UT.Doc;
using FENNOLIN.BL.UT.Enums;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.BP.Msg;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Log;
using FENNOLIN.Network.IO;
using FENNOLIN.Secure;
using log4net;
using Polly;
using Polly.Retry;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

namespace FENNOLIN.BP
{
    /// <summary>
    /// Holds only static members and no per-call state, so every method can be called on its own in
    /// any order.
    /// </summary>
    class DocHelper
    {
        /// <summary>
        /// Shared logger for every method here; the upload and merge methods write their error
        /// lines through it.
        /// </summary>
        static ILog log = LogManager.GetLogger(typeof(DocHelper));

        /// <summary>
        /// The same key feeds both EncryptExtFilePath and DecryptExtFilePath, so paths encrypted
        /// with one value only decrypt with that same value.
        /// </summary>
        private const string ImageUtilKey = "YOUR-IMAGE-UTIL-KEY";

        /// <summary>
        /// Writes the bytes to the file named by an external path and returns nothing; any failure
        /// is logged with the message id and sender, then rethrown to the caller.
        /// </summary>
        public static void UploadDoc(string inputExtPath, byte[] fileBytes, long messageId, string senderName)
        {
            try
            {
                // Handles every exception type and retries three times, waiting attemptCount * 2
                // seconds: 2s, 4s, then 6s, so the upload runs at most four times. After the
                // fourth failure the exception leaves Execute.
                var policy = Policy
                    .Handle<Exception>()
                    .WaitAndRetry(3, attemptCount => TimeSpan.FromSeconds(attemptCount * 2),
                        (exception, sleepDuration, attemptNumber, context) => log.ErrorFormat($"UploadDoc : {exception.Message}. Retrying in {sleepDuration}. Attemp: {attemptNumber} / 3")
                  );

                // Parsing happens once, outside the retry, so an invalid path fails at once
                // instead of being retried.
                var parser = new ExtPathParser(inputExtPath);

                if (parser.IsValid)
                {
                    policy.Execute(() =>
                    {
                        // A new FileManager is opened on each attempt, so a retry reconnects with
                        // fresh credentials rather than reusing a failed session.
                        using (FileManager fileManager = new FileManager(parser.LoginName, parser.LoginDomain, parser.LoginPwd))
                        {
                            // DropFile reports failure through its return value and the Error
                            // property; throwing here is what turns that failure into a retry.
                            if (!fileManager.DropFile(parser.FilePath, fileBytes))
                            {
                                log.ErrorFormat("[UploadDocDropFileErr] Path:{0} -size:{2}, message Id:{3}, sender:{4}; Err:{1}", RedactInputPath(inputExtPath), fileManager.Error, fileBytes.Length, messageId, senderName);
                                throw new Exception(fileManager.Error);
                            }
                        }
                    });
                }
                else
                {
                    log.ErrorFormat("[UploadDocParserErr] Path:{0} -size:{2}, sender:{3}, message Id:{3}, sender:{4}; Err:{1}", RedactInputPath(inputExtPath), parser.ErrorInfo, fileBytes.Length, messageId, senderName);
                    throw new Exception(parser.ErrorInfo);
                }
            }
            catch (Exception err)
            {
                // Logs every failure reaching this point, whether from the parser branch or from
                // the last retry, then rethrows so the caller still sees the original exception.
                log.ErrorFormat("[UploadDocErr] Path:{0} -size:{2}, message Id:{3}, sender:{4}; Err:{1}", RedactInputPath(inputExtPath), err.ToString(), fileBytes.Length, messageId, senderName);
                throw;
            }
        }



        /// <summary>
        /// Stores the bytes beside an existing file under a name with a bumped annotate_ counter,
        /// and returns only that new file name, not the full path.
        /// </summary>
        public static string UploadAnnotationDoc(string inputExtPath, byte[] fileBytes)
        {
            try
            {
                // Same 2s, 4s, 6s schedule as UploadDoc, so the write and the existence check run
                // up to four times.
                var policy = Policy
                    .Handle<Exception>()
                    .WaitAndRetry(3, attemptCount => TimeSpan.FromSeconds(attemptCount * 2),
                        (exception, sleepDuration, attemptNumber, context) => log.ErrorFormat($"UploadAnnotationDoc : {exception.Message}. Retrying in {sleepDuration}. Attemp: {attemptNumber} / 3")
                  );

                var parser = new ExtPathParser(inputExtPath);

                if (parser.IsValid)
                {
                    // The name is built by prefixing annotate_N_ to the remaining file name.
                    var format = "annotate_{0}_";
                    // Splits on backslashes so that only the last segment, the file name, is
                    // renamed and the folder part is kept.
                    var spSlash = parser.FilePath.Split(new string[] { @"\" }, StringSplitOptions.None);
                    var lastIndex = spSlash.Length - 1;
                    var lastItemDoc = spSlash[lastIndex];
                    // Example: "annotate_2_report.pdf" splits into "" and "2_report.pdf"; a name
                    // without the marker gives one element and takes the else branch.
                    var spDoc = lastItemDoc.Split(new string[] { @"annotate_" }, StringSplitOptions.None);
                    string newDoc;

                    if (spDoc.Length > 1)
                    {
                        // The limit of 2 splits only at the first underscore, so "2_my_report.pdf"
                        // gives "2" and "my_report.pdf", keeping underscores in the rest of the
                        // name.
                        var spNum = spDoc[1].Split(new string[] { @"_" }, 2, StringSplitOptions.None);
                        // int.Parse throws FormatException when the text after annotate_ does not
                        // start with a number; that happens outside the policy, so it is not
                        // retried and goes straight to the outer catch. Example: "2" becomes 3,
                        // giving "annotate_3_report.pdf".
                        var newNumber = int.Parse(spNum[0]) + 1;
                        newDoc = string.Format(format, newNumber) + spNum[1];
                    }
                    else
                    {
                        // A first annotation: "report.pdf" becomes "annotate_1_report.pdf".
                        newDoc = string.Format(format, "1") + lastItemDoc;
                    }

                    // Replaces only the file name; the folder segments are rejoined unchanged
                    // below.
                    spSlash[lastIndex] = newDoc;

                    var newFullPath = string.Join(@"\", spSlash);

                    policy.Execute(() =>
                    {
                        using (FileManager fileManager = new FileManager(parser.LoginName, parser.LoginDomain, parser.LoginPwd))
                        {

                            // Checks the file the caller named, not the new name, so an annotation
                            // is written only next to a file that already exists; a missing file
                            // throws inside the policy and is retried like any other failure.
                            fileManager.CheckPathExist(parser.FilePath, out bool parserExist);

                            if(!parserExist)
                            {
                                throw new Exception("File not exist!");
                            } 

                            if (!fileManager.DropFile(newFullPath, fileBytes))
                            {
                                log.ErrorFormat("[UploadDocDropFileErr] Path:{0} -size:{2}; Err:{1}", RedactInputPath(inputExtPath), fileManager.Error, fileBytes.Length);
                                throw new Exception(fileManager.Error);
                            }
                        }
                    });
                    // Runs only after Execute returns without an exception, so a returned name
                    // means the write succeeded.
                    return newDoc;
                }
                else
                {
                    log.ErrorFormat("[UploadDocParserErr] Path:{0} -size:{2}; Err:{1}", RedactInputPath(inputExtPath), parser.ErrorInfo, fileBytes.Length);
                    throw new Exception(parser.ErrorInfo);
                }
                
            }
            catch (Exception err)
            {
                // The parser error, a bad counter and the last retry failure all end here, logged
                // with the redacted path and rethrown.
                log.ErrorFormat("[UploadDocErr] Path:{0} -size:{2}; Err:{1}", RedactInputPath(inputExtPath), err.ToString(), fileBytes.Length);
                throw;
            }
        }

        /// <summary>
        /// Stores the bytes in a database-registered document store and returns the full path
        /// written, built from the store and file name.
        /// </summary>
        public static string UploadDoc(int storageID, string fileName, byte[] fileBytes, string inclFolder, DbConnectionString connStr)
        {
            // Stays empty unless a write attempt succeeds, because it is only assigned after
            // DropFile returns true.
            string uploadPath = string.Empty;
            try
            {
                var policy = Policy
                    .Handle<Exception>()
                    .WaitAndRetry(3, attemptCount => TimeSpan.FromSeconds(attemptCount * 2),
                        (exception, sleepDuration, attemptNumber, context) => log.ErrorFormat($"UploadDoc : {exception.Message}. Retrying in {sleepDuration}. Attemp: {attemptNumber} / 3")
                  );

                // The store lookup happens before the policy, so a lookup failure is not retried.
                DocStore docStore = Retrieval.GetDocStore(storageID, connStr);
                // Storage combines the store root, the optional include folder and the file name
                // into FilePathWithDocStore, which is both the write target and the return value.
                Storage storage = new Storage(docStore, fileName, false);
                
                // Blank or whitespace folder values are ignored, leaving Storage at its default
                // folder.
                if (!string.IsNullOrWhiteSpace(inclFolder))
                {
                    storage.IncludeFolder = inclFolder;
                }

                // On each attempt the store credentials are used without a domain, unlike the
                // external-path overload.
                policy.Execute(() =>
                {
                    using (FileManager fileManager = new FileManager(docStore.LoginName, docStore.LoginPwd))
                    {
                        if (!fileManager.DropFile(storage.FilePathWithDocStore, fileBytes))
                            throw new Exception(fileManager.Error);
                    }
                    uploadPath = storage.FilePathWithDocStore;
                });
            }
            catch (Exception)
            {
                // Rethrows unchanged, so retry exhaustion and lookup errors both reach the caller.
                throw;
            }
            return uploadPath;
        }

        /// <summary>
        /// Deletes a file from a document store; unlike DeleteFile below, failures never reach the
        /// caller.
        /// </summary>
        public static void RemoveDoc(int storageID, string path, DbConnectionString connStr)
        {
            try
            {
                DocStore docStore = Retrieval.GetDocStore(storageID, connStr);
                using (FileManager fileManager = new FileManager(docStore.LoginName, docStore.LoginPwd))
                {
                    // The boolean result of DeleteFile is not checked here, so a delete that
                    // returns false is silent.
                    fileManager.DeleteFile(path);
                }
            }
            catch (Exception err)
            {
                // Exceptions from the store lookup or the delete are only recorded through
                // LoggerManager under the API group and are then swallowed.
                LoggerManager.LogError(connStr, err, ErrorGroup.API, ErrorLevel.Error);
            }
        }

        /// <summary>
        /// Redact password input completely.
        /// </summary>
        /// <param name="extPath"> input path: Domain||Username||Password||Path </param>
        /// <returns>The input path with the password replaced.</returns>
        private static string RedactInputPath(string extPath)
        {
            // Null or empty input is returned as is, so callers can log it without a separate
            // check.
            if (string.IsNullOrEmpty(extPath))
            {
                return extPath;
            }

            // Example: "D||U||P||X" splits into four parts and the third, index 2, is the
            // password.
            var parts = extPath.Split(new[] { "||" }, StringSplitOptions.None);

            // With fewer than three parts there is no password slot, so the text is returned
            // unchanged.
            if (parts.Length < 3)
            {
                return extPath;
            }

            // "D||U||P||X" becomes "D||U||*****||X"; extra parts after the path are kept.
            parts[2] = "*****";

            return string.Join("||", parts);
        }

        /// <summary>
        /// Writes the parsed cover page of a message attachment to its upload path.
        /// </summary>
        /// <param name="dataParser">Parser that fills in the cover page</param>
        /// <param name="doc">Attachment Doc</param>
        /// <param name="index">Index of cover page</param>
        /// <param name="xsactID">Transaction ID used in the file name</param>
        /// <param name="connStr">Config Master</param>
        public static void MergeCoverPage(DataParser dataParser, MessageDoc doc, int index, long xsactID, DbConnectionString connStr)
        {
            // Only the redacted form of the input path is logged, so the password never appears in
            // the debug line.
            log.DebugFormat("[MergeCoverPage]TransactID: {0} | {1} | {2}", xsactID, index, RedactInputPath(doc.InputPath));
            DocStore sourceStore = Retrieval.GetDocStore(doc.StorageID, connStr);
            ExtPathParser upload = new ExtPathParser(doc.InputPath);
            if (!upload.IsValid)
            {
                log.ErrorFormat("[MergeCoverPage]Parser invalid : {0}", upload.ErrorInfo);
                throw new Exception(upload.ErrorInfo);
            }

            using (FileManager source = new FileManager(sourceStore.LoginName, sourceStore.LoginPwd))
            {
                using (FileManager target = new FileManager(upload.LoginName, upload.LoginDomain, upload.LoginPwd))
                {
                    // Builds the target as folder\xsactID_index followed by the extension; for an
                    // encrypted target ".enc" is appended, e.g. "\\srv\out", 42, 1, ".pdf" gives
                    // "\\srv\out\42_1.pdf.enc".
                    string targetFilePath = GetPath(upload.FilePath, xsactID, index, upload.IsEncrypted ? $"{doc.FileExt}.enc" : doc.FileExt);

                    // html file
                    if ((dataParser.FileMergerType == FileMergeType.TEXT) ||
                        (dataParser.FileMergerType == FileMergeType.HTML))
                    {
                        // Text and HTML templates are read as a string, filled by the parser, and
                        // written back as UTF-8 text.
                        string readContent = string.Empty;
                        if (source.ReadToEnd(doc.AttachSourcePath, out readContent))
                        {
                            string parseContent = dataParser.Parse(readContent, FormatTextType.Default);

                            int sizeFile = 0;

                            // sizeFile receives the written size but is not used afterwards.
                            if (!target.WriteFile(targetFilePath, parseContent, Encoding.UTF8, out sizeFile))
                            {
                                log.ErrorFormat("[MergeCoverPage]Failed to write file : {0}", target.Error);
                                throw new Exception(target.Error);
                            }
                        }
                        else
                        {
                            log.ErrorFormat("[MergeCoverPage]Failed to read cp : {0}", source.Error);
                            throw new Exception(source.Error);
                        }
                    }
                    // docx / pdf file
                    else if ((dataParser.FileMergerType == FileMergeType.PDF) || 
                        (dataParser.FileMergerType == FileMergeType.DOCX))
                    {
                        // PDF and DOCX templates are handled as raw bytes, since the parser works
                        // on the binary document.
                        FileMetaInfo info = new FileMetaInfo();
                        if (source.GetFileInfo(doc.AttachSourcePath, out info))
                        {
                            byte[] fileBytes = dataParser.Parse(info.FileBytes);

                            if (!target.DropFile(targetFilePath, fileBytes))
                            { 
                                log.ErrorFormat("[MergeCoverPage]Parser invalid : {0}", target.Error);
                                throw new Exception(target.Error);
                            }
                        }
                        else
                        {
                            log.ErrorFormat("[MergeCoverPage]Parser invalid : {0}", source.Error);
                            throw new Exception(source.Error);
                        }
                    }
                    else
                    {
                        // Any other merge type writes nothing and throws nothing, so the caller
                        // gets no signal beyond this debug line.
                        log.Debug("[MergeCoverPage]File extension not supported!");
                    }
                }
            }
        }

        /// <summary>
        /// Joins folder, name and extension with exactly one backslash between folder and name; ext
        /// is appended directly, so it must carry its own dot.
        /// </summary>
        private static string GetPath(string folderPath, long docID, int index, string ext)
        {
            string sPath = folderPath;
            string sFilename = string.Format("{0}_{1}", docID.ToString(), index.ToString());
            string sFormat = "{0}{1}{2}";
            // Adds a separator only when the folder does not already end with one, so "\\srv\out\"
            // and "\\srv\out" give the same result.
            string sSlash = sPath.EndsWith(@"\") ? string.Empty : @"\";
            return string.Format(sFormat, string.Format("{0}{1}", sPath, sSlash), sFilename, ext);
        }

        /// <summary>
        /// Same merge as the MessageDoc overload, but the source file comes from a Document record
        /// and the target is written to the exact path in uploadPath, with no generated name and no
        /// ".enc" suffix.
        /// </summary>
        public static void MergeCoverPage(DataParser dataParser, Document doc, string uploadPath, DbConnectionString connStr)
        {
            // StorageID is nullable; .Value throws InvalidOperationException when the document has
            // no store.
            DocStore sourceStore = Retrieval.GetDocStore(doc.StorageID.Value, connStr);
            // The true flag is passed where the upload methods pass false, and FilePath, not
            // FilePathWithDocStore, is the path read below.
            Storage source = new Storage(sourceStore, doc.UploadPath, true);
            ExtPathParser target = new ExtPathParser(uploadPath);
            if (!target.IsValid)
            {
                throw new Exception(target.ErrorInfo);
            }

            using (FileManager sourceManager = new FileManager(sourceStore.LoginName, sourceStore.LoginPwd))
            {
                using (FileManager targetManager = new FileManager(target.LoginName, target.LoginDomain, target.LoginPwd))
                {
                    // html
                    if ((dataParser.FileMergerType == FileMergeType.TEXT) ||
                        (dataParser.FileMergerType == FileMergeType.HTML))
                    {
                        string readContent = string.Empty;
                        if (sourceManager.ReadToEnd(source.FilePath, out readContent))
                        {
                            string parseContent = dataParser.Parse(readContent, FormatTextType.Default);

                            int sizeFile = 0;
                            // The target path is used as parsed, so an existing file at that path
                            // is what WriteFile receives.
                            if (!targetManager.WriteFile(target.FilePath, parseContent, Encoding.UTF8, out sizeFile))
                            {
                                log.ErrorFormat("[MergeCoverPage: HTML]Write file error: {0}", targetManager.Error);
                                throw new Exception(targetManager.Error);
                            }
                        }
                        else
                        {
                            log.ErrorFormat("[MergeCoverPage: HTML]Read file error: {0}", sourceManager.Error);
                            throw new Exception(sourceManager.Error);
                        }
                    }
                    // docx / pdf file
                    else if ((dataParser.FileMergerType == FileMergeType.PDF) ||
                        (dataParser.FileMergerType == FileMergeType.DOCX))
                    {
                        FileMetaInfo info = new FileMetaInfo();
                        if (sourceManager.GetFileInfo(source.FilePath, out info))
                        {
                            byte[] fileBytes = dataParser.Parse(info.FileBytes);

                            if (!targetManager.DropFile(target.FilePath, fileBytes))
                            {
                                log.ErrorFormat("[MergeCoverPage:DOCX/PDF]Drop file error : {0}", targetManager.Error);
                                throw new Exception(targetManager.Error);
                            }
                        }
                        else
                        {
                            log.ErrorFormat("[MergeCoverPage:DOCX/PDF]Read file error : {0}", sourceManager.Error);
                            throw new Exception(sourceManager.Error);
                        }
                    }
                    else
                    {
                        log.Debug("[MergeCoverPage]File extension not supported!");
                    }
                }
            }
        }

        #region external path utl

        /// <summary>
        /// Returns metadata for the file at an external path; an invalid path or a failed lookup
        /// throws with the parser or manager error text. Runs once, with no retry.
        /// </summary>
        public static FileMetaInfo GetFileInfo(string inputExtPath)
        {
            ExtPathParser parser = new ExtPathParser(inputExtPath);
            FileMetaInfo fileMetaInfo = new FileMetaInfo();
            if (parser.IsValid)
            {
                using (FileManager fileManager = new FileManager(parser.LoginName, parser.LoginDomain, parser.LoginPwd))
                {
                    if (!fileManager.GetFileInfo(parser.FilePath, out fileMetaInfo))
                        throw new Exception(fileManager.Error);
                }
            }
            else
            {
                throw new Exception(parser.ErrorInfo);
            }
            return fileMetaInfo;
        }

        /// <summary>
        /// Same lookup as above, but for a path inside a document store, using store credentials
        /// without a domain.
        /// </summary>
        public static FileMetaInfo GetFileInfo(int storageID, string filePath, DbConnectionString connStr)
        {
            DocStore docStore = Retrieval.GetDocStore(storageID, connStr);
            FileMetaInfo fileMetaInfo = new FileMetaInfo();

            using (FileManager fileManager = new FileManager(docStore.LoginName, docStore.LoginPwd))
            {
                if (!fileManager.GetFileInfo(filePath, out fileMetaInfo))
                    throw new Exception(fileManager.Error);
            }
            return fileMetaInfo;
        }

        /// <summary>
        /// Like GetFileInfo for external paths, but fills ImageMetaInfo through
        /// FileManager.GetImageInfo; the debug lines mark the start, the parse and the end.
        /// </summary>
        public static ImageMetaInfo GetImageInfo(string inputExtPath)
        {
            log.Debug("[GetImageInfo]Begin");
            ExtPathParser parser = new ExtPathParser(inputExtPath);
            log.Debug("[GetImageInfo]Path Parsed");
            ImageMetaInfo imageMetaInfo = new ImageMetaInfo();
            if (parser.IsValid)
            {
                using (FileManager fileManager = new FileManager(parser.LoginName, parser.LoginDomain, parser.LoginPwd))
                {
                    if (!fileManager.GetImageInfo(parser.FilePath, out imageMetaInfo))
                        throw new Exception(fileManager.Error);
                }
            }
            else
            {
                throw new Exception(parser.ErrorInfo);
            }
            log.Debug("[GetImageInfo]End");
            return imageMetaInfo;
        }

        /// <summary>
        /// Unlike RemoveDoc, a false result or an invalid path throws, so the caller learns of any
        /// failed delete.
        /// </summary>
        public static void DeleteFile(string inputExtPath)
        {
            ExtPathParser parser = new ExtPathParser(inputExtPath);

            if (parser.IsValid)
            {
                using (FileManager fileManager = new FileManager(parser.LoginName, parser.LoginDomain, parser.LoginPwd))
                {
                    if (!fileManager.DeleteFile(parser.FilePath))
                        throw new Exception(fileManager.Error);
                }
            }
            else
            {
                throw new Exception(parser.ErrorInfo);
            }
        }

        /// <summary>
        /// Loads the document record and its store through the retrieval provider, then returns the
        /// whole file as text.
        /// </summary>
        public static string ReadCoverPage(long documentID, DbConnectionString connStr)
        {
            string content = string.Empty;
            IDocRetrieval docRetrieval = ProviderBL.CreateDocRetrProvider(connStr);
            Document doc = docRetrieval.GetDocByID(documentID);
            // Throws InvalidOperationException when the document has no StorageID.
            DocStore docStore = docRetrieval.GetDocStoreByID(doc.StorageID.Value);
            Storage storage = new Storage(docStore, doc.UploadPath, false);
            using (FileManager fileManager = new FileManager(docStore.LoginName, docStore.LoginPwd))
            {
                if (!fileManager.ReadToEnd(storage.FilePath, out content))
                    throw new Exception(fileManager.Error);
            }
            return content;
        }

        #endregion

        #region PATH ENCRYPT/DECRYPT UTIL

        /// <summary>
        /// Encrypts a path with the fixed class key; DecryptExtFilePath below reverses it with the
        /// same key.
        /// </summary>
        public static string EncryptExtFilePath(string filePath)
        {
            return InfoSecure.GARTEVIOEncrypt(filePath, ImageUtilKey);
        }

        /// <summary>
        /// Reverses EncryptExtFilePath; it only returns the original path when the value was
        /// encrypted with ImageUtilKey.
        /// </summary>
        public static string DecryptExtFilePath(string extPath)
        {
            return InfoSecure.GARTEVIODecrypt(extPath, ImageUtilKey);
        }


        #endregion
    }
}
