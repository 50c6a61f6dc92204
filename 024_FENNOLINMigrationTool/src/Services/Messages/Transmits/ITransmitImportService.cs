/*
 * Declares an importer for Transmit records with eight numbered variants. Each variant takes a
 * Transact and returns the imported Transmit records as a list. The numbers are 1 through 7 and
 * 11, matching the export and migrate sets.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.Transmits {
    internal interface ITransmitImportService : IImportService<GARTEVIO6Migration.Transmit> {
        Task<IList<GARTEVIO6Migration.Transmit>> Import1Async(GARTEVIO6Migration.Transact data);
        Task<IList<GARTEVIO6Migration.Transmit>> Import2Async(GARTEVIO6Migration.Transact data);
        Task<IList<GARTEVIO6Migration.Transmit>> Import3Async(GARTEVIO6Migration.Transact data);
        Task<IList<GARTEVIO6Migration.Transmit>> Import4Async(GARTEVIO6Migration.Transact data);
        Task<IList<GARTEVIO6Migration.Transmit>> Import5Async(GARTEVIO6Migration.Transact data);
        Task<IList<GARTEVIO6Migration.Transmit>> Import6Async(GARTEVIO6Migration.Transact data);
        Task<IList<GARTEVIO6Migration.Transmit>> Import7Async(GARTEVIO6Migration.Transact data);
        /// <summary>
        /// There is no variant between 7 and 11. A new numbered variant needs counterparts in the
        /// export and migrate interfaces.
        /// </summary>
        Task<IList<GARTEVIO6Migration.Transmit>> Import11Async(GARTEVIO6Migration.Transact data);
    }
}
