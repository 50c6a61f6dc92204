using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Entity.Code;

namespace FENNOLIN.Migration.ContextMigration
{
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyEntityExtProfile_Added_PasswordX : DbMigration, IMigrationMetadata
    {
        #region Constructor...

	#endregion
        #region DocStrings...

        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyEntityExtProfile_Added_PasswordX));

        #endregion


        #region IMigrationMetadata Code...

        /// <inheritdoc />
        string IMigrationMetadata.Id => "201801031153275_ModifyEntityExtProfile_Added_PasswordX";

        /// <inheritdoc />
        string IMigrationMetadata.Source => null;

        /// <inheritdoc />
        string IMigrationMetadata.Target => Resources.GetString("Target");

        #endregion


        public override void Up()
        {
            AddColumn("dbo.fxtb_Domains_ExtAuth_Profiles", "xExtAuthPwdTmp", c => c.Binary());
            Sql("Update dbo.fxtb_Domains_ExtAuth_Profiles SET xExtAuthPwdTmp = Convert(varbinary(max), xExtAuthPwd)");
            DropColumn("dbo.fxtb_Domains_ExtAuth_Profiles", "xExtAuthPwd");
            RenameColumn("dbo.fxtb_Domains_ExtAuth_Profiles", "xExtAuthPwdTmp", "xExtAuthPwd");
        }

        public override void Down()
        {
            
        }
        
    }
}
