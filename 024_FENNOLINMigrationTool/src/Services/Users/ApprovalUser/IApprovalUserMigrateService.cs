/*
 * Declares one migrate call that takes a Domain and a collection of users. It is not built on the
 * shared migrate contract.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Users.ApprovalUser {
    internal interface IApprovalUserMigrateService {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Domain domain, IEnumerable<GARTEVIO6Migration.User> users);
    }
}
