/*
 * Declares the InboundRoute migrator. It joins the shared migrate and retrieve contracts with a
 * per-user call that also takes that call's user group entries plus two integers, count and max.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.IBRoute {
    public interface IInboundRouteMigrateService : IMigrateService<GARTEVIO6Migration.InboundRoute>, IRetrieve<GARTEVIO6Migration.InboundRoute> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.User data, IEnumerable<GARTEVIO6Migration.UserGroupEntry> userGroupEntries, int count, int max);
    }
}
