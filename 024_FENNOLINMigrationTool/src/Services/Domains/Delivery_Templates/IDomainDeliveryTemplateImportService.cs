/*
 * Declares an importer for DeliveryTemplate records that adds a settable Domain property to the
 * shared import contract.
 */
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Domains.Delivery_Templates {

    internal interface IDomainDeliveryTemplateImportService : IImportService<GARTEVIO6Migration.DeliveryTemplate> {
        GARTEVIO6Migration.Domain Domain { get; set; }
    }
}
