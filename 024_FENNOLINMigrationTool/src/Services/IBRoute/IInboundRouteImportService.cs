/*
 * Declares an importer for InboundRoute records that adds a settable string DestExpr property.
 */
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.IBRoute {
    public interface IInboundRouteImportService : IImportService<GARTEVIO6Migration.InboundRoute> {
        string DestExpr { get; set; }
    }
}
