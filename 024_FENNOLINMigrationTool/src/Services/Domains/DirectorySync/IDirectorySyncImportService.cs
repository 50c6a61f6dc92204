/*
 * Declares an importer for ExternalProfile records that adds a settable Domain property to the
 * shared import contract.
 */
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Domains.DirectorySync {
    internal interface IDirectorySyncImportService : IImportService<GARTEVIO6Migration.ExternalProfile> {
        GARTEVIO6Migration.Domain Domain {
            get; set;
        }
    }
}
