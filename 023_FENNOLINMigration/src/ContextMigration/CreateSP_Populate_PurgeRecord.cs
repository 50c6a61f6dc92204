namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Linq;
    using System.Resources;
    using FENNOLIN.Migration.Helper;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CreateSP_Populate_PurgeRecord : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CreateSP_Populate_PurgeRecord));

        #region IMigrationUpdate

        public IEnumerable<string> Scripts => new List<string>()
        {
            SqlHelper_SP.Populate_PurgeRecord()
        };

        public override void Up()
        {
            Sql(Scripts.FirstOrDefault());
        }

        public override void Down()
        {
        }

        #endregion

        #region IMigrationMetadata

        string IMigrationMetadata.Id
        {
            get { return "202104260916037_CreateSP_Populate_PurgeRecord"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        #endregion
    }
}
