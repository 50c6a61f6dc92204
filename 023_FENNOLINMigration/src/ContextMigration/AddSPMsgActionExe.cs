using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Entity.Code;
using FENNOLIN.Migration.Helper;

namespace FENNOLIN.Migration.ContextMigration
{
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddSPMsgActionExe : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        #region Constructor...

	#endregion
        #region DocStrings...

        private readonly ResourceManager Resources = new ResourceManager(typeof(AddSPMsgActionExe));

        #endregion


        #region IMigrationMetadata Code...

        /// <inheritdoc />
        string IMigrationMetadata.Id => "201801050945576_AddSPMsgActionExe";

        /// <inheritdoc />
        string IMigrationMetadata.Source => null;

        /// <inheritdoc />
        string IMigrationMetadata.Target => Resources.GetString("Target");

        #endregion


        #region IMigrationUpdate Code...


        /// <inheritdoc />
        public IEnumerable<string> Scripts => SqlHelper_SP.MsgActionExe_Create();


        #endregion


        public override void Up()
        {
            foreach (var script in SqlHelper_SP.MsgActionExe_Create())
            {
                Sql(script);
            }
        }

        public override void Down()
        {
            
        }
        
    }
}
