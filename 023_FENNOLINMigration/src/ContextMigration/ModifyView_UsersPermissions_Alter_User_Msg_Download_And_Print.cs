using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Migration.Helper;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyView_UsersPermissions_Alter_User_Msg_Download_And_Print : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => SqlHelper_VW.UsersPermissions_Alter_User_Msg_Download_And_Print();

        public override void Up()
        {
            foreach (var item in Scripts)
                Sql(item);
        }
        
        public override void Down()
        {
        }

        #region "Metadata"
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyView_UsersPermissions_Alter_User_Msg_Download_And_Print));

        string IMigrationMetadata.Id
        {
            get { return "202106100221062_ModifyView_UsersPermissions_Alter_User_Msg_Download_And_Print"; }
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
