namespace FENNOLIN.Migration.ContextMigration {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyTableMessages : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyTableMessages));
        
        string IMigrationMetadata.Id {
            get { return "201807020144140_ModifyTableMessages"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }

        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up() {
            Sql(Helper.SqlHelper.Messages_IdentitySeed_Alter());
        }
        
        public override void Down() {
        }
    }
}
