/*
 * Holds one SQL text that reads the prefix of the newest entry in dbo.__MigrationHistory.
 */
using System.Data.SqlClient;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Migration
    {
        public static string Sql_Get_LatestMigration
        {
            get
            {
                // SUBSTRING from position 0 keeps the text before the first underscore: 'ABC_Init'
                // gives CHARINDEX 4 and returns 'ABC'; an ID with no underscore returns an empty
                // string.
                return @"SELECT TOP 1 SUBSTRING(MigrationId, 0,CHARINDEX('_', MigrationId, 0)) AS latestMigration
                      FROM dbo.__MigrationHistory
                      ORDER BY MigrationId DESC;";
            }
        }
    }
}
