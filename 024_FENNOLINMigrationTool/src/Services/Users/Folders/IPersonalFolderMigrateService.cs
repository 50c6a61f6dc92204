/*
 * Declares one call that takes a Domain and users and returns the migrated PersonalFolder records
 * as a sequence.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Users.Folders {

    public interface IPersonalFolderMigrateService {
        Task<IEnumerable<GARTEVIO6Migration.PersonalFolder>> MigrateAsync(GARTEVIO6Migration.Domain data, IEnumerable<GARTEVIO6Migration.User> users);
    }
}
