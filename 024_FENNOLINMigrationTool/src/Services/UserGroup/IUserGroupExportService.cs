/*
 * Declares an exporter for UserGroupEntry records. It takes a Domain plus a collection of users
 * and returns the entries as a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.UserGroup {
    public interface IUserGroupExportService : IExportService<GARTEVIO6Migration.UserGroupEntry> {
        Task<IList<GARTEVIO6Migration.UserGroupEntry>> ExportAsync(GARTEVIO6Migration.Domain data, IEnumerable<GARTEVIO6Migration.User> users);
    }
}
