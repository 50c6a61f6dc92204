namespace FENNOLIN.Migration.ContextMigration
{
    using Helper;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// AddTableExtConnType
    /// Esta migración solo es la modificación dela base datos, no incluye código adicional.
    /// Verificar en el directoria 'Instrucciones' los comandos que se anteceden a
    /// la ejecución del siguiente código.
    /// </summary>
    public sealed partial class AddTableExtConnType : DbMigration
    {
        public override void Up()
        {
            // The table is built by raw SQL from the helper. Down drops it by name, so both names
            // must agree.
            Sql(SqlHelper.ExtConnType_Create());
        }
        
        public override void Down()
        {
            DropTable("dbo.fxtb_ExtConn_Type");
        }
    }
}
