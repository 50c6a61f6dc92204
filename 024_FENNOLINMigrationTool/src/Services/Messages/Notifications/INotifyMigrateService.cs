/*
 * Declares the Notification migrator. Its call takes one Message plus a collection of users and
 * returns a MigrationResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.Notifications {
    internal interface INotifyMigrateService : IMigrateService<GARTEVIO6Migration.Notification> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Message data, IEnumerable<GARTEVIO6Migration.User> users);
    }
}
