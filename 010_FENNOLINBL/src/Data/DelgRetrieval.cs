/*
 * Reads delegation data. This covers the delegators of a delegatee, delegatee rows for a delegator
 * and profile, delegation profiles, users not yet assigned as delegatees, the action trail for a
 * source id, and the delegator tied to a message or a user name. Methods return mapped entities
 * through RetrieveObject or RetrieveObjectList, or dynamic rows through DbUtil.Query. Some return
 * one scalar read from the first column of the first row of a DataConnector reader. The scalar
 * methods keep their default of false, empty string or 0 when the reader yields no row. Every
 * failure is logged as Critical under ErrorGroup.Delg and then rethrown.
 */
using FENNOLIN.BL.IF.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Log;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FENNOLIN.BL.Data
{
    public class DelgRetrieval : IDelgRetrieval
    {
        /// <summary>
        /// Set once in the constructor, then passed to every DbUtil call and every LogError call.
        /// </summary>
        private readonly DbConnectionString _ConnStr;

		public DelgRetrieval(DbConnectionString connStr)
		{
			_ConnStr = connStr;
        }

        public List<DelgAssign> GetDelegatorList(long delegatee)
        {
            // The empty list is replaced by whatever RetrieveObjectList returns. On an exception
            // it is never returned, because the exception is rethrown.
            List<DelgAssign> lstAssign = new List<DelgAssign>();

            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, delegatee, DbType.Int64));

                lstAssign = DbUtil.RetrieveObjectList<DelgAssign>(Sql_Delegate.Sql_Get_DelegatorList, dataParams, _ConnStr);
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.Delg, ErrorLevel.Critical);
                throw;
            }

            return lstAssign;
        }

        public IEnumerable<dynamic> GetDelegateeDt(long delegator, int profileID)
        {
            IEnumerable<dynamic> recordSet = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                // The delegator goes in pParam as Int64 and the profile id in pParam1 as Int32, so
                // both narrow the delegatee query.
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, delegator, DbType.Int64));
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam1, profileID, DbType.Int32));

                recordSet = DbUtil.Query(Sql_Delegate.Sql_Get_DelegateeList, dataParams, CommandType.Text, _ConnStr);
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.Delg, ErrorLevel.Critical);
                throw;
            }

            return recordSet;
        }

        public DelgProfile GetProfileByID(int profileID)
        {
            DelgProfile obj = null;
            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                // The profile id is an Int32 here, unlike the 64-bit user and domain ids used
                // elsewhere in the class.
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, profileID, DbType.Int32));

                obj = DbUtil.RetrieveObject<DelgProfile>(Sql_Delegate.Sql_Get_DelgProfile_ByID, dataParams, _ConnStr);
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.Delg, ErrorLevel.Critical);
                throw;
            }

            return obj;
        }

        public IEnumerable<dynamic> GetProfileDtByUser(long userID)
        {
            IEnumerable<dynamic> recordSet = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));

                // Returns the dynamic rows of the profile-list query for this user, or rethrows
                // after logging.
                recordSet = DbUtil.Query(Sql_Delegate.Sql_Get_DelgProfileList_ByUser, dataParams, CommandType.Text, _ConnStr);
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.Delg, ErrorLevel.Critical);
                throw;
            }

            return recordSet;
        }

        public IEnumerable<dynamic> GetUnassignedDelegatee(long domainID, long userID)
        {
            IEnumerable<dynamic> recordSet = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));
                // The domain id goes in pParam and the user id in pParam1. The same pair and order
                // are repeated in SearchUnassignedDelegatee.
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam1, userID, DbType.Int64));

                recordSet = DbUtil.Query(Sql_Delegate.Sql_Get_UnassignedDelegateeList, dataParams, CommandType.Text, _ConnStr);
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.Delg, ErrorLevel.Critical);
                throw;
            }

            return recordSet;
        }

        public IEnumerable<dynamic> SearchUnassignedDelegatee(long domainID, long userID, string search)
        {
            IEnumerable<dynamic> recordSet = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam1, userID, DbType.Int64));
                // The search text is wrapped in percent signs for a pattern match, so "ann"
                // becomes "%ann%". string.Format turns a null search into "%%". The parameter size
                // of 256 includes the two added percent characters.
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam2, string.Format("%{0}%", search), DbType.String, 256));

                recordSet = DbUtil.Query(Sql_Delegate.Sql_Search_UnassignedDelegateeList, dataParams, CommandType.Text, _ConnStr);
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.Delg, ErrorLevel.Critical);
                throw;
            }

            return recordSet;
        }

        public IEnumerable<dynamic> GetDelgActionTrail(long sourceID)
        {
            IEnumerable<dynamic> recordSet = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                // No DbType is passed here, unlike the other parameters, so the type is left to
                // InputDataParameter's own handling of a long value.
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, sourceID));

                recordSet = DbUtil.Query(Sql_Delegate.Sql_Get_Delg_ActionTrailList, dataParams, CommandType.Text, _ConnStr);
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.Delg, ErrorLevel.Critical);
                throw;
            }

            return recordSet;
        }

        /// <summary>
        /// Runs the existence query for the source id and reduces its first column to a bool.
        /// </summary>
        public bool GetDelgActionTrailExists(long sourceID)
        {
            bool retVal = false;
            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, sourceID));

                // The using block disposes the DataConnector and its reader once reading ends,
                // including when an exception is thrown.
                using (DataConnector dc = DbUtil.ExecuteReader(Sql_Delegate.Sql_Get_Delg_ActionTrailListExist, dataParams, _ConnStr))
                {
                    // Only the first row is read; if there is none, the method returns false.
                    if (dc.DataReader.Read())
                    {
                        // The first column is turned into a string and compared with "1". A value
                        // of 1 or "1" gives true, while 0, DBNull (whose text is empty) or any
                        // other value gives false.
                        retVal = dc.DataReader.GetValue(0).ToString() == "1" ? true : false;
                    }
                }
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.Delg, ErrorLevel.Critical);
                throw;
            }

            return retVal;
        }

        public string GetDelegatorByMsg(long delegatee, long msgID)
        {
            // Returned as empty when the query yields no row.
            string retVal = string.Empty;
            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, delegatee, DbType.Int64));
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam1, msgID, DbType.Int64));

                using (DataConnector dc = DbUtil.ExecuteReader(Sql_Delegate.Sql_Get_Delegator_ByMsg, dataParams, _ConnStr))
                {
                    if (dc.DataReader.Read())
                    {
                        // The first column is converted to text and trimmed, so "abc   " becomes
                        // "abc". A DBNull value becomes an empty string.
                        retVal = dc.DataReader.GetValue(0).ToString().Trim();
                    }
                }
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.Delg, ErrorLevel.Critical);
                throw;
            }

            return retVal;
        }

        public long GetDelegatorByUserName(string userName, long delegatee)
        {
            // Stays 0 when no delegator matches the user name and delegatee.
            long retVal = 0;
            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                // The user name is sent as a string parameter declared with size 100, with the
                // delegatee id in pParam1.
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, userName, DbType.String, 100));
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam1, delegatee, DbType.Int64));

                using (DataConnector dc = DbUtil.ExecuteReader(Sql_Delegate.Sql_Get_Delegator_ByUserName, dataParams, _ConnStr))
                {
                    if (dc.DataReader.Read())
                    {
                        // Reads the first column of the first row as a 64-bit integer through
                        // GetInt64.
                        retVal = dc.DataReader.GetInt64(0);
                    }
                }
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.Delg, ErrorLevel.Critical);
                throw;
            }

            return retVal;
        }
    }
}
