/*
 * Declares the DelegateAssign migrator. It joins the shared migrate and retrieve contracts with
 * two calls: one takes a DelegateProfile plus users, and the other takes only users.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Users.Delegation {

    internal interface IDelegationAssignMigrateService : IMigrateService<GARTEVIO6Migration.DelegateAssign>, IRetrieve<GARTEVIO6Migration.DelegateAssign> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.DelegateProfile data, IEnumerable<GARTEVIO6Migration.User> users);
        /// <summary>
        /// Takes no profile, only the user collection. It returns a MigrationResponse like the
        /// overload above.
        /// </summary>
        Task<MigrationResponse> MigrateAsync(IEnumerable<GARTEVIO6Migration.User> users);
    }
}
