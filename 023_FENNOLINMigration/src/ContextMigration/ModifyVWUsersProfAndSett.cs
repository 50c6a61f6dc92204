namespace FENNOLIN.Migration.ContextMigration
{
    using Helper;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;

    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// ModifyVWUsersProfAndSett
    /// Esta es la operación de Alter de la vista dbo.[vw_UsersProfAndSett].
    /// Una operación [dark] Alter es una Drop + Create por faltar ese paso
    /// en 'Drop' el código se marca como Irreversible para evitar que se 
    /// destruya el la db si llegase a existir la 'referente Create' para
    /// con ello Revertir los cambios.
    /// Para actualizar un SP se prefiere hacer un 'Alter', sobre un 'Drop + Create'.
    /// Operaciones subsiguientes deben incluir el código del SP que será modificado.
    /// </summary>
    public sealed partial class ModifyVWUsersProfAndSett : DbMigration, IMigrationUpdate
    {
        /// <summary>
        /// Exposes the same scripts that Up runs, through IMigrationUpdate. Both call
        /// UsersProfAndSett_Alter, so a change in the helper reaches both.
        /// </summary>
        public IEnumerable<string> Scripts
        {
            get { return SqlHelper_VW.UsersProfAndSett_Alter(); }
        }

        public override void Up()
        {
            // Each script runs as its own Sql operation, in the order the helper returns them.
            foreach (string script in SqlHelper_VW.UsersProfAndSett_Alter())
                Sql(script);
        }

        /// <summary>
        /// Empty on purpose: reverting leaves the altered view definition in place.
        /// </summary>
        public override void Down()
        {
        }
    }
}
