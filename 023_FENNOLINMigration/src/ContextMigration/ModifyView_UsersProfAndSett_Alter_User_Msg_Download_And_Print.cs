namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    using FENNOLIN.Migration.Helper;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyView_UsersProfAndSett_Alter_User_Msg_Download_And_Print : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyView_UsersProfAndSett_Alter_User_Msg_Download_And_Print));

        #region IMigrationUpdate

        public IEnumerable<string> Scripts => SqlHelper_VW.UsersProfAndSett_Alter_User_Msg_Download_And_Print();

        public override void Up()
        {
            foreach (string sql in Scripts)
            {
                Sql(sql);
            }
        }

        public override void Down()
        {
        }

        #endregion

        #region IMigrationMetadata

        string IMigrationMetadata.Id
        {
            get { return "202106090719363_ModifyView_UsersProfAndSett_Alter_User_Msg_Download_And_Print"; }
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
