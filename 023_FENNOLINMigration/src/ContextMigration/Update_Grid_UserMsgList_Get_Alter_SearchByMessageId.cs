using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Migration.Helper;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Update_Grid_UserMsgList_Get_Alter_SearchByMessageId : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => SqlHelper_SP.Grid_UserMsgList_Get_Alter_SearchByMessageId();
        public IEnumerable<string> DownScripts => new[] { SqlHelper_SP.Grid_UserMsgList_get_Alter01() };

        public override void Up()
        {
            foreach (var item in Scripts)
                Sql(item);
        }

        public override void Down()
        {
            foreach (var item in DownScripts)
                Sql(item);
        }

        #region "Metadata"
        private readonly ResourceManager Resources = new ResourceManager(typeof(Update_Grid_UserMsgList_Get_Alter_SearchByMessageId));

        string IMigrationMetadata.Id
        {
            get { return "202109060829380_Update_Grid_UserMsgList_Get_Alter_SearchByMessageId"; }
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
