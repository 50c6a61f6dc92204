/*
 * Shared constants: a path segment ending in a backslash and a storage number.
 */
namespace FENNOLIN.MigrationTool.Services
{
    internal class ConstantValues
    {
        public const string Migrate = @"migrated\";
        public const int StorageId = 108;
    }
}
