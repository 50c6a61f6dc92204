/*
 * Declares the User migrator. It joins the migrate, retrieve, exist and encrypt contracts with a
 * domain call that returns the migrated users as a list and a parameterless call that returns a
 * MigrationResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Users {

    public interface IUserMigrateService : IMigrateService<GARTEVIO6Migration.User>, IRetrieve<GARTEVIO6Migration.User>, IExist, IEncrypt {
        Task<IList<GARTEVIO6Migration.User>> MigrateAsync(GARTEVIO6Migration.Domain data);
        Task<MigrationResponse> MigrateAsync();
    }
}
