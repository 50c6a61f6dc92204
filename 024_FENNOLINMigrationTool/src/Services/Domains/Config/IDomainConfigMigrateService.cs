/*
 * Declares the DomainConfig migrator. It joins the shared migrate and retrieve contracts with one
 * call that takes a Domain and returns a MigrationResponse.
 */
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Domains.Config {
    internal interface IDomainConfigMigrateService : IMigrateService<GARTEVIO6Migration.DomainConfig>, IRetrieve<GARTEVIO6Migration.DomainConfig> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Domain data);
    }
}
