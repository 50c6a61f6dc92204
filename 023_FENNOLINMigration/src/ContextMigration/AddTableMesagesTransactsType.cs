using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Entity.Code;
using FENNOLIN.Migration.Helper;

namespace FENNOLIN.Migration.ContextMigration
{
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddTableMesagesTransactsType : DbMigration, IMigrationMetadata
    {
        #region Constructor...

	#endregion
        #region DocStrings...

        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTableMesagesTransactsType));

        #endregion


        #region IMigrationMetadata Code...

        /// <inheritdoc />
        string IMigrationMetadata.Id => "201801160810320_AddTableMesagesTransactsType";

        /// <inheritdoc />
        string IMigrationMetadata.Source => null;

        /// <inheritdoc />
        string IMigrationMetadata.Target => Resources.GetString("Target");

        #endregion


        public override void Up()
        {
            
            foreach (var script in SqlHelper.MessagesTransactsTypes_Create())
            {
                Sql(script);
            }
            Sql(SqlHelper.MessagesTransactsTypes_Seed());
        }

        public override void Down()
        {
            
        }
        
    }
}
