namespace FENNOLIN.Migration.ContextMigration
{
    using Helper;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// AddTableMessagesHistorys
    /// Esta migración solo es la modificación dela base datos, no incluye código adicional.
    /// Verificar en el directoria 'Instrucciones' los comandos que se anteceden a
    /// la ejecución del siguiente código.
    /// </summary>
    public sealed partial class AddTableMessagesHistorys : DbMigration
    {
        public override void Up()
        {
            Sql(SqlHelper.MessagesHistorys_Create());
        }
        
        public override void Down()
        {
            // Dropping the table also discards every history row in it. The name must match the
            // table that MessagesHistorys_Create makes.
            DropTable("dbo.fxtb_Messages_Historys");
        }
    }
}
