namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class PortingProjects : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(PortingProjects));
        
        string IMigrationMetadata.Id
        {
            get { return "201711221211184_PortingProjects"; }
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
            AlterColumn("dbo.fxtb_Contact_AddrBooks", "xAddrBookConnString", c => c.String());
            AlterColumn("dbo.fxtb_ApprovalReqList", "xReqStatus", c => c.Int(nullable: false));
            AlterColumn("dbo.fxtb_Contact_Addresses", "xAddressTypeID", c => c.Int(nullable: false));
            AlterColumn("dbo.fxtb_Storage", "xLoginPwd", c => c.String());
            AlterColumn("dbo.fxtb_Domains_ExtAuth_Profiles", "xExtAuthPwd", c => c.String(maxLength: 1000));
            AlterColumn("dbo.fxtb_Users", "xUserPwd", c => c.String(nullable: false));
            AlterColumn("dbo.fxtb_Users", "xIsExternalAuth", c => c.Boolean(nullable: false));
            AlterColumn("dbo.fxtb_Users", "xIsUserActive", c => c.Boolean(nullable: false));
            AlterColumn("dbo.fxtb_Printers", "xNetUserPwd", c => c.String());
            AlterColumn("dbo.fxtb_Messages_Transacts", "xIncludeRawDoc", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.fxtb_Messages_Transacts", "xIncludeRawDoc", c => c.Long());
            AlterColumn("dbo.fxtb_Printers", "xNetUserPwd", c => c.Binary());
            AlterColumn("dbo.fxtb_Users", "xIsUserActive", c => c.Int(nullable: false));
            AlterColumn("dbo.fxtb_Users", "xIsExternalAuth", c => c.Int(nullable: false));
            AlterColumn("dbo.fxtb_Users", "xUserPwd", c => c.Binary(nullable: false));
            AlterColumn("dbo.fxtb_Domains_ExtAuth_Profiles", "xExtAuthPwd", c => c.Binary(maxLength: 1000));
            AlterColumn("dbo.fxtb_Storage", "xLoginPwd", c => c.Binary());
            AlterColumn("dbo.fxtb_Contact_Addresses", "xAddressTypeID", c => c.Byte(nullable: false));
            AlterColumn("dbo.fxtb_ApprovalReqList", "xReqStatus", c => c.Byte());
            AlterColumn("dbo.fxtb_Contact_AddrBooks", "xAddrBookConnString", c => c.Binary());
        }
    }
}
