using System.Threading.Tasks;
using FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services
{
    /// <summary>
    /// Interface used to migrate RightFax models to DocRight.
    /// </summary>
    /// <typeparam name="TIn">Input model.</typeparam>
    public interface IMigrateService<TIn>
    {
        /// <summary>
        /// Migrates a single RightFax to a DocRight model.
        /// </summary>
        /// <param name="data">RightFax model to migrate.</param>
        /// <returns>A migration response.</returns>
        Task<MigrationResponse> MigrateAsync(TIn data);
    }
}
