/*
 * Handles temporary documents: it uploads, reads, deletes, checks and builds paths for files in a
 * document store whose ID comes from config key "107.TEMP.FOLDER", and it can also read a file
 * from any store the caller names. Every method except RetrieveDoc reads that key for the fixed
 * user 2001. A blank value throws GARTEVIOException 1004107; otherwise the value is converted to
 * an int and passed to DocHelper or a document retrieval provider with the inherited connection
 * string. The methods share only _UserID and _ConnStr and need no call order.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.UT;
using FENNOLIN.BL.UT.Doc;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.DL.DC;
using FENNOLIN.Log;
using System;

namespace FENNOLIN.BP {
    public class GlobalManager : BaseManager, IGlobalManager {
        public GlobalManager() {
            // The implicit parameterless base constructor runs first and builds _ConnStr, so only
            // the user ID used for config lookups is set here.
            _UserID = 2001L;
        }

        #region IGlobalManager Implementation

        /// <summary>
        /// Returns "" and uploads nothing when fileBytes is null; otherwise returns the path that
        /// DocHelper.UploadDoc reports.
        /// </summary>
        public string UploadTempDoc(string fileName, byte[] fileBytes, string inclFolder = null) {
            string filePath = "";

            var docStoreID = Retrieval.GetConfigValue(_UserID,
                    "107.TEMP.FOLDER", _ConnStr);

            if (string.IsNullOrWhiteSpace(docStoreID)) {
                throw new GARTEVIOException(1004107,
                    "Storage for uploading temp document is not setup!");
            }

            // Runs outside the try, so a non-numeric config value throws a FormatException that is
            // neither logged nor cleaned up here.
            int docStoreId = Convert.ToInt32(docStoreID);

            try {
                if (fileBytes != null) {
                    try {
                        filePath = DocHelper.UploadDoc(docStoreId, fileName, fileBytes, inclFolder, _ConnStr);
                    }
                    catch (Exception ex) {
                        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UIManager, ErrorLevel.CRITICAL);
                        // Wraps any upload failure as 1004105. The outer GARTEVIOException handler
                        // then logs it a second time before rethrowing.
                        throw new GARTEVIOException(1004105, "Failed to upload document to server!", ex);
                    }
                }
            }
            catch (GARTEVIOException fxe) {
                LoggerManager.LogError(_ConnStr, fxe, ErrorGroup.UIManager, ErrorLevel.CRITICAL);

                // Removal runs only when filePath holds a non-blank path from a finished upload,
                // so nothing is deleted when the upload itself produced no path.
                if (fileBytes != null) {
                    // remove the uploaded doc
                    if (!string.IsNullOrWhiteSpace(filePath))
                        DocHelper.RemoveDoc(docStoreId, filePath, _ConnStr);
                }

                // A bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
            catch (Exception ex) {
                if (fileBytes != null) {
                    // remove the uploaded doc
                    if (!string.IsNullOrWhiteSpace(filePath))
                        DocHelper.RemoveDoc(docStoreId, filePath, _ConnStr);
                }

                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UIManager, ErrorLevel.CRITICAL);
                throw;
            }

            return filePath;
        }

        public byte[] RetrieveTempDoc(string filePath) {
            byte[] docBytes = null;

            try {
                var docStoreID = Retrieval.GetConfigValue(_UserID,
                    "107.TEMP.FOLDER", _ConnStr);

                if (string.IsNullOrWhiteSpace(docStoreID)) {
                    throw new GARTEVIOException(1004107,
                        "Storage for uploading temp document is not setup!");
                }

                // Wrapped in the try, so a missing config value or a lookup failure is logged at
                // ERROR level and then rethrown.
                docBytes = DocHelper.GetFileInfo(Convert.ToInt32(docStoreID), filePath, _ConnStr).FileBytes;
            }
            catch (Exception ex) {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UIManager, ErrorLevel.ERROR);
                throw;
            }

            return docBytes;
        }

        /// <summary>
        /// Uses the caller's storageId directly and skips the temp-folder config lookup.
        /// </summary>
        public byte[] RetrieveDoc(string filePath, int storageId) {
            byte[] docBytes = null;

            try {
                docBytes = DocHelper.GetFileInfo(storageId, filePath, _ConnStr).FileBytes;
            }
            catch (Exception ex) {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UIManager, ErrorLevel.ERROR);
                throw;
            }

            return docBytes;
        }

        public void DeleteTempDoc(string filePath) {
            try {
                var docStoreID = Retrieval.GetConfigValue(_UserID,
                    "107.TEMP.FOLDER", _ConnStr);

                if (string.IsNullOrWhiteSpace(docStoreID)) {
                    throw new GARTEVIOException(1004107,
                        "Storage for uploading temp document is not setup!");
                }

                DocHelper.RemoveDoc(Convert.ToInt32(docStoreID), filePath, _ConnStr);
            }
            catch (Exception ex) {
                // Delete failures are logged only at INFO level but are still rethrown to the
                // caller.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UIManager, ErrorLevel.INFO);
                throw;
            }
        }

        /// <summary>
        /// Has no try/catch, so config and provider errors reach the caller unlogged.
        /// </summary>
        public string MapTempDocPath(string fileName) {
            var _docRetrBL = BL.ProviderBL.CreateDocRetrProvider(_ConnStr);

            var docStoreID = Retrieval.GetConfigValue(_UserID,
                "107.TEMP.FOLDER", _ConnStr);

            if (string.IsNullOrWhiteSpace(docStoreID)) {
                throw new GARTEVIOException(1004107,
                    "Storage for uploading temp document is not setup!");
            }

            Storage doc = new Storage(_docRetrBL.GetDocStoreByID(Convert.ToInt32(docStoreID)), fileName, false);

            return doc.FilePathWithDocStore;
        }

        public bool CheckIfTempDocExists(string filePath) {
            bool isFileExists = false;
            try {

                var docStoreID = Retrieval.GetConfigValue(_UserID,
                    "107.TEMP.FOLDER", _ConnStr);

                if (string.IsNullOrWhiteSpace(docStoreID)) {
                    throw new GARTEVIOException(1004107,
                        "Storage for uploading temp document is not setup!");
                }

                // Counts the file as present only when GetFileInfo returns non-null. Any
                // exception, including missing config, is logged and swallowed, so the method
                // returns false.
                if (DocHelper.GetFileInfo(Convert.ToInt32(docStoreID), filePath, _ConnStr) != null) {
                    isFileExists = true;
                }
            }
            catch (Exception ex) {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UIManager, ErrorLevel.ERROR);
            }

            return isFileExists;
        }
        #endregion
    }
}
