/*
 * Declares the History migrator. Its call takes one Message plus a collection of users and returns
 * a MigrationResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.Histories {
    internal interface IHistoryMigrateService : IMigrateService<GARTEVIO6Migration.History> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Message data, IEnumerable<GARTEVIO6Migration.User> users);
    }
}
