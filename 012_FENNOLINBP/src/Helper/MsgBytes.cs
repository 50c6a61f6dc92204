/*
 * Loads document and message content as byte arrays from the document store. It returns either the
 * stored file of a single document or the pages of one or more messages or transactions joined
 * into a chosen output type. The two document methods follow the same steps: look up the document
 * record by ID, resolve its doc store from the record's storage ID, build a Storage location, and
 * read the file through a FileManager opened with the store's login. If the read fails, they throw
 * the FileManager's error text. The message methods resolve the user's render encoder and, where
 * needed, print or delivery information, then pass everything to
 * RetrieveDeliverPages.ReturnPagesInBytes.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.UT.Doc;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Network.IO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace FENNOLIN.BP.Helper
{
    /// <summary>
    /// Provide render-related functions
    /// </summary>
    static class MsgBytes
    {
        /// <summary>
        /// Returns the stored file itself, read from the document's upload path. It addresses the
        /// file with Storage.FilePath, while GetRenderedDoc reads FilePathWithDocStore.
        /// </summary>
        public static byte[] GetDocImage(long documentID, DbConnectionString connStr)
        {
            byte[] bytes = null;
            try
            {
                Document doc = ProviderBL.CreateDocRetrProvider(connStr).GetDocByID(documentID);
                // StorageID is nullable, so a document with no storage ID makes .Value throw
                // InvalidOperationException before any file is touched.
                DocStore docStore = Retrieval.GetDocStore(doc.StorageID.Value, connStr);
                Storage stor = new Storage(docStore, doc.UploadPath, false);

                // The FileManager is opened with the doc store's own login and is disposed when
                // the read ends, whether the read succeeds or throws.
                using (FileManager fileMgr = new FileManager(docStore.LoginName, docStore.LoginPwd))
                {
                    FileMetaInfo info = new FileMetaInfo();
                    // GetFileInfo reports failure by returning false, so its error text is raised
                    // as an exception and the caller never receives partial bytes.
                    if (!fileMgr.GetFileInfo(stor.FilePath, out info))
                        throw new Exception(fileMgr.Error);
                    bytes = info.FileBytes;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return bytes;
        }

        /// <summary>
        /// Get a rendered image in Byte array
        /// </summary>
        /// <param name="documentID">ID of a doc attachment</param>
        /// <returns></returns>
        public static byte[] GetRenderedDoc(long documentID, DbConnectionString connStr)
        {
            byte[] bytes = null;
            try
            {
                // The rendered copy is looked up through the same document and doc store records
                // as the original upload.
                Document doc = ProviderBL.CreateDocRetrProvider(connStr).GetDocByID(documentID);
                DocStore docStore = Retrieval.GetDocStore(doc.StorageID.Value, connStr);
                // outputPath holds the upload path with a .tif extension, for example "a/b/c.docx"
                // becomes "a/b/c.tif". The bytes below are read from this rendered output path.
                string outputPath = Path.ChangeExtension(doc.UploadPath, ".tif");
                Storage stor = new Storage(docStore, outputPath, false);


                using (FileManager fileMgr = new FileManager(docStore.LoginName, docStore.LoginPwd))
                {
                    FileMetaInfo info = new FileMetaInfo();
                    // Unlike GetDocImage, the rendered TIFF is addressed with FilePathWithDocStore
                    // rather than FilePath.
                    if (!fileMgr.GetFileInfo(stor.FilePathWithDocStore, out info))
                        throw new Exception(fileMgr.Error);
                    bytes = info.FileBytes;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return bytes;
        }

        /// <summary>
        /// Builds one PrintInfo per message in msgList order, with isMsg set to true, so the two
        /// lists line up index by index; for example msgList [7, 9] gives print info for 7 and then
        /// for 9. Here the encoder is always looked up from the user's settings, with no check on
        /// userID, and the page count from ReturnPagesInBytes is dropped.
        /// </summary>
        public static byte[] GetMultiMsgFileInBytes(long userID, List<long> msgList, DownloadFileType fileType, bool skipBroken, DbConnectionString connStr)
        {
            byte[] bytes = null;
            int pagesCount = 0;
            try
            {
                EncoderValue encoder = UserHelper.GetRenderOutputType(userID, connStr);
                List<PrintInfo> pinfoList = new List<PrintInfo>();
                foreach (var item in msgList)
                    pinfoList.Add(UserHelper.GetPrintInfo(userID, item, true, connStr));
                bytes = RetrieveDeliverPages.ReturnPagesInBytes(msgList, fileType, skipBroken, encoder, pinfoList, out pagesCount, connStr);
            }
            catch (Exception)
            {
                throw;
            }

            return bytes;
        }

        /// <summary>
        /// Get a concatenated pages in Bytes order by page index
        /// </summary>
        /// <param name="id">ID of either a mesage or a transaction</param>
        /// <param name="isMsg">whether the ID is of either a message or a transaction</param>
        /// <param name="fileType">the ID of type of returned file</param>
        /// <param name="deselectPages">pages to be ignored by index</param>
        /// <returns></returns>
        public static byte[] GetMsgFileInBytes(long id, long userID, bool isMsg, DownloadFileType fileType, List<int> deselectPages, bool skipBroken, bool isPrint, DbConnectionString connStr, bool isOutboundFax = false)
        {
            byte[] bytes = null;
            int pagesCount = 0;
            try
            {
                // CCITT3 compression is the default encoder; it is replaced only when a positive
                // user ID allows the user's render output type to be looked up.
                EncoderValue encoder = EncoderValue.CompressionCCITT3;
                if (userID > 0)
                    encoder = UserHelper.GetRenderOutputType(userID, connStr);
                // isPrint is checked first, so a call with both isPrint and isOutboundFax set
                // takes the print branch and never reads fax delivery info.
                if (isPrint)
                {
                    // With no user (userID of zero or less), an empty PrintInfo is passed rather
                    // than null.
                    PrintInfo pinfo = new PrintInfo();
                    if (userID > 0)
                        pinfo = UserHelper.GetPrintInfo(userID, id, isMsg, connStr);
                    bytes = RetrieveDeliverPages.ReturnPagesInBytes(id, isMsg, fileType, deselectPages, skipBroken, encoder, pinfo, out pagesCount, connStr);
                }
                else if (isOutboundFax)
                {
                    PrintInfo pinfo = new PrintInfo();
                    if (userID > 0)
                        pinfo = UserHelper.GetDeliveryInfoFax(userID, id, isMsg, connStr);
                    // GetDeliveryInfoFax may return null, and in that case the overload without
                    // PrintInfo is used. When userID is zero or less, pinfo stays the empty,
                    // non-null PrintInfo, so the PrintInfo overload is still called.
                    if (pinfo != null)
                    {
                        bytes = RetrieveDeliverPages.ReturnPagesInBytes(id, isMsg, fileType, deselectPages, skipBroken, encoder, pinfo, out pagesCount, connStr);
                    }
                    else
                    {
                        bytes = RetrieveDeliverPages.ReturnPagesInBytes(id, isMsg, fileType, deselectPages, skipBroken, encoder, out pagesCount, connStr);
                    }
                }
                else
                    bytes = RetrieveDeliverPages.ReturnPagesInBytes(id, isMsg, fileType, deselectPages, skipBroken, encoder, out pagesCount, connStr);
            }
            catch (Exception)
            {
                throw;
            }

            return bytes;
        }

        /// <summary>
        /// Get a concatenated pages in Bytes order by page index
        /// </summary>
        /// <param name="id">ID of either a mesage or a transaction</param>
        /// <param name="isMsg">whether the ID is of either a message or a transaction</param>
        /// <param name="fileType">the ID of type of returned file</param>
        /// <param name="deselectPages">pages to be ignored by index</param>
        /// <returns></returns>
        public static byte[] GetMsgFileInBytes(long id, long userID, bool isMsg, DownloadFileType fileType, List<int> deselectPages, bool skipBroken, bool isPrint, out int pagesCount, DbConnectionString connStr)
        {
            byte[] bytes = null;
            pagesCount = 0;
            try
            {
                EncoderValue encoder = EncoderValue.CompressionCCITT3;
                if (userID > 0)
                    encoder = UserHelper.GetRenderOutputType(userID, connStr);
                // Follows the same encoder and print selection as the overload above, minus the
                // outbound-fax branch. Here the page count from ReturnPagesInBytes is passed back
                // through pagesCount.
                if (isPrint)
                {
                    PrintInfo pinfo = new PrintInfo();
                    if (userID > 0)
                        pinfo = UserHelper.GetPrintInfo(userID, id, isMsg, connStr);
                    bytes = RetrieveDeliverPages.ReturnPagesInBytes(id, isMsg, fileType, deselectPages, skipBroken, encoder, pinfo, out pagesCount, connStr);
                }
                else
                {
                    bytes = RetrieveDeliverPages.ReturnPagesInBytes(id, isMsg, fileType, deselectPages, skipBroken, encoder, out pagesCount, connStr);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return bytes;
        }

        /// <summary>
        /// Stamps the given border texts onto the pages in a fixed 10-point Arial font; no print
        /// info is involved. maxOutputBytes, 0 by default, is forwarded unchanged, and its meaning
        /// is left to ReturnPagesInBytes.
        /// </summary>
        public static byte[] GetMsgFileInBytes(long id, long userID, bool isMsg, DownloadFileType fileType, List<int> deselectPages, bool skipBroken, System.Collections.Specialized.NameValueCollection borderTexts, out int pagesCount, DbConnectionString connStr, long maxOutputBytes = 0)
        {
            byte[] bytes = null;
            pagesCount = 0;
            try
            {
                EncoderValue encoder = EncoderValue.CompressionCCITT3;
                if (userID > 0)
                    encoder = UserHelper.GetRenderOutputType(userID, connStr);
                bytes = RetrieveDeliverPages.ReturnPagesInBytes(id, isMsg, fileType, deselectPages, skipBroken, encoder, borderTexts, new Font("Arial", 10), out pagesCount, connStr, maxOutputBytes);
            }
            catch (Exception)
            {
                throw;
            }

            return bytes;
        }
    }
}
