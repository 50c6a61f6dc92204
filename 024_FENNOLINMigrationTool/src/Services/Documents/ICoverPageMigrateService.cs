using FENNOLIN.MigrationTool.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services.Documents
{
    /// <summary>
    /// Cover pages are migrated per domain and need the new users and new documents, so users and
    /// documents must be migrated first.
    /// </summary>
    internal  interface ICoverPageMigrateService
    {
        /// <summary>
        /// Copies the entire 'bipcodepage' table over to the target table.
        /// </summary>
        /// <param name="domain">Domain of the cover page.</param>
        /// <param name="users">All the new users in the database.</param>
        /// <param name="documents">List of new documents.</param>
        /// <returns>A migration response.</returns>
        Task<MigrationResponse> MigrateAsync(Domain domain, IEnumerable<User> users, IEnumerable<UserDocument> documents);
    }
}
