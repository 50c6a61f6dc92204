namespace FENNOLIN.Migration.ContextMigration {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddTableSystemVersion : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTableSystemVersion));
        
        string IMigrationMetadata.Id {
            get { return "201806200544050_AddTableSystemVersion"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }

        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up() {
            Sql(Helper.SqlHelper.System_Version_Create());
        }
        
        public override void Down() {
        }
    }
}
