namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifySPGridSrchDomainMsgget02 : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(ModifySPGridSrchDomainMsgget02));
        
        public IEnumerable<String> Scripts
        {
            get
            {
                return SqlHelper_SP.GridSrchDomainMsgget_Alter02();
            }
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201803280449392_ModifySPGridSrchDomainMsgget02"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            foreach (var statement in SqlHelper_SP.GridSrchDomainMsgget_Alter02())
            {
                Sql(statement);
            }
        }
        
        public override void Down()
        {
        }
    }
}
