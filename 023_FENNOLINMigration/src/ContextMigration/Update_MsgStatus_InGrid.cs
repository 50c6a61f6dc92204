namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Collections.Generic;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Update_MsgStatus_InGrid : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return base.GetType().Name.GetSqlScripts();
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

        public void RetrieveSql()
        {
        }

        #region "IMigrationMetadata"

        string IMigrationMetadata.Id
        {
            get { return "202209191553263_Update_MsgStatus_InGrid"; }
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

        private readonly ResourceManager Resources = new ResourceManager(typeof(Update_MsgStatus_InGrid));
    }
}
