using FENNOLIN.Migration.Helper;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Token_Alter2 : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Token_Alter2));

        public IEnumerable<string> Scripts
        {
            get
            {
                return new string[] {
                    SqlHelper.Token_Alter2()
                };
            }
        }

        string IMigrationMetadata.Id
        {
            get { return "201810180317251_Token_Alter2"; }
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
            Sql(SqlHelper.Token_Alter2());
        }
        
        public override void Down()
        {
        }
    }
}
