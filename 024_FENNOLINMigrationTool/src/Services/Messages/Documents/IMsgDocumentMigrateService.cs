/*
 * Declares the Document migrator for messages. Its call takes a Message, a Transact and a
 * collection of UserDocument records, and returns a MigrationResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.Documents {
    internal interface IMsgDocumentMigrateService : IMigrateService<GARTEVIO6Migration.Document> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Message message, GARTEVIO6Migration.Transact data, IEnumerable<GARTEVIO6Migration.UserDocument> documents);
    }
}
