/*
 * Declares the TrackingConfig migrator. It joins the shared migrate and retrieve contracts with
 * one call that takes a Domain and returns a MigrationResponse.
 */
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Domains.Tracking {
    internal interface ITrackingConfigMigrateService : IMigrateService<GARTEVIO6Migration.TrackingConfig>, IRetrieve<GARTEVIO6Migration.TrackingConfig> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Domain data);
    }
}
