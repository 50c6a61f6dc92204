using FENNOLIN.MigrationTool.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services.Documents
{
    /// <summary>
    /// Has two overloads: one handles a whole domain, the other a single user. Count and max let a
    /// caller report progress, such as user 3 of 40. Both return the folders they created for later
    /// document steps.
    /// </summary>
    public interface IDocumentFolderMigrateService : IMigrateService<DocumentFolder>, IRetrieve<DocumentFolder>
    {
        /// <summary>
        /// Retrieves the "Migrated" document folder for all users matching the domain name.
        /// </summary>
        /// <param name="domain">The domain to match against.</param>
        /// <returns>A collection of newly migrated DocumentFolders</returns>
        Task<IList<DocumentFolder>> MigrateAsync(Domain domain);

        /// <summary>
        /// Migrates all a users RightFax documents.
        /// </summary>
        /// <param name="data">User to whom the documents belong.</param>
        /// <returns>A list of document folders.</returns>
        Task<IList<DocumentFolder>> MigrateAsync(User data, int count, int max);
    }
}
