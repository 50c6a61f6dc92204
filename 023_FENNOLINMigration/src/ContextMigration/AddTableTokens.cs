namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddTableTokens : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddTableTokens));
        
        string IMigrationMetadata.Id
        {
            get { return "201804081130478_AddTableTokens"; }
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
            foreach (var statement in SqlHelper.Tokens_Create()) {
                Sql(statement);
            }
            Sql(SqlHelper.Tokens_Seed());
        }
        
        public override void Down()
        {
        }
    }
}
