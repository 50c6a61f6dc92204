/*
 * Declares an importer for DelegateAssign records with a settable DelegateProfile property.
 */
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Users.Delegation {

    internal interface IDelegationAssignImportService : IImportService<GARTEVIO6Migration.DelegateAssign> {
        GARTEVIO6Migration.DelegateProfile Profile { get; set; }
    }
}
