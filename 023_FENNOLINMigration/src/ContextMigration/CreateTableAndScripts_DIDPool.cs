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
	public sealed class CreateTableAndScripts_DIDPool : DbMigration,
	IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => SqlHelper.CreateTable_DIDPool()
            .Merge(SqlHelper_SP.DIDPool_Create());

        #region Up

        public override void Up()
        {
            foreach (var item in SqlHelper.CreateTable_DIDPool())
            {
                Sql(item);
            }

            foreach (var item in SqlHelper_SP.DIDPool_Create())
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
                return "202111271411318_CreateTableAndScripts_DIDPool";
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

        private readonly ResourceManager Resources = new ResourceManager(typeof(CreateTableAndScripts_DIDPool));

		#endregion MigrationAttribute
	}

}
