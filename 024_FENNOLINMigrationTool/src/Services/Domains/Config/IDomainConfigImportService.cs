/*
 * Declares an importer for DomainConfig records that adds a settable Domain property to the shared
 * import contract.
 */
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Domains.Config {
    internal interface IDomainConfigImportService : IImportService<GARTEVIO6Migration.DomainConfig> {
        GARTEVIO6Migration.Domain Domain {
            get; set;
        }
    }
}
