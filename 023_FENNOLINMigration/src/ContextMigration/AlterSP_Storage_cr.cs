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
    public sealed class AlterSP_Storage_cr : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AlterSP_Storage_cr));
        
        #region IMigrationUpdate

        public IEnumerable<string> Scripts => new string[]
        {
            SqlHelper_SP.Storage_cr_Alter01()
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
            get { return "202007051245488_AlterSP_Storage_cr"; }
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
