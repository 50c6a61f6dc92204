namespace FENNOLIN.Migration.ContextMigration {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddTableWFRenderPT : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTableWFRenderPT));
        
        string IMigrationMetadata.Id {
            get { return "201806200603148_AddTableWFRenderPT"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }

        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up() {
            Sql(Helper.SqlHelper.WF_Render_PT_Create());
        }
        
        public override void Down() {
        }
    }
}
