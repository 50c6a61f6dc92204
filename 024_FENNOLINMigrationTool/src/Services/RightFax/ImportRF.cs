using System;

namespace FENNOLIN.MigrationTool.Services.RightFax
{
    /// <summary>
    /// The older fax database's temp tables (Settings > Right Fax, a hidden menu). Their scripts are
    /// not in the sources, so both calls say so.
    /// </summary>
    public class ImportRF
    {
        public void dbSQLTableCreate(string connectionString, string database, string table)
        {
            throw new NotSupportedException("The Right Fax temp table scripts are not in this build.");
        }

        public void dbSQLTableDrop(string connectionString, string database, string table)
        {
            throw new NotSupportedException("The Right Fax temp table scripts are not in this build.");
        }
    }
}
