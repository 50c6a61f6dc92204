using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Migration.Helper;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class UpdateSP_Grid_UserSearchMsgList_Alter01 : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => SqlHelper_SP.Grid_UserSearchMsgList_Alter01();

        public override void Up()
        {
            foreach (var item in Scripts)
                Sql(item);
        }
        
        public override void Down()
        {
            foreach (var item in SqlHelper_SP.Grid_UserSearchMsgList_Create())
                Sql(item);
        }

        #region "Metadata"
        private readonly ResourceManager Resources = new ResourceManager(typeof(UpdateSP_Grid_UserSearchMsgList_Alter01));

        string IMigrationMetadata.Id
        {
            get { return "202109220343366_UpdateSP_Grid_UserSearchMsgList_Alter01"; }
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
