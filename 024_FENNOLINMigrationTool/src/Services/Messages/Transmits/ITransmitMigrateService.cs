/*
 * Declares the Transmit migrator. It has eight numbered per-Transact calls (1 through 7 and 11,
 * matching the import and export sets) and a per-record call for TransmitAll. Every call returns a
 * MigrationResponse.
 */
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.Transmits {
    internal interface ITransmitMigrateService : IMigrateService<GARTEVIO6Migration.Transmit> {
        Task<MigrationResponse> Migrate1Async(GARTEVIO6Migration.Transact data);
        Task<MigrationResponse> Migrate2Async(GARTEVIO6Migration.Transact data);
        Task<MigrationResponse> Migrate3Async(GARTEVIO6Migration.Transact data);
        Task<MigrationResponse> Migrate4Async(GARTEVIO6Migration.Transact data);
        Task<MigrationResponse> Migrate5Async(GARTEVIO6Migration.Transact data);
        Task<MigrationResponse> Migrate6Async(GARTEVIO6Migration.Transact data);
        Task<MigrationResponse> Migrate7Async(GARTEVIO6Migration.Transact data);
        Task<MigrationResponse> Migrate11Async(GARTEVIO6Migration.Transact data);
        /// <summary>
        /// Unlike the numbered calls, this one takes a TransmitAll record instead of a Transact.
        /// </summary>
        Task<MigrationResponse> MigrateRecordAsync(GARTEVIO6Migration.TransmitAll data);
    }
}
