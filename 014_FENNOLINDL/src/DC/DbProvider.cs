/*
 * Turns the provider enum into concrete SQL Server, OLE DB or ODBC connection, command and adapter
 * objects. It also moves DataParameterCollection values to and from a command in two styles: onto
 * an IDbCommand's parameter list, or into a Dapper DynamicParameters bag. A caller pushes before
 * executing and pops afterwards with the same collection, so outputs land in the DataParameter
 * objects it already holds. DbExceptionHandler writes failures from this layer to the trace.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using Dapper;
using FENNOLIN.DL.IF;

namespace FENNOLIN.DL.DC
{
    /// <summary>
    /// Creates the ADO.NET objects of a provider and moves DataParameterCollection values onto a
    /// command (push) and the output values back (pop).
    /// </summary>
    internal static class DbProvider
    {
        internal static IDbConnection GetConnection(DataProvider provider, string connectionString)
        {
            switch (provider)
            {
                case DataProvider.SQLSERVER: return new SqlConnection(connectionString);
                case DataProvider.OLEDB: return new OleDbConnection(connectionString);
                case DataProvider.ODBC: return new OdbcConnection(connectionString);
                // Any enum value outside the three handled providers fails here at creation rather
                // than later at execution.
                default: throw new NotSupportedException("Data provider not supported: " + provider);
            }
        }

        internal static IDbCommand GetCommand(DataProvider provider)
        {
            switch (provider)
            {
                case DataProvider.SQLSERVER: return new SqlCommand();
                case DataProvider.OLEDB: return new OleDbCommand();
                case DataProvider.ODBC: return new OdbcCommand();
                default: throw new NotSupportedException("Data provider not supported: " + provider);
            }
        }

        internal static IDbDataAdapter GetDataAdapter(DataProvider provider)
        {
            switch (provider)
            {
                case DataProvider.SQLSERVER: return new SqlDataAdapter();
                case DataProvider.OLEDB: return new OleDbDataAdapter();
                case DataProvider.ODBC: return new OdbcDataAdapter();
                default: throw new NotSupportedException("Data provider not supported: " + provider);
            }
        }

        internal static void PushParameters(DataProvider provider, IDbCommand command, DataParameterCollection dataParams)
        {
            // Clearing first lets one command be reused for several calls without earlier
            // parameters piling up.
            command.Parameters.Clear();
            foreach (DataParameter p in dataParams)
            {
                IDbDataParameter dbParam = command.CreateParameter();
                dbParam.ParameterName = p.Name;
                dbParam.DbType = p.DBType;
                dbParam.Direction = p.Direction;
                // A size of 0 leaves the provider's own default size in place.
                if (p.Size > 0) dbParam.Size = p.Size;
                // A null Value is sent as DBNull.Value, the ADO.NET form of SQL NULL.
                dbParam.Value = p.Value ?? DBNull.Value;
                command.Parameters.Add(dbParam);
            }
        }

        internal static DynamicParameters PushParameters(DataProvider provider, DataParameterCollection dataParams)
        {
            DynamicParameters parameters = new DynamicParameters();
            foreach (DataParameter p in dataParams)
                parameters.Add(p.Name, p.Value, p.DBType, p.Direction, p.Size > 0 ? p.Size : (int?)null);
            return parameters;
        }

        internal static void PopParameters(DataProvider provider, IDbCommand command, DataParameterCollection dataParams)
        {
            if (command == null || dataParams == null) return;
            foreach (DataParameter p in dataParams)
            {
                // Only output, input-output and return-value parameters are read back, and a name
                // the command does not hold is skipped instead of throwing.
                if (p.Direction == ParameterDirection.Input || !command.Parameters.Contains(p.Name)) continue;
                p.Value = ((IDataParameter)command.Parameters[p.Name]).Value;
            }
        }

        internal static void PopParameters(DataProvider provider, CommandDefinition definition, DataParameterCollection dataParams)
        {
            // Values come back only when the definition carries the DynamicParameters built by
            // PushParameters; any other parameter object leaves the collection unchanged.
            DynamicParameters parameters = definition.Parameters as DynamicParameters;
            if (parameters == null || dataParams == null) return;
            foreach (DataParameter p in dataParams)
            {
                if (p.Direction == ParameterDirection.Input) continue;
                // Get<object> reads the value Dapper captured from the executed command, so this
                // has to run after execution.
                p.Value = parameters.Get<object>(p.Name);
            }
        }
    }

    /// <summary>
    /// Writes a data-layer exception, with the class and method where it occurred, to the trace log.
    /// </summary>
    internal class DbExceptionHandler : IDbExceptionHandler
    {
        private string _Class;
        private string _Method;

        public DbExceptionHandler(Exception ex, string className, string method)
        {
            Ex = ex;
            _Class = className;
            _Method = method;
        }

        public Exception Ex { get; set; }
        /// <summary>
        /// Write-only setters let a caller change the location label before WriteToLog.
        /// </summary>
        public string Method { set { _Method = value; } }
        public string Class { set { _Class = value; } }

        public void WriteToLog()
        {
            // The exception's ToString, including its stack trace, follows the Class.Method
            // prefix, e.g. "[Repo.Load] System.InvalidOperationException: ...".
            System.Diagnostics.Trace.TraceError("[{0}.{1}] {2}", _Class, _Method, Ex);
        }
    }
}
