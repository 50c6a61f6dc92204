using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services
{
    /// <summary>
    /// Interface for basic retrieval of models.
    /// </summary>
    /// <typeparam name="TOut">Model.</typeparam>
    public interface IRetrieve<TOut>
    {
        /// <summary>
        /// Retrieves a collection of the given model.
        /// </summary>
        /// <param name="param">Dynamic Parameters.</param>
        /// <returns>Collection of given model.</returns>
        Task<IEnumerable<TOut>> RetrieveCollectionAsync(object param);
    }
}
