namespace FENNOLIN.Migration.ContextMigration
{
    using Helper;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// AddTableQueue2
    /// Esta migración solo es la modificación dela base datos, no incluye código adicional.
    /// Verificar en el directoria 'Instrucciones' los comandos que se anteceden a
    /// la ejecución del siguiente código.
    /// </summary>
    public sealed partial class AddTableQueue2 : DbMigration
    {
        /// <summary>
        /// Migrations apply in Id order, so this table is created before dbo.fxtb_Queue_1.
        /// </summary>
        public override void Up()
        {
            Sql(SqlHelper.Queue2_Create());
        }
        
        public override void Down()
        {
            // Drops the table together with its rows.
            DropTable("dbo.fxtb_Queue_2");
        }
    }
}
