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
    public sealed class AlterSP_Grid_UserMsgList_get : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AlterSP_Grid_UserMsgList_get));
        
        #region IMigrationUpdate

        public IEnumerable<string> Scripts => new string[]
        {
            SqlHelper_SP.Grid_UserMsgList_get_Alter01()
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
            get { return "202011181603359_AlterSP_Grid_UserMsgList_get"; }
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
