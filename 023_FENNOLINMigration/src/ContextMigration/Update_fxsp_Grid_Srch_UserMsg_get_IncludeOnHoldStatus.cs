namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    using static FENNOLIN.Migration.Helper.SqlHelper_SP;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Update_fxsp_Grid_Srch_UserMsg_get_IncludeOnHoldStatus : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Update_fxsp_Grid_Srch_UserMsg_get_IncludeOnHoldStatus));

        public IEnumerable<string> Scripts => 
            Fxsp_Grid_Srch_UserMsg_get_IncludeOnHoldStatus()
            .Merge(GridSrchDomainMsgget_Alter03_IncludeOnHoldStatus());

        public override void Up()
        {
            foreach (var item in Fxsp_Grid_Srch_UserMsg_get_IncludeOnHoldStatus())
            {
                Sql(item);
            }
            
            foreach (var item in GridSrchDomainMsgget_Alter03_IncludeOnHoldStatus())
            {
                Sql(item);
            }
        }
        
        public override void Down()
        {
            foreach (var item in Fxsp_Grid_Srch_UserMsg_get_Alter())
            {
                Sql(item);
            }
            
            foreach (var item in GridSrchDomainMsgget_Alter02())
            {
                Sql(item);
            }
        }
        
        string IMigrationMetadata.Id => "201903010245246_Update_fxsp_Grid_Srch_UserMsg_get_IncludeOnHoldStatus";
        
        string IMigrationMetadata.Source => null;
        
        string IMigrationMetadata.Target => Resources.GetString("Target");
    }
}
