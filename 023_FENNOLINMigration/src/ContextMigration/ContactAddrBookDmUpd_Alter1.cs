using FENNOLIN.Migration.Helper;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ContactAddrBookDmUpd_Alter1 : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ContactAddrBookDmUpd_Alter1));

        public IEnumerable<string> Scripts
        {
            get { return SqlHelper_SP.ContactAddrBookDmUpd_Alter1(); }
        }

        string IMigrationMetadata.Id
        {
            get { return "201808170934496_ContactAddrBookDmUpd_Alter1"; }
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
            foreach (string script in SqlHelper_SP.ContactAddrBookDmUpd_Alter1())
                Sql(script);
        }
        
        public override void Down()
        {

        }
    }
}
