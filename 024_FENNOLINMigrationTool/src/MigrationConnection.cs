/*
 * Pairs a source and a target SqlConnection so both travel together as one value.
 */
using System.Data.SqlClient;

namespace FENNOLIN.MigrationTool
{
    public class MigrationConnection
    {
        public SqlConnection Source { get; set; }

        public SqlConnection Target { get; set; }
    }
}
