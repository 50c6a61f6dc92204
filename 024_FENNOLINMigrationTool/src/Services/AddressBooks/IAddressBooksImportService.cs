using FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.AddressBooks
{
    /// <summary>
    /// The User must be set before ImportAsync is called, since the import list carries no owner.
    /// </summary>
    public interface IAddressBooksImportService : IImportService<AddressBook>
    {
        /// <summary>
        /// Container for User model.
        /// </summary>
        User User { get; set; }
    }
}
