using System.Threading.Tasks;
using FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.ContactAddress
{
    /// <summary>
    /// Adds a single-item overload next to the list import inherited from IImportService.
    /// </summary>
    public interface IContactAddrImportService : IImportService<UserContactAddress>
    {
        /// <summary>
        /// Imports a migrated 'UserContactAddress' model.
        /// </summary>
        /// <param name="data">'UserContactAddress' model.</param>
        /// <returns>A MigrationResponse.</returns>
        Task<MigrationResponse> ImportAsync(UserContactAddress data);
    }
}
