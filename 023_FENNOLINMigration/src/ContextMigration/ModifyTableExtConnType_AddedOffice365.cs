namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyTableExtConnType_AddedOffice365 : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(ModifyTableExtConnType_AddedOffice365));

        public IEnumerable<String> Scripts
        {
            get{ return new string[] { SqlHelper.ExtConnType_Seed2() }; }
        }

        string IMigrationMetadata.Id
        {
            get { return "201804240242168_ModifyTableExtConnType_AddedOffice365"; }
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
            Sql(SqlHelper.ExtConnType_Seed2());
        }
        
        public override void Down()
        {
        }
    }
}
