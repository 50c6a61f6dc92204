/*
 * Declares the WfRenderJob migrator. Its call takes a Message together with its Transact and
 * returns a MigrationResponse.
 */
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.WfRenders {
    internal interface IWfRenderJobMigrateService : IMigrateService<GARTEVIO6Migration.WfRenderJob> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Message data, GARTEVIO6Migration.Transact transact);
    }
}
