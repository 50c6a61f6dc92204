/*
 * Declares the TrackRecord migrator. Its call takes one Message plus a collection of users and
 * returns a MigrationResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.Trackings {
    internal interface ITrackRecordMigrateService : IMigrateService<GARTEVIO6Migration.TrackRecord> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Message data, IEnumerable<GARTEVIO6Migration.User> users);
    }
}
