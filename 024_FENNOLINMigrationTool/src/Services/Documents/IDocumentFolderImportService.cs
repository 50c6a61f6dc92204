using FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Documents
{
    /// <summary>
    /// The User must be set before ImportAsync is called, since folders are imported for that user.
    /// </summary>
    public interface IDocumentFolderImportService : IImportService<DocumentFolder>
    {
        /// <summary>
        /// Container for User model.
        /// </summary>
        User User { get; set; }
    }
}
