using FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Documents
{
    /// <summary>
    /// The User must be set before importing, since documents belong to that user.
    /// </summary>
    public interface IDocumentImportService : IImportService<UserDocument>
    {
        /// <summary>
        /// Container for user model.
        /// </summary>
        User User { get; set; }
    }
}
