using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Entity.Code;

namespace FENNOLIN.Migration.ContextMigration
{
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Extend_UserIdentity_for_ClientSecret : DbMigration, IMigrationMetadata
    {
        #region Constructor...

	#endregion
        #region DocStrings...

        private readonly ResourceManager Resources = new ResourceManager(typeof(Extend_UserIdentity_for_ClientSecret));

        #endregion


        #region IMigrationMetadata Code...

        /// <inheritdoc />
        string IMigrationMetadata.Id => "201802091135521_Extend_UserIdentity_for_ClientSecret";

        /// <inheritdoc />
        string IMigrationMetadata.Source => null;

        /// <inheritdoc />
        string IMigrationMetadata.Target => Resources.GetString("Target");

        #endregion


        public override void Up()
        {
            AddColumn("dbo.fxtb_iDUsers", "Secret", c => c.String());
        }

        public override void Down()
        {
            DropColumn("dbo.fxtb_iDUsers", "Secret");
        }
        
    }
}
