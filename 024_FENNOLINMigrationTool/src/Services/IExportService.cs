using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services
{
    /// <summary>
    /// Interface for nonstandard export.
    /// </summary>
    /// <typeparam name="TOut">Output model.</typeparam>
    public interface IExportService<TOut>
    {
        /// <summary>
        /// Export with custom parameters.
        /// </summary>
        /// <param name="param">Dynamic parameters.</param>
        /// <returns>An IEnumerable of 'TOut'.</returns>
        Task<IEnumerable<TOut>> ExportAsync(object param);
    }
}
