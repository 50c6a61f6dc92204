namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Collections.Generic;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class DIDNumber_rmv_Alter01 : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return SqlHelper_SP.DIDNumber_rmv_Alter01();
            }
        }

        public override void Up()
        {
            foreach (string _sql_script in this.Scripts)
            {
                Sql(_sql_script);
            }
        }

        public override void Down()
        {
        }

        #region "IMigrationMetadata"

        string IMigrationMetadata.Id
        {
            get { return "202201290635045_DIDNumber_rmv_Alter01"; }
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

        private readonly ResourceManager Resources = new ResourceManager(typeof(DIDNumber_rmv_Alter01));
    }
}
