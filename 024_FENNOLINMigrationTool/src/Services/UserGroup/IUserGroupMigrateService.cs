/*
 * Declares the UserGroupEntry migrator. It joins the shared migrate and retrieve contracts with a
 * call that takes a Domain and users and returns the migrated entries as a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.UserGroup {

    public interface IUserGroupMigrateService : IMigrateService<GARTEVIO6Migration.UserGroupEntry>, IRetrieve<GARTEVIO6Migration.UserGroupEntry> {
        Task<IList<GARTEVIO6Migration.UserGroupEntry>> MigrateAsync(GARTEVIO6Migration.Domain data, IEnumerable<GARTEVIO6Migration.User> users);
    }
}
