/*
 * Declares the TransmitAll migrator, with one call that takes a Transact and returns a
 * MigrationResponse.
 */
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.Transmits {
    internal interface ITransmitAllMigrateService : IMigrateService<GARTEVIO6Migration.TransmitAll> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Transact data);
    }
}
