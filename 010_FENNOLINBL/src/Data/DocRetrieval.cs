/*
 * Reads documents, images, folders and storage records from the database for the business layer.
 * Most methods follow one pattern: they build a DataParameterCollection of typed input parameters,
 * pass a named SQL statement and the stored connection string to a DbUtil helper, and return what
 * it gives back. The helper depends on the result shape: RetrieveObject for one row,
 * RetrieveObjectList for lists, RetrieveInColl for name-value pairs, Query for untyped rows and
 * Queryable for a queryable source. The two grid methods instead forward to
 * Retrieval.GetGridTable. The only shared state is the read-only connection string, so calls need
 * no particular order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Data
{
    /// <summary>
    /// Holds no cached data; each call opens its own query through DbUtil using the connection
    /// string supplied at construction.
    /// </summary>
    public class DocRetrieval : IF.Data.IDocRetrieval
    {
        /// <summary>
        /// Passed to every DbUtil call and to LoggerManager.LogError, so failures are logged with
        /// the same connection the query used; set once and never reassigned.
        /// </summary>
        private readonly DbConnectionString _ConnStr;

        /// <summary>
        /// Stores the connection string as given, with no null or format check, so a bad value only
        /// surfaces when the first query runs.
        /// </summary>
        public DocRetrieval(DbConnectionString connStr) { _ConnStr = connStr; }

        #region Document
        /// <summary>
        /// Binds the id as Int64 under pParam and returns whatever RetrieveObject produces. The
        /// null initial value is only a placeholder: on success it is overwritten, and on failure
        /// the exception is logged under the Document group as Severe and rethrown with a bare
        /// throw, which keeps the original stack trace for the caller.
        /// </summary>
        public Document GetDocByID(long documentID)
        { 
            Document document = null;
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, documentID, DbType.Int64));
                document = DbUtil.RetrieveObject<Document>(Sql_Document.Sql_Get_Document_ByID, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.Severe);
                throw;
            }
            return document;
        }

        /// <summary>
        /// Looks up by name rather than id; the name is bound as a string parameter with size 150,
        /// the same size used by the other name-based lookups in this class.
        /// </summary>
        public Document GetDocByName(string documentName)
        {
            Document document = null;
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, documentName, DbType.String, 150));
                document = DbUtil.RetrieveObject<Document>(Sql_Document.Sql_Get_Document_ByName, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.Severe);
                throw;
            }
            return document;
        }

        /// <summary>
        /// The empty list assigned first is never returned on failure, because the catch rethrows.
        /// On success it is replaced by the list RetrieveObjectList builds, so callers see exactly
        /// that result. The folder id is bound as Int32 here, unlike GetDocuments_Pagination, which
        /// binds it as Int64.
        /// </summary>
        public List<Document> GetDocListByFolder(int folderID)
        {
            List<Document> documents = new List<Document>();
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, folderID, DbType.Int32));
                documents = DbUtil.RetrieveObjectList<Document>(Sql_Document.Sql_Get_DocumentList_ByFolder, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.Severe);
                throw;
            }
            return documents;
        }

        /// <summary>
        /// Same flow as the folder list, but keyed on the user id (Int64) and run against the
        /// shared-document statement.
        /// </summary>
        public List<Document> GetSharedDocList(long userID)
        { 
            List<Document> documents = new List<Document>();
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                documents = DbUtil.RetrieveObjectList<Document>(Sql_Document.Sql_Get_SharedDocumentList, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.Severe);
                throw;
            }
            return documents;
        }

        /// <summary>
        /// Returns a NameValueCollection filled by RetrieveInColl, so the keys and their string
        /// values are whatever the total-upload-size statement selects. Callers must parse any
        /// numeric totals themselves.
        /// </summary>
        public NameValueCollection GetTotalUploadSizeByUser(long userID)
        {
            NameValueCollection retVal = new NameValueCollection();

            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                retVal = DbUtil.RetrieveInColl(Sql_Document.Sql_Get_TotalUploadSize_ByUser, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.Severe);
                throw;
            }

            return retVal;
        }

        #endregion

        #region Image

        /// <summary>
        /// Images are read into the same Document entity as ordinary documents, and their errors
        /// are logged under the Document group; only the SQL statement differs from
        /// GetDocListByFolder.
        /// </summary>
        public List<Document> GetImageListByFolder(int folderID)
        {
            List<Document> documents = new List<Document>();
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, folderID, DbType.Int32));
                documents = DbUtil.RetrieveObjectList<Document>(Sql_Document.Sql_Get_ImageList_ByFolder, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.Severe);
                throw;
            }
            return documents;
        }

        /// <summary>
        /// Mirrors GetSharedDocList but runs the shared-image statement, with the user id bound as
        /// Int64.
        /// </summary>
        public List<Document> GetSharedImageList(long userID)
        { 
            List<Document> documents = new List<Document>();
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                documents = DbUtil.RetrieveObjectList<Document>(Sql_Document.Sql_Get_SharedImageList, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.Severe);
                throw;
            }
            return documents;
        }
        #endregion

        #region UI
        /// <summary>
        /// Filters travel to GetGridTable as strings in a NameValueCollection under the keys
        /// xFolderID and xSearchField; for example, folder 12 becomes "12". The search text is
        /// added as given, including null. There is no try/catch here, so exceptions propagate
        /// straight from GetGridTable, which receives ErrorGroup.Document. itemCount is set to 0
        /// first and then reassigned through GetGridTable's out argument.
        /// </summary>
        public IEnumerable<object> GetUserDocGrid(int pageNum, int pageSize, string orderByField, string orderByType
                                                , int folderID, string searchField, out int itemCount)
        { 
            itemCount = 0;
            NameValueCollection extraParam = new NameValueCollection();
            extraParam.Add("xFolderID", folderID.ToString()); extraParam.Add("xSearchField", searchField);
            return Retrieval.GetGridTable(GetGridType.DocList, ErrorGroup.Document, pageNum, pageSize, orderByField, orderByType, extraParam, out itemCount, null, this._ConnStr);
        }

        /// <summary>
        /// Same as GetUserDocGrid, but it selects the DocSharedList grid type and sends the user id
        /// under xUserID instead of a folder id.
        /// </summary>
        public IEnumerable<object> GetSharedDocGrid(int pageNum, int pageSize, string orderByField, string orderByType
                                                  , long userID, string searchField, out int itemCount)
        { 
            itemCount = 0;
            NameValueCollection extraParam = new NameValueCollection();
            extraParam.Add("xUserID", userID.ToString()); extraParam.Add("xSearchField", searchField);
            return Retrieval.GetGridTable(GetGridType.DocSharedList, ErrorGroup.Document, pageNum, pageSize, orderByField, orderByType, extraParam, out itemCount, null, this._ConnStr);
        }
        #endregion

        #region SDK

        /// <summary>
        /// Binds two parameters in a fixed order: the name (size 150) under pParam and the user id
        /// (Int64) under pParam1. The SDK statement must use those same parameter names.
        /// </summary>
        public Document GetDocByNameUser(string documentName, long userID)
        {
            Document document = null;
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, documentName, DbType.String, 150));
                param.Add(new InputDataParameter(Sql_Parameter.pParam1, userID, DbType.Int64));
                document = DbUtil.RetrieveObject<Document>(Sql_Document.Sql_Get_SDKDoc_ByNameUser, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.Severe);
                throw;
            }
            return document;
        }

        /// <summary>
        /// Reuses the Document entity for cover pages and looks them up only by the user id.
        /// </summary>
        public List<Document> GetCoverPageInUse(long userID)
        { 
            List<Document> documents = new List<Document>();
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                documents = DbUtil.RetrieveObjectList<Document>(Sql_Document.Sql_Get_CoverPageInUse, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.Severe);
                throw;
            }
            return documents;
        }
        #endregion

        #region Document - Folder

        public IEnumerable<object> GetDocumentFolders_Pagination(long userID, int maxResult, int pageNum, string search)
        {
            IEnumerable<object> docColl = Enumerable.Empty<object>();
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                param.Add(new InputDataParameter(Sql_Parameter.pParam1, String.Format("%{0}%", search), DbType.String, 256));
                param.Add(new InputDataParameter("@xPageSize", maxResult, DbType.Int32));
                param.Add(new InputDataParameter("@xPageNum", pageNum, DbType.Int32));
                docColl = DbUtil.Query(Sql_Document.Sql_Search_DocumentFolderList_ByUser_Pagination, param, CommandType.Text, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.QueryLanguageBasedExpressions, ErrorLevel.Severe);
                throw;
            }
            return docColl;
        }

        /// <summary>
        /// Like GetDocumentFolders_Pagination, but the folder id takes pParam1 as Int64 and the
        /// search pattern moves to pParam2, so parameter positions differ between the two paged
        /// methods. Paging inputs are passed through unchecked; a pageNum or maxResult of 0 reaches
        /// the SQL as-is.
        /// </summary>
        public IEnumerable<object> GetDocuments_Pagination(long userID, long folderID, int maxResult, int pageNum, string search)
        {
            IEnumerable<object> docColl = Enumerable.Empty<object>();
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                param.Add(new InputDataParameter(Sql_Parameter.pParam1, folderID, DbType.Int64));
                param.Add(new InputDataParameter(Sql_Parameter.pParam2, String.Format("%{0}%", search), DbType.String, 256));
                param.Add(new InputDataParameter("@xPageSize", maxResult, DbType.Int32));
                param.Add(new InputDataParameter("@xPageNum", pageNum, DbType.Int32));
                docColl = DbUtil.Query(Sql_Document.Sql_Search_DocumentList_ByUser_Pagination, param, CommandType.Text, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.QueryLanguageBasedExpressions, ErrorLevel.Severe);
                throw;
            }
            return docColl;
        }
        #endregion

        #region Folder

        /// <summary>
        /// Finds one folder by user id and folder name (size 150). Errors here and in the rest of
        /// the folder methods are logged under the Folder group.
        /// </summary>
        public Folder GetPFolderByUser(long userID, string folderName) 
        { 
            Folder folder = null;
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                param.Add(new InputDataParameter(Sql_Parameter.pParam1, folderName, DbType.String, 150));
                folder = DbUtil.RetrieveObject<Folder>(Sql_Folder.Sql_Get_PFolder_ByUser, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Folder, ErrorLevel.Severe);
                throw;
            }
            return folder;
        }

        /// <summary>
        /// Returns the list from RetrieveObjectList for the user; the empty initial list only
        /// matters as a placeholder, because failures rethrow.
        /// </summary>
        public List<Folder> GetPFolderListByUser(long userID)
        {
            List<Folder> folders = new List<Folder>();
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                folders = DbUtil.RetrieveObjectList<Folder>(Sql_Folder.Sql_Get_PFolderList_ByUser, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Folder, ErrorLevel.Severe);
                throw;
            }
            return folders;
        }

        /// <summary>
        /// Narrows the lookup to a folder id (Int32) that is checked together with the user id in a
        /// single statement, rather than by id alone.
        /// </summary>
        public Folder GetPFolderByUserFolderID(long userID, int folderID)
        {
            Folder folder = null;
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                param.Add(new InputDataParameter(Sql_Parameter.pParam1, folderID, DbType.Int32));
                folder = DbUtil.RetrieveObject<Folder>(Sql_Folder.Sql_Get_PFolder_ByUserAndFolderID, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Folder, ErrorLevel.Severe);
                throw;
            }
            return folder;
        }

        /// <summary>
        /// Returns untyped rows from DbUtil.Query instead of Folder objects, so callers read
        /// columns by whatever shape that statement selects. The empty sequence is replaced on
        /// success.
        /// </summary>
        public IEnumerable<object> GetDocFolderListByUser(long userID)
        {
            IEnumerable<object> folderColl = Enumerable.Empty<object>();
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                folderColl = DbUtil.Query( Sql_Folder.Sql_Get_DocFolderList_ByUser, param, CommandType.Text, this._ConnStr );
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Folder, ErrorLevel.Severe);
                throw;
            }
            return folderColl;
        }

        /// <summary>
        /// Typed counterpart for the Dmn folder statement; it returns Folder objects keyed on the
        /// user id.
        /// </summary>
        public List<Folder> GetDmnDocFolderListByUser(long userID)
        {
            List<Folder> folders = new List<Folder>();
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                folders = DbUtil.RetrieveObjectList<Folder>(Sql_Folder.Sql_Get_DmnDocFolderList_ByUser, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Folder, ErrorLevel.Severe);
                throw;
            }
            return folders;
        }

        /// <summary>
        /// Keyed on a domain id (Int64) rather than a user id, and returns untyped rows like
        /// GetDocFolderListByUser.
        /// </summary>
        public IEnumerable<object> GetDmnDocFolderDtByDomain(long domainID)
        {
            IEnumerable<object> folderColl = Enumerable.Empty<object>();
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));
                folderColl = DbUtil.Query(Sql_Folder.Sql_Get_DmnDocFolderList_ByDmn, param, CommandType.Text, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Folder, ErrorLevel.Severe);
                throw;
            }
            return folderColl;
        }

        /// <summary>
        /// Fetches a single Dmn folder by id alone, with no user parameter bound.
        /// </summary>
        public Folder GetDmnDocFolder(int folderID) 
        { 
            Folder folder = null;
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, folderID, DbType.Int32));
                folder = DbUtil.RetrieveObject<Folder>(Sql_Folder.Sql_Get_DmnDocFolder, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Folder, ErrorLevel.Severe);
                throw;
            }
            return folder;
        }
        #endregion								

        #region Storage

        /// <summary>
        /// Despite the variable name dt, the result is a single DocStore mapped by RetrieveObject.
        /// Storage failures are logged under the Storage group.
        /// </summary>
        public DocStore GetDocStoreByID(int storageID)
        {
            DocStore dt = null;
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, storageID, DbType.Int32));
                dt = DbUtil.RetrieveObject<DocStore>(Sql_Storage.Sql_Get_Storage_ByID, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Storage, ErrorLevel.Severe);
                throw;
            }
            return dt;
        }

        /// <summary>
        /// Passes an empty DataParameterCollection rather than null because the storage-list
        /// statement takes no parameters.
        /// </summary>
        public IEnumerable<object> GetDocStoreDt()
        {
            IEnumerable<object> dt = Enumerable.Empty<object>();
            try
            {
                dt = DbUtil.Query(Sql_Storage.Sql_Get_StorageList, new DataParameterCollection(), CommandType.Text, this._ConnStr);               
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Storage, ErrorLevel.Severe);
                throw;
            }
            return dt;
        }

        /// <summary>
        /// Runs the same storage-list statement as GetDocStoreDt but returns an
        /// IQueryable&lt;DocStore&gt;. The return sits inside the try, so only exceptions raised by
        /// the DbUtil.Queryable call itself are logged here. Anything thrown later, while the
        /// caller enumerates or composes the query, happens outside this method and is not logged
        /// by it.
        /// </summary>
        public IQueryable<DocStore> GetDocStoreQueryable()
        {
            try
            {
                return DbUtil.Queryable<DocStore>(Sql_Storage.Sql_Get_StorageList, new DataParameterCollection(), CommandType.Text, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Storage, ErrorLevel.Severe);
                throw;
            }
        }

        /// <summary>
        /// Selects one storage record by three values bound in order: user id (Int64) as pParam,
        /// config id as a string of size 50 as pParam1, and source id (Int64) as pParam2.
        /// </summary>
        public DocStore GetDocStore(long userID, string configID, long sourceID) 
        { 
            DocStore dt = null;
            try
            {
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                param.Add(new InputDataParameter(Sql_Parameter.pParam1, configID, DbType.String, 50));
                param.Add(new InputDataParameter(Sql_Parameter.pParam2, sourceID, DbType.Int64));
                dt = DbUtil.RetrieveObject<DocStore>(Sql_Storage.Sql_Get_Storage, param, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Storage, ErrorLevel.Severe);
                throw;
            }
            return dt;
        }								
        #endregion
    }
}
