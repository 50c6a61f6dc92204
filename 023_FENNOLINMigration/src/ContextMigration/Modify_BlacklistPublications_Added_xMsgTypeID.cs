namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class Modify_BlacklistPublications_Added_xMsgTypeID : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.fxtb_BlackList_Publications", "xMsgTypeID", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.fxtb_BlackList_Publications", "xMsgTypeID");
        }
    }
}
