/*
 * Declares an exporter for Transmit records with eight numbered variants. Each variant takes an
 * untyped object parameter and returns a list of Transmit. The numbers used are 1 through 7 and
 * 11, the same set that the Transmit import and migrate interfaces use.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.Transmits {
    internal interface ITransmitExportService : IExportService<GARTEVIO6Migration.Transmit> {
        Task<IList<GARTEVIO6Migration.Transmit>> Export1Async(object param);
        Task<IList<GARTEVIO6Migration.Transmit>> Export2Async(object param);
        Task<IList<GARTEVIO6Migration.Transmit>> Export3Async(object param);
        Task<IList<GARTEVIO6Migration.Transmit>> Export4Async(object param);
        Task<IList<GARTEVIO6Migration.Transmit>> Export5Async(object param);
        Task<IList<GARTEVIO6Migration.Transmit>> Export6Async(object param);
        Task<IList<GARTEVIO6Migration.Transmit>> Export7Async(object param);
        /// <summary>
        /// The numbering goes from 7 straight to 11. Keep the import and migrate sets in step if a
        /// variant is added.
        /// </summary>
        Task<IList<GARTEVIO6Migration.Transmit>> Export11Async(object param);
    }
}
