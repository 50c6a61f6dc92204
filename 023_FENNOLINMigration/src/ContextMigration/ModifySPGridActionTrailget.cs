namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifySPGridActionTrailget : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(ModifySPGridActionTrailget));
        
        public IEnumerable<String> Scripts
        {
            get
            {
                return SqlHelper_SP.GridActionTrailget_Alter();
            }
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201803230837121_ModifySPGridActionTrailget"; }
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
            foreach (var statement in SqlHelper_SP.GridActionTrailget_Alter())
            {
                Sql(statement);
            }
        }
        
        public override void Down()
        {
        }
    }
}
