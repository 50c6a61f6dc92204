/*
 * Declares an importer for Transact records that adds a settable Message property.
 */
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.Transactions {
    internal interface ITransactionImportService : IImportService<GARTEVIO6Migration.Transact> {
        GARTEVIO6Migration.Message Message { get; set; }
    }
}
