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
	public sealed class AlterSP_Populate_PurgeRecord : DbMigration,
	IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => SqlHelper_SP.Populate_PurgeRecord_Alter01();

        #region Up

        public override void Up()
        {
            foreach (var item in SqlHelper_SP.Populate_PurgeRecord_Alter01())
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
                return "202110060749413_AlterSP_Populate_PurgeRecord";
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

        private readonly ResourceManager Resources = new ResourceManager(typeof(AlterSP_Populate_PurgeRecord));

		#endregion MigrationAttribute
	}

}
