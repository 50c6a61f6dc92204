/*
 * Declares the User importer. It combines the shared import, exist and encrypt contracts with a
 * bulk user import call that returns users, and settable password-overwrite, password and domain
 * properties.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Users {

    public interface IUserImportService : IImportService<GARTEVIO6Migration.User>, IExist, IEncrypt {
        Task<IEnumerable<GARTEVIO6Migration.User>> ImportRightFaxUsersAsync(IEnumerable<GARTEVIO6Migration.User> data);
        bool OverWritePassword { get; set; }
        string Password { get; set; }
        GARTEVIO6Migration.Domain Domain { get; set; }
    }
}
