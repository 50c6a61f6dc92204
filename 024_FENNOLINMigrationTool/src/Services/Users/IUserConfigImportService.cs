/*
 * Declares an importer for UserConfig records with a settable User property.
 */
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Users {

    internal interface IUserConfigImportService : IImportService<GARTEVIO6Migration.UserConfig> {
        GARTEVIO6Migration.User User { get; set; }
    }
}
