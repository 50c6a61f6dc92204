using FENNOLIN.Migration.Helper;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Token_Alter : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Token_Alter));

        public IEnumerable<string> Scripts
        {
            get
            {
                return new string[] {
                    SqlHelper.Token_Alter()
                };
            }
        }

        string IMigrationMetadata.Id
        {
            get { return "201810090832528_Token_Alter"; }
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
            Sql(SqlHelper.Token_Alter());
        }
        
        public override void Down()
        {
        }
    }
}
