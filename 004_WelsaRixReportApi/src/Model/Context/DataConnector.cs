/*
 * Runs SQL Server queries through Dapper and maps the rows to objects of a caller-given class.
 * Each call opens its own connection from the stored connection string, wraps the query in a
 * transaction, commits it on success, and logs and rethrows on failure. Query can repeat the whole
 * transaction when it fails with error number 1205 and the caller allows retries. PushParameters
 * copies a DataParameterCollection into Dapper parameters, and PopParameters copies output values
 * back once a command has run.
 */
using FENNOLIN.DL.DC;

using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace WelsaRix.Report.Api.Model.Context
{
    public class DataConnector : IDataConnector
    {
        private readonly string _connectionString;

        /// <summary>
        /// The string is kept and used to open a new connection on every query; no connection is
        /// shared between calls.
        /// </summary>
        public DataConnector(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Runs without parameters and with retries off.
        /// </summary>
        public IEnumerable<T> Query<T>(CommandType cmdType, string cmdText) where T : class
        {
            return Query<T>(cmdType, cmdText, null, false);
        }

        /// <summary>
        /// Each attempt runs on the one open connection in a new transaction, and the loop goes
        /// round again only when the catch block sets retry.
        /// </summary>
        public IEnumerable<T> Query<T>(CommandType cmdType, string cmdText, DataParameterCollection dataParams, bool allowRetry = false) where T : class
        {
            bool retry = false;
            IEnumerable<T> result = null;

            if (cmdType == CommandType.Text)
            {
                // Only line breaks written as carriage return plus line feed are flattened, so
                // "SELECT *\r\nFROM t " becomes "SELECT * FROM t".
                cmdText = cmdText.Replace("\r\n", " ").Trim();
            }

            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                do
                {
                    // Cleared at the start of each pass so that a successful attempt ends the
                    // loop.
                    retry = false;

                    using (var transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            var cmd = CreateCommandDefinition(cmdType, cmdText, dataParams, transaction, 100);
                            result = connection.Query<T>(cmd);
                            transaction.Commit();
                        }
                        catch (SqlException ex)
                        {
                            // Only this error number can repeat the query, and only when
                            // allowRetry is true; otherwise it is logged and rethrown.
                            if (ex.Number == 1205)
                            {
                                retry = allowRetry;

                                if (!retry)
                                {
                                    LoggerManager.LogError(ex);
                                    throw;
                                }
                            }
                            else
                            {
                                retry = false;

                                LoggerManager.LogError(ex);
                                transaction.Rollback();
                                throw;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any other failure is logged, the transaction is rolled back, and the
                            // exception goes to the caller.
                            retry = false;

                            LoggerManager.LogError(ex);
                            transaction.Rollback();
                            throw;
                        }
                    }

                } while (retry);

                connection.Close();
            }

            return result;
        }

        /// <summary>
        /// Same flow as Query, but with no retry: every exception is logged, rolled back and
        /// rethrown.
        /// </summary>
        public async Task<IEnumerable<T>> QueryAsync<T>(CommandType cmdType, string cmdText, DataParameterCollection dataParams) where T : class
        {
            IEnumerable<T> result = null;

            if (cmdType == CommandType.Text)
            {
                cmdText = cmdText.Replace("\r\n", " ").Trim();
            }

            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        var cmd = CreateCommandDefinition(cmdType, cmdText, dataParams, transaction, 100);
                        result = await connection.QueryAsync<T>(cmd);
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.LogError(ex);
                        transaction.Rollback();
                        throw;
                    }
                }

                connection.Close();
            }

            return result;
        }

        /// <summary>
        /// Every command gets the caller's transaction, the given timeout and buffered results, so
        /// rows are fully read before commit and before the connection closes.
        /// </summary>
        private CommandDefinition CreateCommandDefinition(CommandType cmdType, string cmdText, DataParameterCollection dataParams, IDbTransaction transaction, int timeout)
        {
            if (dataParams == null)
            {
                return new CommandDefinition(cmdText, null, transaction, timeout, cmdType, CommandFlags.Buffered);
            }

            var parameters = PushParameters(dataParams);
            return new CommandDefinition(cmdText, parameters, transaction, timeout, cmdType, CommandFlags.Buffered);
        }

        /// <summary>
        /// Each DataParameter keeps its name, type, direction and size in the Dapper parameter set.
        /// </summary>
        public static DynamicParameters PushParameters(DataParameterCollection dataParams)
        {
            var dynamicParams = new DynamicParameters();

            foreach (DataParameter param in dataParams)
            {
                if (param.Value != null && param.DBType == DbType.String)
                {
                    // Values of string-typed parameters are turned into text, which also changes
                    // the caller's DataParameter.
                    param.Value = param.Value.ToString();
                }

                // A size of zero or below is passed as 0, so a Size of -1 becomes 0.
                dynamicParams.Add(param.Name, param.Value, param.DBType, param.Direction, (param.Size > 0 ? param.Size : 0));
            }

            return dynamicParams;
        }

        /// <summary>
        /// This only works after the command has run and when its Parameters object is the
        /// DynamicParameters made by PushParameters, since the cast needs that.
        /// </summary>
        public static void PopParameters(CommandDefinition cmd, DataParameterCollection dataParams)
        {
            foreach (DataParameter param in dataParams)
            {
                if (param.Direction != ParameterDirection.Input)
                {
                    // Output, input-output and return values are read back by name, and input-only
                    // parameters are left unchanged.
                    param.Value = ((DynamicParameters)cmd.Parameters).Get<dynamic>(param.Name);
                }
            }
        }
    }
}
