namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Linq;
    using System.Resources;
    using FENNOLIN.Migration.Helper;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CreateTable_fxtb_Onboarding : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CreateTable_fxtb_Onboarding));
        
        #region IMigrationUpdate

        public IEnumerable<string> Scripts => new string[]
        {
            SqlHelper.Onboarding_Create()
        };

        public override void Up()
        {
            Sql(Scripts.FirstOrDefault());
        }

        public override void Down()
        {
        }

        #endregion
        
        #region IMigrationMetadata

        string IMigrationMetadata.Id
        {
            get { return "202106090242474_CreateTable_fxtb_Onboarding"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        #endregion
    }
}
