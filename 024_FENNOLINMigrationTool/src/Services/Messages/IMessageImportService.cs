/*
 * Declares an importer for Message records that adds a settable collection of users to the import
 * contract.
 */
using System.Collections.Generic;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages {
    internal interface IMessageImportService : IImportService<GARTEVIO6Migration.Message> {
        IEnumerable<GARTEVIO6Migration.User> Users {
            get; set;
        }
    }
}
