/*
 * Declares an importer for TrackingConfig records that adds a settable Domain property to the
 * shared import contract.
 */
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Domains.Tracking {
    internal interface ITrackingConfigImportService : IImportService<GARTEVIO6Migration.TrackingConfig> {
        GARTEVIO6Migration.Domain Domain {
            get; set;
        }
    }
}
