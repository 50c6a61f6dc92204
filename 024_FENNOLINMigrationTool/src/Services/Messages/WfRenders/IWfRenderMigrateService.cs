/*
 * Declares the WfRender migrator with two calls. Both take a Transact, one also takes a
 * WfRenderJob, and both return a MigrationResponse.
 */
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Messages.WfRenders {
    internal interface IWfRenderMigrateService : IMigrateService<GARTEVIO6Migration.WfRender> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Transact data, GARTEVIO6Migration.WfRenderJob job);
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Transact data);
    }
}
