using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Migration.Helper;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CreateSP_Grid_UserSearchMsgList_Create : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => SqlHelper_SP.Grid_UserSearchMsgList_Create();

        public override void Up()
        {
            foreach (var item in Scripts)
                Sql(item);
        }
        
        public override void Down()
        {
        }

        #region "Metadata"
        private readonly ResourceManager Resources = new ResourceManager(typeof(CreateSP_Grid_UserSearchMsgList_Create));

        string IMigrationMetadata.Id
        {
            get { return "202109110837294_CreateSP_Grid_UserSearchMsgList_Create"; }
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
