namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyTableActionTrailLogs_xActionIPAddr_Column : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyTableActionTrailLogs_xActionIPAddr_Column));
        
        string IMigrationMetadata.Id
        {
            get { return "201807050434348_ModifyTableActionTrailLogs_xActionIPAddr_Column"; }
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
            Sql(SqlHelper.ActionTrail_Logs_Alter_xActionIPAddr_Column());
        }
        
        public override void Down()
        {
            Sql("ALTER TABLE [dbo].[fxtb_ActionTrail_Logs] ALTER COLUMN [xActionIPAddr] NVARCHAR(25) NULL");
        }
    }
}
