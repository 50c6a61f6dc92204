using System.Threading.Tasks;
using FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Contacts
{
    /// <summary>
    /// Adds a single-item overload next to the list import inherited from IImportService.
    /// </summary>
    public interface IContactImportService : IImportService<UserContact>
    {
        /// <summary>
        /// Imports a migrated 'UserContact' model.
        /// </summary>
        /// <param name="data">'UserContact' model.</param>
        /// <returns>A MigrationResponse.</returns>
        Task<MigrationResponse> ImportAsync(UserContact data);
    }
}
