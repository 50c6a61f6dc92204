namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    using static FENNOLIN.Migration.Helper.SqlHelper_SP;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Update_fxsp_Grid_Srch_UserMsg_get_AddxMIDColumn : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Update_fxsp_Grid_Srch_UserMsg_get_AddxMIDColumn));

        public IEnumerable<string> Scripts => Fxsp_Grid_Srch_UserMsg_get_Alter();

        public override void Up()
        {
            foreach (var item in Fxsp_Grid_Srch_UserMsg_get_Alter())
            {
                Sql(item);
            }
        }
        
        public override void Down()
        {
            
        }
        
        string IMigrationMetadata.Id => "201902280401538_Update_fxsp_Grid_Srch_UserMsg_get_AddxMIDColumn";
        
        string IMigrationMetadata.Source => null;
        
        string IMigrationMetadata.Target => Resources.GetString("Target");
    }
}
