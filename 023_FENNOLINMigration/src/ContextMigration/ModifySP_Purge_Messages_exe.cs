namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    using FENNOLIN.Migration.Helper;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifySP_Purge_Messages_exe : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifySP_Purge_Messages_exe));

        #region IMigrationUpdate

        public IEnumerable<string> Scripts => SqlHelper_SP.Purge_Messages_Alter();

        public override void Up()
        {
            foreach (string sql in Scripts)
            {
                Sql(sql);
            }
        }

        public override void Down()
        {
        }

        #endregion

        #region IMigrationMetadata

        string IMigrationMetadata.Id
        {
            get { return "202105060715541_ModifySP_Purge_Messages_exe"; }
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
