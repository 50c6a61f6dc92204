namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Collections.Generic;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Create_Template_CustomHeader_TableAndSP : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return
                    SqlHelper.CreateTable_CustomHeader_And_Seed_ActionTrail_PatchInitialRecord()
                        .Merge(SqlHelper_SP.Alter_Template_Create_Update_Remove())
                        .Merge(SqlHelper_SP.Create_Template_CustomHeader_Create_Update_Remove());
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
            get { return "202205191537506_Create_Template_CustomHeader_TableAndSP"; }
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

        private readonly ResourceManager Resources = new ResourceManager(typeof(Create_Template_CustomHeader_TableAndSP));
    }
}
