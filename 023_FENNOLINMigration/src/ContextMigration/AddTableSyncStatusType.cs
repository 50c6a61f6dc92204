namespace FENNOLIN.Migration.ContextMigration {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddTableSyncStatusType : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTableSyncStatusType));
        
        string IMigrationMetadata.Id {
            get { return "201806200523321_AddTableSyncStatusType"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }

        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up() {
            Sql(Helper.SqlHelper.Sync_StatusType_Create());
            Sql(Helper.SqlHelper.Sync_StatusType_Seed());
        }
        
        public override void Down() {
        }
    }
}
