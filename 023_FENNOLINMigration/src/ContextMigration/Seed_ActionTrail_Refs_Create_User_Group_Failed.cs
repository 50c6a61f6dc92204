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
	public sealed class Seed_ActionTrail_Refs_Create_User_Group_Failed : DbMigration,
	IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => new[] {
            SqlHelper.ActionTrail_Refs_Create_User_Group_Failed_Seed()
        };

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
                return "202111161028459_Seed_ActionTrail_Refs_Create_User_Group_Failed";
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

        private readonly ResourceManager Resources = new ResourceManager(typeof(Seed_ActionTrail_Refs_Create_User_Group_Failed));

		#endregion MigrationAttribute
	}

}
