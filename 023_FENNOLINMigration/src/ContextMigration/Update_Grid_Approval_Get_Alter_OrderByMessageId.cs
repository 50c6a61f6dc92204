using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Migration.Helper;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Update_Grid_Approval_Get_Alter_OrderByMessageId : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => SqlHelper_SP.Grid_Approval_Get_Alter_OrderByMessageId();

        public override void Up()
        {
            foreach (var item in Scripts)
                Sql(item);
        }
        
        public override void Down()
        {
            foreach (var item in SqlHelper_SP.Grid_Approval_Get_Alter_SearchByMessageId())
                Sql(item);
        }

        #region "Metadata"
        private readonly ResourceManager Resources = new ResourceManager(typeof(Update_Grid_Approval_Get_Alter_OrderByMessageId));

        string IMigrationMetadata.Id
        {
            get { return "202109061125217_Update_Grid_Approval_Get_Alter_OrderByMessageId"; }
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
