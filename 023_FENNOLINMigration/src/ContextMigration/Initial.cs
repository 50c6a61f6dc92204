using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;



namespace FENNOLIN.Migration.ContextMigration {
    public sealed partial class Initial : DbMigration, IMigrationMetadata {
    }
}
