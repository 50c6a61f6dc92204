using FENNOLIN.Migration.Helper;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ContactAddrBookDmUpd_Alter2 : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ContactAddrBookDmUpd_Alter2));

        public IEnumerable<string> Scripts
        {
            get { return SqlHelper_SP.ContactAddrBookDmUpd_Alter2(); }
        }

        string IMigrationMetadata.Id
        {
            get { return "201808240416435_ContactAddrBookDmUpd_Alter2"; }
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
            foreach (string script in SqlHelper_SP.ContactAddrBookDmUpd_Alter2())
                Sql(script);
        }
        
        public override void Down()
        {

        }
    }
}
