/*
 * Declares separate source and target lookups for Storage and DocStore records, plus a two-value
 * download file type enum. Storage lookups take a long id, while DocStore lookups take an int
 * storage id.
 */
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Storages {

    internal interface IStorageService {
        Task<GARTEVIO6Migration.Storage> SourceStorage(long id);
        Task<GARTEVIO6Migration.Storage> TargetStorage(long id);
        Task<GARTEVIO6Migration.DocStore> SourceDocStore(int storageId);
        Task<GARTEVIO6Migration.DocStore> TargetDocStore(int storageId);
    }

    /// <summary>
    /// PDF has the implicit value 0 and TIF has 1.
    /// </summary>
    public enum DownloadFileType {
        PDF,
        TIF
    }    
}
