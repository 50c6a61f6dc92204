using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Entity;
using FENNOLIN.Migration.Helper;

namespace FENNOLIN.Migration.ContextMigration
{
	[GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
	public sealed class Update_UsersProfAndSett_Alter_User_Prefer_File_Format : DbMigration,
	IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => SqlHelper_VW.UsersProfAndSett_Alter_User_Prefer_File_Format();

        #region Up

        public override void Up()
        {
            foreach (var item in Scripts)
            {
                Sql(item);
            }
        }

        #endregion Up

        #region Down

        public override void Down()
        {

        }

        #endregion Down

        #region MigrationAttribute

        string IMigrationMetadata.Id
        {
            get
            {
                return "202110260734551_Update_UsersProfAndSett_Alter_User_Prefer_File_Format";
            }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get
            {
                return Resources.GetString("Target");
            }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(Update_UsersProfAndSett_Alter_User_Prefer_File_Format));

		#endregion MigrationAttribute
	}

}
