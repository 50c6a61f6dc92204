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
    public sealed class CreateSP_Purge_Messages_exe : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CreateSP_Purge_Messages_exe));

        #region IMigrationUpdate

        public IEnumerable<string> Scripts => new List<string>()
        {
            SqlHelper_SP.Purge_Messages_exe()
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
            get { return "202104270202205_CreateSP_Purge_Messages_exe"; }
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
