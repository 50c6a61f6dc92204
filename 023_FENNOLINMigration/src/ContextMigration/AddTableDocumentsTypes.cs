namespace FENNOLIN.Migration.ContextMigration
{
    using Helper;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// AddTableDocumentsTypes
    /// Esta migración solo es la modificación dela base datos, no incluye código adicional.
    /// Verificar en el directoria 'Instrucciones' los comandos que se anteceden a
    /// la ejecución del siguiente código.
    /// </summary>
    public sealed partial class AddTableDocumentsTypes : DbMigration
    {
        public override void Up()
        {
            Sql(SqlHelper.DocumentsTypes_Create());
            // Seeding must follow Create, since it fills the table Create has just made.
            Sql(SqlHelper.DocumentsTypes_Seed());
        }
        
        public override void Down()
        {
            // Dropping the table removes the seeded rows with it.
            DropTable("dbo.fxtb_Documents_Types");
        }
    }
}
