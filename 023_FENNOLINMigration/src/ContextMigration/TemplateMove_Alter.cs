using FENNOLIN.Migration.Helper;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class TemplateMove_Alter : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(TemplateMove_Alter));

        public IEnumerable<string> Scripts
        {
            get { return SqlHelper_SP.TemplateMove_Alter(); }
        }

        string IMigrationMetadata.Id
        {
            get { return "201809210459589_TemplateMove_Alter"; }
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
            foreach (string script in SqlHelper_SP.TemplateMove_Alter())
                Sql(script);
        }
        
        public override void Down()
        {

        }
    }
}
