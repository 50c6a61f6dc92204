namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyContactAddrBooks_xAddrBookConnString_to_Binary : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(ModifyContactAddrBooks_xAddrBookConnString_to_Binary));
        
        string IMigrationMetadata.Id
        {
            get { return "201803010625384_ModifyContactAddrBooks_xAddrBookConnString_to_Binary"; }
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
            AddColumn("dbo.fxtb_Contact_AddrBooks", "xAddrBookConnStringTmp", c => c.Binary());
            Sql("Update dbo.fxtb_Contact_AddrBooks SET xAddrBookConnStringTmp = Convert(varbinary(max), xAddrBookConnString)");
            DropColumn("dbo.fxtb_Contact_AddrBooks", "xAddrBookConnString");
            
            RenameColumn(table: "dbo.fxtb_Contact_AddrBooks", name: "xAddrBookConnStringTmp", newName: "xAddrBookConnString");
        }
        
        public override void Down()
        {
        }
    }
}
