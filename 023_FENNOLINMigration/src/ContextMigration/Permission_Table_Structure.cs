namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Collections.Generic;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Permission_Table_Structure : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return SqlHelper.PermissionTableStructure();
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
            DropTable("dbo.fxtb_Permission_UserProfiles");
            DropTable("dbo.fxtb_Permission_Items");
            DropTable("dbo.fxtb_Permission_Profiles");
        }

        #region "IMigrationMetadata"

        string IMigrationMetadata.Id
        {
            get { return "202111301843350_Permission_Table_Structure"; }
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

        private readonly ResourceManager Resources = new ResourceManager(typeof(Permission_Table_Structure));
    }
}
