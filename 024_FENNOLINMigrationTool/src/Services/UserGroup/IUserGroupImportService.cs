/*
 * Declares an importer for UserGroupEntry records with a settable User property.
 */
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.UserGroup {

    public interface IUserGroupImportService : IImportService<GARTEVIO6Migration.UserGroupEntry> {
        GARTEVIO6Migration.User User { get; set; }
    }
}
