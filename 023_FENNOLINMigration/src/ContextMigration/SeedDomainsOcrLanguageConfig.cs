namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class SeedDomainsOcrLanguageConfig : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(SeedDomainsOcrLanguageConfig));
        
        string IMigrationMetadata.Id
        {
            get { return "201808010148007_SeedDomainsOcrLanguageConfig"; }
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
            Sql(SqlHelper.Domains_Cfg_Seed_Domains_Ocr_Language_Records());
        }
        
        public override void Down()
        {
        }
    }
}
