/*
 * Declares the ExternalProfile migrator. It joins the shared migrate and retrieve contracts with
 * one call that takes a Domain and returns a MigrationResponse.
 */
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Domains.DirectorySync {
    internal interface IDirectorySyncMigrateService : IMigrateService<GARTEVIO6Migration.ExternalProfile>, IRetrieve<GARTEVIO6Migration.ExternalProfile> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Domain data);
    }
}
