namespace FENNOLIN.Migration.ContextMigration {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddTableConfigCatgTypes : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTableConfigCatgTypes));
        
        string IMigrationMetadata.Id {
            get { return "201806140503027_AddTableConfigCatgTypes"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }

        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up() {
            Sql(Helper.SqlHelper.Config_Catg_Types_Create());
            Sql(Helper.SqlHelper.Config_Catg_Types_Seed());
        }
        
        public override void Down() {
        }
    }
}
