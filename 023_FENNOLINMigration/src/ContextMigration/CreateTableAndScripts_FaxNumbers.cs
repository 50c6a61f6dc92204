namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Collections.Generic;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CreateTableAndScripts_FaxNumbers : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return SqlHelper.CreateTable_FaxNumbers().Merge(SqlHelper_SP.FaxNumbers_Create());
            }
        }

        public override void Up()
        {
            foreach (string _sql_script in SqlHelper.CreateTable_FaxNumbers())
                Sql(_sql_script);

            foreach (string _sql_script in SqlHelper_SP.FaxNumbers_Create())
                Sql(_sql_script);
        }
        
        public override void Down()
        {
        }

        #region "IMigrationMetadata"

        string IMigrationMetadata.Id
        {
            get { return "202112190943569_CreateTableAndScripts_FaxNumbers"; }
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

        private readonly ResourceManager Resources = new ResourceManager(typeof(CreateTableAndScripts_FaxNumbers));
    }
}
