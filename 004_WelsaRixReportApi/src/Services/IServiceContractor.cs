using System.Threading.Tasks;

namespace WelsaRix.Report.Api.Services
{
    /// <summary>
    /// Enpuntes basicos para la construcción de nuevos servicios.
    /// </summary>
    /// <typeparam name="TOut">Objeto de respuesta</typeparam>
    interface IServiceContractor<TOut>
        where TOut : class
    {
        /// <summary>
        /// Obtiene una respuesta del objeto.
        /// </summary>
        /// <returns>Objeto con respuesta</returns>
        Task<TOut> ExecuteAsync();
    }
}
