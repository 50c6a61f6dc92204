/*
 * Declares the Owner migrator. Its call takes a Message with collections of users and personal
 * folders and returns a MigrationResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.Owners {
    internal interface IOwnerMigrateService : IMigrateService<GARTEVIO6Migration.Owner> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Message data, IEnumerable<GARTEVIO6Migration.User> users, IEnumerable<GARTEVIO6Migration.PersonalFolder> personalFolders);
    }
}
