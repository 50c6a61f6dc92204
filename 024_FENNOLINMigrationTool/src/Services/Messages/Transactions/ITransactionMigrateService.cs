/*
 * Declares the Transact migrator. Its call takes a Message with collections of users and user
 * documents and returns a MigrationResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.Transactions {
    internal interface ITransactionMigrateService : IMigrateService<GARTEVIO6Migration.Transact> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Message data, IEnumerable<GARTEVIO6Migration.User> users, IEnumerable<GARTEVIO6Migration.UserDocument> documents);
    }
}
