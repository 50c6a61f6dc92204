using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Entity.Code;

namespace FENNOLIN.Migration.ContextMigration
{
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Added_IdentityUser_RefreshToken : DbMigration, IMigrationMetadata
    {
        #region Constructor...

	#endregion
        #region DocStrings...

        private readonly ResourceManager Resources = new ResourceManager(typeof(Added_IdentityUser_RefreshToken));

        #endregion


        #region IMigrationMetadata Code...

        /// <inheritdoc />
        string IMigrationMetadata.Id => "201802120747222_Added_IdentityUser_RefreshToken";

        /// <inheritdoc />
        string IMigrationMetadata.Source => null;

        /// <inheritdoc />
        string IMigrationMetadata.Target => Resources.GetString("Target");

        #endregion


        public override void Up()
        {
            AddColumn("dbo.fxtb_iDUsers", "RefreshToken", c => c.String());
        }

        public override void Down()
        {
            DropColumn("dbo.fxtb_iDUsers", "RefreshToken");
        }
        
    }
}
