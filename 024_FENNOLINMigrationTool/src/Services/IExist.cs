using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services
{
    /// <summary>
    /// Existence is checked from a loosely typed parameter object, so each implementation decides
    /// which properties it reads.
    /// </summary>
    public interface IExist
    {
        /// <summary>
        /// Checks if an object exists in the database.
        /// </summary>
        /// <param name="param">Parameters.</param>
        /// <returns>True if it exists false if not.</returns>
        Task<bool> Exist(object param);
    }
}
