using FENNOLIN.Migration.Helper;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Seed1008TemplatesBasedFrom1001Records : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Seed1008TemplatesBasedFrom1001Records));

        string IMigrationMetadata.Id
        {
            get { return "201808010702316_Seed1008TemplatesBasedFrom1001Records"; }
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
            Sql(SqlHelper.Templates_Raw_Compts_Seed_1008_From_1001_Records());
        }
        
        public override void Down()
        {

        }
    }
}
