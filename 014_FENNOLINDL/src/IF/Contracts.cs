/*
 * Declares the data-layer contracts. IDataConnector is one connector over a DataProvider. It
 * exposes its connection, transaction and reader, and runs commands as readers, data sets,
 * scalars, row counts or typed object sequences. Each execute method comes in an overload without
 * parameters and one taking a DataParameterCollection. IDbParameter describes one command
 * parameter, and the internal IDbExceptionHandler carries an exception and its source for logging.
 */
namespace FENNOLIN.DL.IF
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using FENNOLIN.DL.DC;

    #region DataReader
    public interface IDataConnector
    {
        DataProvider ProviderType { get; set; }
        string ConnectionString { get; set; }
        IDbConnection Connection { get; }
        IDbTransaction Transaction { get; }
        IDataReader DataReader { get; }
        /// <summary>
        /// Write-only: callers can set the timeout but not read it through this contract.
        /// </summary>
        int CommandTimeout { set; }
        void OpenConnection();
        void BeginTransaction();
        void CommitTransaction();

        IDataReader ExecuteReader(CommandType cmdType, string cmdText);
        IDataReader ExecuteReader(CommandType cmdType, string cmdText, DataParameterCollection dataParams);

        DataSet ExecuteDataSet(CommandType cmdType, string cmdText);
        DataSet ExecuteDataSet(CommandType cmdType, string cmdText, DataParameterCollection dataParams);
        
        object ExecuteScalar(CommandType cmdType, string cmdText);
        object ExecuteScalar(CommandType cmdType, string cmdText, DataParameterCollection dataParams);

        int ExecuteNonQuery(CommandType cmdType, string cmdText);
        int ExecuteNonQuery(CommandType cmdType, string cmdText, DataParameterCollection dataParams);

        IEnumerable<T> Query<T>(CommandType cmdType, string cmdText) where T : class;
        IEnumerable<T> Query<T>(CommandType cmdType, string cmdText, DataParameterCollection dataParams) where T : class;
        /// <summary>
        /// The non-generic overloads return rows as plain objects instead of a caller-chosen class.
        /// </summary>
        IEnumerable<Object> Query(CommandType cmdType, string cmdText);
        IEnumerable<Object> Query(CommandType cmdType, string cmdText, DataParameterCollection dataParams);
        IQueryable<T> Queryable<T>(CommandType cmdType, string cmdText, DataParameterCollection dataParams) where T : class;


        void CloseReader();
        void CloseConnection();
        /// <summary>
        /// Dispose is declared here directly; the interface does not extend IDisposable, so a
        /// variable of this type cannot be used in a using statement.
        /// </summary>
        void Dispose();
    }

    #endregion

    #region DataParameter
    public interface IDbParameter
    {
        System.Data.ParameterDirection Direction { get; }
        string Name { get; }
        int Size { get; }
        System.Data.DbType DBType { get; }
        /// <summary>
        /// Value is the only settable member; direction, name, size and type are read-only here.
        /// </summary>
        object Value { get; set; }
    }

    #endregion

    /// <summary>
    /// No access modifier, so this interface is internal to its assembly.
    /// </summary>
    interface IDbExceptionHandler
    {
        System.Exception Ex { get; set; }
        /// <summary>
        /// Method and Class are write-only inputs that give the context of the stored exception.
        /// </summary>
        string Method { set; }
        string Class { set; }
        void WriteToLog();
    }
}
