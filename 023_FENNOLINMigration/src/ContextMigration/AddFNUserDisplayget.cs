namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddFNUserDisplayget : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddFNUserDisplayget));

        public IEnumerable<string> Scripts => SqlHelper_FN.UserDisplayget_Create();

        public override void Up()
        {
            foreach (string cmd in SqlHelper_FN.UserDisplayget_Create()) { base.Sql(cmd); }
        }

        public override void Down()
        {
        }

        string IMigrationMetadata.Id
        {
            get { return "201801030255228_AddFNUserDisplayget"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
