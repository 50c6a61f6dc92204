namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyTableTokenGroups : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(ModifyTableTokenGroups));
        
        string IMigrationMetadata.Id
        {
            get { return "201805020345075_ModifyTableTokenGroups"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            DropTable("fxtb_Token_Groups");
            Sql(SqlHelper.TokenGroups_Create());
            Sql(SqlHelper.TokenGroups_Seed2());

        }
        
        public override void Down()
        {
        }
    }
}
