namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class SeedTableDomainsExtAuthProfiles : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(SeedTableDomainsExtAuthProfiles));
        
        string IMigrationMetadata.Id
        {
            get { return "201804121047126_SeedTableDomainsExtAuthProfiles"; }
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
            Sql(SqlHelper.DomainsExtAuthProfiles_Seed());
        }
        
        public override void Down()
        {
        }
    }
}
