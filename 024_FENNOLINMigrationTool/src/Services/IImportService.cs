using FENNOLIN.MigrationTool.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services
{
    /// <summary>
    /// Imports a whole list of models in one call and reports the outcome as a single
    /// MigrationResponse.
    /// </summary>
    public interface IImportService<Tin>
    {
        /// <summary>
        /// Imports model to docrightauto.
        /// </summary>
        /// <param name="data">Models to Import.</param>
        /// <returns>A MigrationResponse.</returns>
        Task<MigrationResponse> ImportAsync(IList<Tin> data);
    }
}
