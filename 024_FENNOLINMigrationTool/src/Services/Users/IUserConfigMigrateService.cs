/*
 * Declares the UserConfig migrator. Its per-user call takes a Domain, one User and two integers,
 * count and max, and returns a MigrationResponse.
 */
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Users {

    internal interface IUserConfigMigrateService : IMigrateService<GARTEVIO6Migration.UserConfig>, IRetrieve<GARTEVIO6Migration.UserConfig> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Domain domain, GARTEVIO6Migration.User data, int count, int max);
    }
}
