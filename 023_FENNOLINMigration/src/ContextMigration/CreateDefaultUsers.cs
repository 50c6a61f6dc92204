namespace FENNOLIN.Migration.ContextMigration
{
    using Helper;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// CreateDefaultUsers
    /// Esta migración solo es la modificación dela base datos, no incluye código adicional.
    /// Verificar en el directoria 'Instrucciones' los comandos que se anteceden a
    /// la ejecución del siguiente código.
    /// </summary>
    public sealed partial class CreateDefaultUsers : DbMigration
    {
        public override void Up()
        {
            // The users are written by raw SQL from the helper.
            Sql(SqlHelper.DefaultIdentity());
        }
        
        /// <summary>
        /// Empty: reverting this migration leaves the users that DefaultIdentity inserted in the
        /// database.
        /// </summary>
        public override void Down()
        {
        }
    }
}
