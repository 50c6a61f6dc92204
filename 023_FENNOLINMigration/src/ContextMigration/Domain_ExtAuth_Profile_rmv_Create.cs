namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Collections.Generic;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Domain_ExtAuth_Profile_rmv_Create : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return SqlHelper_SP.Domain_ExtAuth_Profile_rmv_Create();
            }
        }

        public override void Up()
        {
            foreach (string _sql_script in this.Scripts)
            {
                Sql(_sql_script);
            }
        }

        public override void Down()
        {
        }

        #region "IMigrationMetadata"

        string IMigrationMetadata.Id
        {
            get { return "202202080145195_Domain_ExtAuth_Profile_rmv_Create"; }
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

        private readonly ResourceManager Resources = new ResourceManager(typeof(Domain_ExtAuth_Profile_rmv_Create));
    }
}
