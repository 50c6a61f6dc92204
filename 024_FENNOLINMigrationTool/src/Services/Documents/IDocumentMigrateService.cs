/*
 * Declares the contract for moving user documents. It joins the shared migrate and retrieve
 * contracts for UserDocument with a per-record update and two domain-scoped migrate calls that
 * return the migrated documents as a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Documents {

    public interface IDocumentMigrateService : IMigrateService<GARTEVIO6Migration.UserDocument>, IRetrieve<GARTEVIO6Migration.UserDocument> {
        Task<MigrationResponse> UpdateRecordAsync(GARTEVIO6Migration.UserDocument data);
        Task<IList<GARTEVIO6Migration.UserDocument>> MigrateAsync(GARTEVIO6Migration.Domain data, IEnumerable<GARTEVIO6Migration.User> users, IEnumerable<GARTEVIO6Migration.DocumentFolder> folders);
        /// <summary>
        /// Same result type as the overload above, but it takes no user collection, only the domain
        /// and its folders.
        /// </summary>
        Task<IList<GARTEVIO6Migration.UserDocument>> MigrateAsync(GARTEVIO6Migration.Domain data, IEnumerable<GARTEVIO6Migration.DocumentFolder> folders);
    }
}
