namespace FENNOLIN.Migration.ContextMigration
{
    using Helper;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;

    using System.Data.Entity.Migrations;
    using Microsoft.AspNet.Identity;
    using Microsoft.AspNet.Identity.EntityFramework;
    
    /// <summary>
    /// ModifySPTemplatecr
    /// Esta es la operación de Alter del SP dbo.[fxsp_Templatecr].
    /// Una operación [dark] Alter es una Drop + Create por faltar ese paso
    /// en 'Drop' el código se marca como Irreversible para evitar que se 
    /// destruya el la db si llegase a existir la 'referente Create' para
    /// con ello Revertir los cambios.
    /// Para actualizar un SP se prefiere hacer un 'Alter', sobre un 'Drop + Create'.
    /// Operaciones subsiguientes deben incluir el código del SP que será modificado.
    /// </summary>
    public sealed partial class ModifySPTemplatecr : DbMigration, IMigrationUpdate
    {
        /// <summary>
        /// Exposes the same scripts that Up runs, through IMigrationUpdate. Both call
        /// Templatecr_Alter, so a change in the helper reaches both.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> Scripts
        {
            get { return SqlHelper_SP.Templatecr_Alter(); }
        }

        public override void Up()
        {
            // Each script runs as its own Sql operation, in the order the helper returns them.
            foreach (string script in SqlHelper_SP.Templatecr_Alter())
                Sql(script);
        }

        /// <summary>
        /// Empty on purpose: reverting leaves the altered procedure in place.
        /// </summary>
        public override void Down()
        {
        }
    }
}
