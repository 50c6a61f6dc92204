/*
 * Reads and writes system license rows through parameterized SQL in Sql_Sys_License, using only
 * the connection string passed to the constructor. Create and Update send the same five license
 * fields, and IsExist checks by source id and license type and returns the flag the query yields.
 * Unlike PurgeBL it has no user or IP context and writes no action trail; failures are logged
 * under SYS_LICENSE and rethrown.
 */
using System;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Msg;
using FENNOLIN;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Cfg
{
    public class SysLicenseBL : ISysLicenseBL
    {
        /// <summary>
        /// Set once in the constructor and used for every query and error log.
        /// </summary>
        private readonly DbConnectionString _ConnStr;

        #region "Constructor "
        public SysLicenseBL(DbConnectionString connStr)
        {
            _ConnStr = connStr;
        }

        #endregion

        #region "Public functions"
        public void Create(SysLicense license)
        {
            try
            {
                DataParameterCollection parameters = new DataParameterCollection();
               
                parameters.Add(new InputDataParameter(Sql_Sys_License.pLicType, license.Type, System.Data.DbType.String, 50));
                parameters.Add(new InputDataParameter(Sql_Sys_License.pLicSourceID, license.SourceID, System.Data.DbType.Int32));
                parameters.Add(new InputDataParameter(Sql_Sys_License.pLicCode, license.Code, System.Data.DbType.String, 500));
                parameters.Add(new InputDataParameter(Sql_Sys_License.pLicStatus, license.Status, System.Data.DbType.String, 500));
                parameters.Add(new InputDataParameter(Sql_Sys_License.pLicEvalInfo, license.EvalInfo, System.Data.DbType.String, 500));

                // The insert runs through ExecuteReader; the reader is closed explicitly and the
                // connector is disposed by the using block.
                using (DataConnector dbConn = DbUtil.ExecuteReader(Sql_Sys_License.Insert_Sys_license, parameters, _ConnStr))
                {
                   dbConn.CloseReader();
                }
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.SYS_LICENSE, ErrorLevel.MAJOR);
                throw;
            }
        }

        public void Update(SysLicense license)
        {
            try
            {
                DataParameterCollection parameters = new DataParameterCollection();
                
                parameters.Add(new InputDataParameter(Sql_Sys_License.pLicType, license.Type, System.Data.DbType.String, 50));
                parameters.Add(new InputDataParameter(Sql_Sys_License.pLicSourceID, license.SourceID, System.Data.DbType.Int32));
                parameters.Add(new InputDataParameter(Sql_Sys_License.pLicCode, license.Code, System.Data.DbType.String, 500));
                parameters.Add(new InputDataParameter(Sql_Sys_License.pLicStatus, license.Status, System.Data.DbType.String, 500));
                parameters.Add(new InputDataParameter(Sql_Sys_License.pLicEvalInfo, license.EvalInfo, System.Data.DbType.String, 500));

                // Sends exactly the same five values as Create, so which row changes is decided by
                // the SQL in Update_Sys_license.
                using (DataConnector dbConn = DbUtil.ExecuteReader(Sql_Sys_License.Update_Sys_license, parameters, _ConnStr))
                {
                    dbConn.CloseReader();
                }
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.SYS_LICENSE, ErrorLevel.CRITICAL);
                throw;
            }
        }

        public Boolean IsExist(Int32 sourceID, String licType)
        {
            // Starts true, so if the query returns no row the method reports the license as
            // existing.
            Boolean result = true;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                parameters.Add(new InputDataParameter(Sql_Sys_License.pLicType, licType, System.Data.DbType.String, 50));
                parameters.Add(new InputDataParameter(Sql_Sys_License.pLicSourceID, sourceID, System.Data.DbType.Int32));

                using (DataConnector dbConn = DbUtil.ExecuteReader(Sql_Sys_License.Sql_Is_Exist, parameters, _ConnStr))
                {
                    if (dbConn.DataReader.Read())
                    {
                        // xIsExist is trimmed, parsed as int, then any non-zero value is true: "0"
                        // gives false, "1" gives true; non-numeric text throws FormatException,
                        // which is logged and rethrown.
                        result = Convert.ToBoolean(int.Parse(dbConn.DataReader["xIsExist"].ToString().Trim()));
                    }
                    dbConn.CloseReader();
                }
            }
            catch (System.Exception ex)
            {
                // Logged at WARNING, lower than Create (MAJOR) and Update (CRITICAL).
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.SYS_LICENSE, ErrorLevel.WARNING);
                throw;
            }

            return result;
        }

        #endregion
    }
}
