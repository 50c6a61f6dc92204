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
    public sealed class Modify_OBRoute_OBRouteAttempt_Added_PasswordPropertyStringType : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        #region Constructor...

	#endregion
        #region DocStrings...

        private readonly ResourceManager Resources = new ResourceManager(typeof(Modify_OBRoute_OBRouteAttempt_Added_PasswordPropertyStringType));

        #endregion


        #region IMigrationMetadata Code...

        /// <inheritdoc />
        string IMigrationMetadata.Id => "201802081010143_Modify_OBRoute_OBRouteAttempt_Added_PasswordPropertyStringType";

        /// <inheritdoc />
        string IMigrationMetadata.Source => null;

        /// <inheritdoc />
        string IMigrationMetadata.Target => Resources.GetString("Target");

        #endregion


        #region IMigrationUpdate Code...


        /// <inheritdoc />
        public IEnumerable<string> Scripts => SqlHelper_FN.ROBRulesget_Alter()
                                          .Merge(SqlHelper_SP.OBRRAttemptget_Alter())
                                          .Merge(SqlHelper_VW.RouteOB_Alter());


        #endregion


        public override void Up()
        {
            foreach (var script in SqlHelper_FN.ROBRulesget_Alter())
            {
                Sql(script);
            }
            foreach (var script in SqlHelper_SP.OBRRAttemptget_Alter())
            {
                Sql(script);
            }
            foreach (var script in SqlHelper_VW.RouteOB_Alter())
            {
                Sql(script);
            }
            
        }

        public override void Down()
        {
            
        }
        
    }
}
