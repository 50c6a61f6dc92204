namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyTableMessagesDocs_xFileName_Column : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyTableMessagesDocs_xFileName_Column));
        
        string IMigrationMetadata.Id
        {
            get { return "201807050439199_ModifyTableMessagesDocs_xFileName_Column"; }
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
            Sql(SqlHelper.Messages_Docs_Alter_xFileName_Column());
        }
        
        public override void Down()
        {
            Sql("ALTER TABLE [dbo].[fxtb_Messages_Docs] ALTER COLUMN [xFileName] NVARCHAR(125) NULL");
        }
    }
}
