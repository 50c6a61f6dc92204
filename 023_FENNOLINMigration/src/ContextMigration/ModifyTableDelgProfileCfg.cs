namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyTableDelgProfileCfg : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyTableDelgProfileCfg));

        public override void Up()
        {
            base.Sql(FENNOLIN.Migration.Helper.SqlHelper.DelgProfileCfg_Drop());
            base.Sql(FENNOLIN.Migration.Helper.SqlHelper.DelgProfileCfg_Create());
        }
        
        public override void Down()
        {
            DropTable("dbo.fxtb_Delg_Profile_Cfg");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201712220925272_ModifyTableDelgProfileCfg"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
