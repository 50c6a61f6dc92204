/*
 * Declares an importer for DelegateProfile records that adds a settable User property.
 */
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Users.Delegation {

    internal interface IDelegationProfileImportService : IImportService<GARTEVIO6Migration.DelegateProfile> {
        GARTEVIO6Migration.User User { get; set; }
    }
}
