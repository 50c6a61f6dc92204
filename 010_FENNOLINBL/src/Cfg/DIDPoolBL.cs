/*
 * Creates, updates and deletes dial-in number records, stores key/value settings for them, and
 * assigns or releases fax numbers against inbound routes. Most methods follow one pattern: build a
 * parameter collection, run a stored procedure on the connection string held by the base class,
 * then copy the integer output result ID into the shared base field _ResultID. The finally block
 * of each method writes an action trail entry only when _ResultID is positive. Failures are logged
 * with an error group and a severity, then rethrown so callers still receive the original
 * exception. Because _ResultID is an instance field shared by all methods, each finally check
 * reads whatever value it holds at that moment.
 */
using System;
using System.Data;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Cfg
{
    /// <summary>
    /// Business layer for dial-in numbers; the user ID, IP address and connection string given to
    /// the constructor are kept by BaseBL and reused by every method for execution, error logging
    /// and the action trail.
    /// </summary>
    public class DIDPoolBL : BaseBL, IDIDPoolBL
    {
        #region Constructors

        /// <summary>
        /// Adds no state of its own; all three arguments are handed to BaseBL.
        /// </summary>
        public DIDPoolBL(long userID, string ipAddr, DbConnectionString connStr)
            : base(userID, ipAddr, connStr)
        {
        }

        #endregion

        #region Dial-in number

        /// <summary>
        /// Inserts a dial-in number for a domain; the action trail for a create records the domain
        /// ID as its subject, not the new record's ID.
        /// </summary>
        public void Create(DIDPool obj)
        {
            try
            {
                // The number is sized at 100 characters and the country code at 10; the output
                // parameter starts as null and the procedure fills it.
                DataParameterCollection parmCol = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_DIDPool.pDomainID,
                        obj.DomainID, DbType.Int64),
                    new InputDataParameter(SP_fxsp_DIDPool.pDIDNumber,
                        obj.DIDNumber, DbType.String, 100),
                    new InputDataParameter(SP_fxsp_DIDPool.pCountryCode,
                        obj.CountryCode, DbType.String, 10),
                    new OutputDataParameter(SP_fxsp_DIDPool.pResultID,
                        null, DbType.Int32),
                };
                DbUtil.ExecuteSP(SP_fxsp_DIDPool.SP_Create, parmCol, this._ConnStr);
                // A positive value marks success; for example a result of 57 makes the finally
                // block log FAX_NUMBER_CREATE with 57, while 0 or a negative value logs nothing,
                // and a null value converts to 0.
                base._ResultID = Convert.ToInt32(parmCol[SP_fxsp_DIDPool.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Create failures are logged at High severity, updates at Medium and deletes at
                // Low; the bare throw keeps the original stack trace.
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.CFG_DIDPool, ErrorLevel.High);
                throw;
            }
            finally
            {
                // Log action trail when success created.
                if (base._ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, base._ResultID, base._UserID, Functionality.FAX_NUMBER_CREATE,
                        obj.DomainID.ToString(), base._IPAddr);
                }
            }
        }

        /// <summary>
        /// Sends the same fields as Create plus the record ID, and that ID, not the domain ID,
        /// becomes the subject of the action trail.
        /// </summary>
        public void Update(DIDPool obj)
        {
            try
            {
                DataParameterCollection parmCol = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_DIDPool.pID,
                        obj.ID, DbType.Int64),
                    new InputDataParameter(SP_fxsp_DIDPool.pDomainID,
                        obj.DomainID, DbType.Int64),
                    new InputDataParameter(SP_fxsp_DIDPool.pDIDNumber,
                        obj.DIDNumber, DbType.String, 100),
                    new InputDataParameter(SP_fxsp_DIDPool.pCountryCode,
                        obj.CountryCode, DbType.String, 10),
                    new OutputDataParameter(SP_fxsp_DIDPool.pResultID,
                        null, DbType.Int32),
                };
                // Runs the update procedure; its output result ID decides below whether a
                // FAX_NUMBER_UPDATE trail entry is written.
                DbUtil.ExecuteSP(SP_fxsp_DIDPool.SP_Update, parmCol, this._ConnStr);
                base._ResultID = Convert.ToInt32(parmCol[SP_fxsp_DIDPool.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.CFG_DIDPool, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                // Log action trail when success updated.
                if (base._ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, base._ResultID, base._UserID, Functionality.FAX_NUMBER_UPDATE,
                        obj.ID.ToString(), base._IPAddr);
                }
            }
        }

        /// <summary>
        /// Removes a dial-in number by ID; only the ID and the output result parameter are sent to
        /// SP_Remove.
        /// </summary>
        public void Delete(long id)
        {
            try
            {
                DataParameterCollection parmCol = new DataParameterCollection();
                parmCol.Add(new InputDataParameter(SP_fxsp_DIDPool.pID,
                    id, DbType.Int64));
                parmCol.Add(new OutputDataParameter(SP_fxsp_DIDPool.pResultID,
                    null, DbType.Int32));
                DbUtil.ExecuteSP(SP_fxsp_DIDPool.SP_Remove, parmCol, this._ConnStr);

                base._ResultID = Convert.ToInt32(parmCol[SP_fxsp_DIDPool.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.CFG_DIDPool, ErrorLevel.Low);
                throw;
            }
            finally
            {
                // Log action trail when success deleted.
                if (base._ResultID > 0)
                {
                    // The deleted ID is passed as the trail subject, so the entry still names the
                    // record after it is gone.
                    LoggerManager.LogActionTrail(this._ConnStr, base._ResultID, base._UserID, Functionality.FAX_NUMBER_DELETE,
                        id.ToString(), base._IPAddr);
                }
            }
        }

        /// <summary>
        /// Writes one key/value setting for a dial-in number by running a SQL statement through a
        /// reader instead of a stored procedure, so no output result ID is read in this method.
        /// </summary>
        public void UpdateSettings(DIDPoolSettings obj)
        {
            try
            {
                // The generic names carry, in turn, the setting value, the dial-in number ID and
                // the key, with each string capped at 250 characters.
                DataParameterCollection parmColl = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam,
                        obj.Value, DbType.String, 250),
                    new InputDataParameter(Sql_Parameter.pParam1,
                        obj.DIDPoolID, DbType.Int64),
                    new InputDataParameter(Sql_Parameter.pParam2,
                        obj.Key, DbType.String, 250),
                };
                // The using block disposes the connector even if CloseReader throws.
                using (DataConnector con = DbUtil.ExecuteReader(Sql_DIDPool.Sql_UpdateDIDPoolSettings,
                    parmColl, this._ConnStr))
                {
                    // NOTE - Those don't return any results.

                    // Close the connection before out of the method.
                    con.CloseReader();
                }
            }
            catch (Exception ex)
            {
                // Logged under CFG_DIDPool at Medium severity, then rethrown.
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.CFG_DIDPool, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                // Log action trail when success updated.
                if (base._ResultID > 0)
                {
                    // The trail subject here is the settings object's own ID, not its DIDPoolID.
                    LoggerManager.LogActionTrail(this._ConnStr, base._ResultID, base._UserID, Functionality.FAX_NUMBER_UPDATE,
                        obj.ID.ToString(), base._IPAddr);
                }
            }
        }

        /// <summary>
        /// Assigns or releases a dial-in number for an assignee of the given type on an inbound
        /// route; isAssign selects the direction and is sent as a Byte parameter.
        /// </summary>
        public void AssignFaxNumber(long didPoolId, bool isAssign, int assignType, long assignee, int ibRouteId)
        {
            try
            {
                DataParameterCollection parmCol = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_FaxNumbers.pDIDPoolID,
                        didPoolId, DbType.Int64),
                    new InputDataParameter(SP_fxsp_FaxNumbers.pIsAssign,
                        isAssign, DbType.Byte),
                    new InputDataParameter(SP_fxsp_FaxNumbers.pAssigneeType,
                        assignType, DbType.Int32),
                    new InputDataParameter(SP_fxsp_FaxNumbers.pAssignee,
                        assignee, DbType.Int64),
                    new InputDataParameter(SP_fxsp_FaxNumbers.pIBRouteId,
                        ibRouteId, DbType.Int32),
                    new OutputDataParameter(SP_fxsp_FaxNumbers.pResultID,
                        null, DbType.Int32),
                };
                DbUtil.ExecuteSP(SP_fxsp_FaxNumbers.SP_Assign, parmCol, this._ConnStr);

                // The result comes from the fax number procedure's output parameter, so the trail
                // check below depends on that procedure reporting success with a positive value.
                base._ResultID = Convert.ToInt32(parmCol[SP_fxsp_FaxNumbers.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Errors here are grouped under CFG_FaxNumber rather than CFG_DIDPool.
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.CFG_FaxNumber, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                // Log action trail when success updated.
                if (base._ResultID > 0)
                {
                    // The trail subject is the dial-in number ID, whether the call assigned or
                    // released it.
                    LoggerManager.LogActionTrail(this._ConnStr, base._ResultID, base._UserID, Functionality.FAX_NUMBER_ASSIGN,
                        didPoolId.ToString(), base._IPAddr);
                }
            }
        }

        /// <summary>
        /// Calls the unassign-by-route procedure with only the inbound route ID, and that route ID
        /// is the action trail subject.
        /// </summary>
        public void UnassignFaxNumberByIBRouteID(int ibRouteId)
        {
            try
            {
                DataParameterCollection parmCol = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_FaxNumbers.pIBRouteId,
                        ibRouteId, DbType.Int32),
                    new OutputDataParameter(SP_fxsp_FaxNumbers.pResultID,
                        null, DbType.Int32),
                };
                DbUtil.ExecuteSP(SP_fxsp_FaxNumbers.SP_Unassign_ByIBRouteID, parmCol, this._ConnStr);

                base._ResultID = Convert.ToInt32(parmCol[SP_fxsp_FaxNumbers.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logged under CFG_FaxNumber at Low severity, then rethrown.
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.CFG_FaxNumber, ErrorLevel.Low);
                throw;
            }
            finally
            {
                // Log action trail when success updated.
                if (base._ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, base._ResultID, base._UserID, Functionality.FAX_NUMBER_UNASSIGN,
                        ibRouteId.ToString(), base._IPAddr);
                }
            }
        }
        #endregion
    }
}
