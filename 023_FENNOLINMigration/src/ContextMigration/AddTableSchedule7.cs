namespace FENNOLIN.Migration.ContextMigration
{
    using Helper;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// AddTableSchedule7
    /// Esta migración solo es la modificación dela base datos, no incluye código adicional.
    /// Verificar en el directoria 'Instrucciones' los comandos que se anteceden a
    /// la ejecución del siguiente código.
    /// </summary>
    public sealed partial class AddTableSchedule7 : DbMigration
    {
        public override void Up()
        {
            Sql(SqlHelper.Schedule7_Create());
        }
        
        public override void Down()
        {
            // Dropping the table also discards its rows. The name must match the table that
            // Schedule7_Create builds in Up.
            DropTable("dbo.fxtb_Schedule_7");
        }
    }
}
