/*
 * Declares the Message migrator. Its call takes a Domain together with collections of users, user
 * documents and personal folders, and reports one MigrationResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages {
    internal interface IMessageMigrateService : IMigrateService<GARTEVIO6Migration.Message> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Domain domain, IEnumerable<GARTEVIO6Migration.User> users, IEnumerable<GARTEVIO6Migration.UserDocument> documents, IEnumerable<GARTEVIO6Migration.PersonalFolder> personalFolders);
    }
}
