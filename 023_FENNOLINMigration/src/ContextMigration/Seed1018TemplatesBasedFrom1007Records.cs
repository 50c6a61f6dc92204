namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Seed1018TemplatesBasedFrom1007Records : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Seed1018TemplatesBasedFrom1007Records));
        
        string IMigrationMetadata.Id
        {
            get { return "201808010223599_Seed1018TemplatesBasedFrom1007Records"; }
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
            Sql(SqlHelper.Templates_Raw_Compts_Seed_1018_From_1007_Records());
        }
        
        public override void Down()
        {
        }
    }
}
