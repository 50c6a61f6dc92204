using Dapper;
using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services
{
    /// <summary>
    /// Installs or removes the helper stored procedures the migration relies on; the uninstall flag
    /// defaults to false.
    /// </summary>
    internal interface ISpService
    {
        /// <summary>
        /// Installs Stored procedures to the database.
        /// </summary>
        /// <returns>A Task.</returns>
        Task InstallAsync();

        /// <summary>
        /// Uninstalls Stored Procedures from the database.
        /// </summary>
        Task UninstallAsync(bool flagOut = false);
    }
}
