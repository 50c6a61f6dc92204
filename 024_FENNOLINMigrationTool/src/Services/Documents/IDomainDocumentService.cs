/*
 * Declares one parameterless migrate call that reports its outcome as a MigrationResponse.
 */
using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services.Documents {

    public interface IDomainDocumentService {
        Task<MigrationResponse> MigrateAsync();
    }
}
