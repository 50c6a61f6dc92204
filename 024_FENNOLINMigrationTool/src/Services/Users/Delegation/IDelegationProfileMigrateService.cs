/*
 * Declares the DelegateProfile migrator. It joins the shared migrate and retrieve contracts with a
 * per-user call that also takes all users and two integers, count and max.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Users.Delegation {

    internal interface IDelegationProfileMigrateService : IMigrateService<GARTEVIO6Migration.DelegateProfile>, IRetrieve<GARTEVIO6Migration.DelegateProfile> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.User data, IEnumerable<GARTEVIO6Migration.User> users, int count, int max);
    }
}
