namespace FENNOLIN.Migration.ContextMigration
{
    using Helper;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// AddTableDomainsSyncRecords
    /// Esta migración solo es la modificación dela base datos, no incluye código adicional.
    /// Verificar en el directoria 'Instrucciones' los comandos que se anteceden a
    /// la ejecución del siguiente código.
    /// </summary>
    public sealed partial class AddTableDomainsSyncRecords : DbMigration
    {
        public override void Up()
        {
            // The table is built by raw SQL from the helper, so its name must match the one
            // dropped in Down.
            Sql(SqlHelper.DomainsSyncRecords_Create());
        }
        
        public override void Down()
        {
            // Dropping the table also discards every sync record it holds.
            DropTable("dbo.fxtb_Domains_Sync_Records");
        }
    }
}
