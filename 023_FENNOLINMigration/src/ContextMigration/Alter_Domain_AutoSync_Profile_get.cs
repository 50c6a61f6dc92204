namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Collections.Generic;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Alter_Domain_AutoSync_Profile_get : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return SqlHelper_SP.Alter_Domain_AutoSync_Profile_get();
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
            get { return "202205180710055_Alter_Domain_AutoSync_Profile_get"; }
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

        private readonly ResourceManager Resources = new ResourceManager(typeof(Alter_Domain_AutoSync_Profile_get));
    }
}
