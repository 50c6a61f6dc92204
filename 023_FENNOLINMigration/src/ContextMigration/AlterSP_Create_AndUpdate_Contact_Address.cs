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
	public sealed class AlterSP_Create_AndUpdate_Contact_Address : DbMigration,
	IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => new[] {
            SqlHelper_SP.Contact_Address_Cr_Alter02(),
            SqlHelper_SP.Contact_Address_upd_Alter01()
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
                return "202110091439086_AlterSP_Create_AndUpdate_Contact_Address";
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

        private readonly ResourceManager Resources = new ResourceManager(typeof(AlterSP_Create_AndUpdate_Contact_Address));

		#endregion MigrationAttribute
	}

}
