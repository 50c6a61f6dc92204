namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddFNNotifyIsSuccess : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddFNNotifyIsSuccess));
        
        public IEnumerable<String> Scripts
        {
            get
            {
                return SqlHelper_FN.NotifyIsSuccess_Create();
            }
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201805081028326_AddFNNotifyIsSuccess"; }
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
            foreach (var statement in SqlHelper_FN.NotifyIsSuccess_Create())
            {
                Sql(statement);
            }
        }
        
        public override void Down()
        {
        }
    }
}
