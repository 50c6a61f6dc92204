/*
 * Declares read-only queries on documents, images, personal and domain folders and document
 * stores. Results come as typed Document or Folder lists or as untyped rows. Two grid calls page
 * and sort, each with an out itemCount.
 */
using FENNOLIN.Entity.Doc;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace FENNOLIN.BL.IF.Data {
    public interface IDocRetrieval {
        Document GetDocByID(long documentID);
        Document GetDocByName(string documentName);
        List<Document> GetDocListByFolder(int folderID);
        List<Document> GetSharedDocList(long userID);
        /// <summary>
        /// Upload sizes come back as a NameValueCollection, which maps string keys to string
        /// values.
        /// </summary>
        NameValueCollection GetTotalUploadSizeByUser(long userID);
        List<Document> GetImageListByFolder(int folderID);
        List<Document> GetSharedImageList(long userID);
        /// <summary>
        /// The user grid is scoped by folderID and the shared grid by userID. Otherwise their
        /// paging, sort and search arguments line up.
        /// </summary>
        IEnumerable<object> GetUserDocGrid(int pageNum, int pageSize,
                string orderByField, string orderByType,
                int folderID, string searchField, out int itemCount);
        IEnumerable<object> GetSharedDocGrid(int pageNum, int pageSize,
                string orderByField, string orderByType,
                long userID, string searchField, out int itemCount);
        Document GetDocByNameUser(string documentName, long userID);
        List<Document> GetCoverPageInUse(long userID);
        /// <summary>
        /// These two page by maxResult and pageNum with a search string and give no total count.
        /// </summary>
        IEnumerable<object> GetDocumentFolders_Pagination(long userID, int maxResult, int pageNum, string search);
        IEnumerable<object> GetDocuments_Pagination(long userID, long folderID, int maxResult, int pageNum, string search);
        Folder GetPFolderByUser(long userID, string folderName);
        List<Folder> GetPFolderListByUser(long userID);
        Folder GetPFolderByUserFolderID(long userID, int folderID);
        IEnumerable<object> GetDocFolderListByUser(long userID);
        List<Folder> GetDmnDocFolderListByUser(long userID);
        IEnumerable<object> GetDmnDocFolderDtByDomain(long domainID);
        Folder GetDmnDocFolder(int folderID);
        DocStore GetDocStoreByID(int storageID);
        IEnumerable<object> GetDocStoreDt();
        /// <summary>
        /// Returns an IQueryable, so callers can add LINQ operators before the query is enumerated.
        /// </summary>
        System.Linq.IQueryable<DocStore> GetDocStoreQueryable();
        /// <summary>
        /// Finds a store from a user ID, a config ID string and a source ID.
        /// </summary>
        DocStore GetDocStore(long userID, string configID, long sourceID);
    }
}
