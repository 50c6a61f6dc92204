/*
 * Declares an importer for TrackingDictionary records with a settable Domain property added to the
 * import contract.
 */
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Domains.Tracking {

    internal interface ITrackingDictionaryImportService : IImportService<GARTEVIO6Migration.TrackingDictionary> {
        GARTEVIO6Migration.Domain Domain { get; set; }
    }
}
