namespace FENNOLIN.Migration.ContextMigration
{
    using Helper;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// AddTableQueue4
    /// Esta migración solo es la modificación dela base datos, no incluye código adicional.
    /// Verificar en el directoria 'Instrucciones' los comandos que se anteceden a
    /// la ejecución del siguiente código.
    /// </summary>
    public sealed partial class AddTableQueue4 : DbMigration
    {
        public override void Up()
        {
            Sql(SqlHelper.Queue4_Create());
        }
        
        public override void Down()
        {
            // Drops the table and its rows. The name must match what Queue4_Create builds.
            DropTable("dbo.fxtb_Queue_4");
        }
    }
}
