/*
 * Stores fax routing rules by turning each call into one stored procedure call that creates,
 * updates, deletes or reorders a record. Inbound routes, outbound routes and outbound retry
 * attempts each follow the same path: copy the entity fields into a typed parameter collection,
 * run the procedure, then read the output parameters back from that same collection. Every method
 * logs and rethrows any exception under its own error group. In its finally block it writes an
 * action trail entry whenever the stored result id is positive. The connection string, user id and
 * address come from the constructor through the base class and are shared by every call on one
 * instance.
 */
using System;
using System.Data;
using FENNOLIN.BL.IF.Fax;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Fax
{
    /// <summary>
    /// Each public method is a single database round trip with no caching. The instance keeps the
    /// last result id in _ResultID, which the finally blocks read to decide whether to write an
    /// action trail entry.
    /// </summary>
    public class RouteRule : BaseBL, IRouteRule
    {
        #region Constructor
        /// <summary>
        /// Only forwards the caller's user id, address and connection string to BaseBL, where the
        /// methods below read them back as _UserID, _IPAddr and _ConnStr.
        /// </summary>
        public RouteRule(long userID, string ipAddr, DbConnectionString connStr)
            : base(userID, ipAddr, connStr)
        {

        }
        #endregion Constructor

        #region Store Method

        #region Inbound

        /// <summary>
        /// Inserts an inbound route and returns the id from the procedure's second output
        /// parameter. An exception is rethrown, so a caller never receives the initial 0 in that
        /// case; the value it does get is whatever the procedure wrote.
        /// </summary>
        public int CreateInbound(FENNOLIN.Entity.Fax.IBRoute obj)
        {
            // Starts at 0 and is only replaced after ExecuteSP returns, so it is not assigned when
            // the procedure call itself throws.
            int ibRouteID = 0;
            try
            {
                #region Parameter
                // The stored procedure names are fixed on its class and the entity properties are
                // copied across one by one, so adding a column means adding both the parameter
                // name and the line here.
                var inPams = new DataParameterCollection();
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_cr.pIsActive, obj.IsActive, DbType.Boolean));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_cr.pPriority, obj.Priority, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_cr.pDestTypeID, obj.DestTypeID, DbType.Byte));
                // The DestExprID property feeds the pDestExpr parameter as a string of up to 255
                // characters, while UpdateInboundStatus passes the same kind of value as Int64.
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_cr.pDestExpr, obj.DestExprID, DbType.String, 255));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_cr.pRouteByString, obj.RouteByString, DbType.String, 4000));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_cr.pIsRestrict, obj.IsRestrict, DbType.Boolean));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_cr.pSyncObjectID, obj.SyncObjectID, DbType.String, 255));
                // ValidDay is limited to 15 characters and both time bounds to 5, and the same
                // sizes are used again in UpdateInbound and the outbound methods.
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_cr.pValidDay, obj.ValidDay, DbType.String, 15));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_cr.pValidBeginTime, obj.ValidBeginTime, DbType.String, 5));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_cr.pValidEndTime, obj.ValidEndTime, DbType.String, 5));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_cr.pAllowLoopBack, obj.AllowLoopBack, DbType.Boolean));
                // Output parameters are added with a null value and are only meaningful after
                // ExecuteSP has run.
                inPams.Add(new OutputDataParameter(SP_fxsp_Route_IB_cr.pResultID, null, DbType.Int32));
                inPams.Add(new OutputDataParameter(SP_fxsp_Route_IB_cr.pIBRouteID, null, DbType.Int32));
                #endregion Parameter

                DbUtil.ExecuteSP(SP_fxsp_Route_IB_cr.SP_Name, inPams, _ConnStr);
                // Output values are looked up by parameter name in the same collection that was
                // passed in, so this read has to come after ExecuteSP.
                this._ResultID = Convert.ToInt32(inPams[SP_fxsp_Route_IB_cr.pResultID].Value);
                ibRouteID = Convert.ToInt32(inPams[SP_fxsp_Route_IB_cr.pIBRouteID].Value);
            }
            catch (System.Exception ex)
            {
                // Create calls pass no ErrorLevel argument, unlike the update (Medium) and delete
                // (High) calls below.
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.Inbound_Rule);
                // A bare throw rethrows the same exception with its stack trace, after logging, so
                // callers still see the database failure.
                throw;
            }
            finally
            {
                // Runs on success and on failure alike. The trail entry depends only on _ResultID
                // being above zero, so a result of 0 or a negative value writes nothing.
                if (_ResultID > 0)
                {
                    // For a create, both text arguments are empty, while the update and delete
                    // methods put the affected id in the fifth argument.
                    LoggerManager.LogActionTrail(this._ConnStr, _ResultID, this._UserID, string.Empty, string.Empty, this._IPAddr);
                }
            }
            return ibRouteID;
        }

        /// <summary>
        /// Sends the full inbound route, identified by IBRouteID, to the update procedure. It
        /// returns nothing, and only _ResultID reflects the outcome.
        /// </summary>
        public void UpdateInbound(FENNOLIN.Entity.Fax.IBRoute obj)
        {
            try
            {
                #region Parameter
                var inPams = new DataParameterCollection();
                // The route id comes first here and is not sent on create, where the procedure
                // supplies it instead. SyncObjectID is sent on create but not on update.
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_upd.pIBRouteID, obj.IBRouteID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_upd.pIsActive, obj.IsActive, DbType.Boolean));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_upd.pPriority, obj.Priority, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_upd.pDestTypeID, obj.DestTypeID, DbType.Byte));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_upd.pDestExpr, obj.DestExprID, DbType.String, 255));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_upd.pRouteByString, obj.RouteByString, DbType.String, 4000));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_upd.pIsRestrict, obj.IsRestrict, DbType.Boolean));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_upd.pValidDay, obj.ValidDay, DbType.String, 15));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_upd.pValidBeginTime, obj.ValidBeginTime, DbType.String, 5));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_upd.pValidEndTime, obj.ValidEndTime, DbType.String, 5));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_upd.pAllowLoopBack, obj.AllowLoopBack, DbType.Boolean));
                inPams.Add(new OutputDataParameter(SP_fxsp_Route_IB_upd.pResultID, null, DbType.Int32));
                #endregion Parameter

                DbUtil.ExecuteSP(SP_fxsp_Route_IB_upd.SP_Name, inPams, _ConnStr);
                this._ResultID = Convert.ToInt32(inPams[SP_fxsp_Route_IB_upd.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.Inbound_Rule, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The route id is converted to text, so for IBRouteID 42 the trail entry
                    // carries "42".
                    LoggerManager.LogActionTrail(this._ConnStr, _ResultID, this._UserID, string.Empty, obj.IBRouteID.ToString(), this._IPAddr);
                }
            }
        }

        /// <summary>
        /// Removes one inbound route by id. It is logged at ErrorLevel.High like the other
        /// removals.
        /// </summary>
        public void DeleteInbound(int routeID)
        {
            try
            {
                #region Parameter
                var inPams = new DataParameterCollection();
                inPams.Add(new InputDataParameter(SP_fxsp_Route_IB_rmv.pIBRouteID, routeID, DbType.Int32));
                inPams.Add(new OutputDataParameter(SP_fxsp_Route_IB_rmv.pResultID, null, DbType.Int32));
                #endregion Parameter

                DbUtil.ExecuteSP(SP_fxsp_Route_IB_rmv.SP_Name, inPams, _ConnStr);
                this._ResultID = Convert.ToInt32(inPams[SP_fxsp_Route_IB_rmv.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.Inbound_Rule, ErrorLevel.High);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The deleted id goes into the trail as text after the procedure reports a
                    // positive result id.
                    LoggerManager.LogActionTrail(this._ConnStr, _ResultID, this._UserID, string.Empty, routeID.ToString(), this._IPAddr);
                }
            }
        }

        /// <summary>
        /// Sets the active flag on inbound routes matched by destination expression and type
        /// instead of by route id. How many rows that touches is decided by the procedure.
        /// </summary>
        public void UpdateInboundStatus(Int64 destExpr, int destTypeID, bool isActive)
        {
            try
            {
                #region Parameter
                var inPams = new DataParameterCollection();
                // The destination expression travels as Int64 here, not as the 255-character
                // string used by CreateInbound and UpdateInbound, so a caller must already hold it
                // as a number.
                inPams.Add(new InputDataParameter(SP_fxsp_RIB_Status_upd_byExpr.pDestExpr, destExpr, DbType.Int64));
                // destTypeID is sent as Int32 here, whereas create and update send DestTypeID as
                // Byte.
                inPams.Add(new InputDataParameter(SP_fxsp_RIB_Status_upd_byExpr.pDestTypeID, destTypeID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_RIB_Status_upd_byExpr.pIsActive, isActive, DbType.Boolean));
                inPams.Add(new OutputDataParameter(SP_fxsp_RIB_Status_upd_byExpr.pResultID, null, DbType.Int32));
                #endregion Parameter

                DbUtil.ExecuteSP(SP_fxsp_RIB_Status_upd_byExpr.SP_Name, inPams, _ConnStr);
                // This is the only method in the file that assigns _ResultID without the this.
                // prefix; it is the same inherited field.
                _ResultID = Convert.ToInt32(inPams[SP_fxsp_RIB_Status_upd_byExpr.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.Inbound_Rule, ErrorLevel.High);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The numeric expression, not a route id, is what this trail entry records.
                    LoggerManager.LogActionTrail(this._ConnStr, _ResultID, this._UserID, string.Empty, destExpr.ToString(), this._IPAddr);
                }
            }
        }

        #endregion Inbound

        #region Outbound

        /// <summary>
        /// Inserts an outbound route. No id is returned, only the result id output, so a caller
        /// that needs the new route id has to look it up separately.
        /// </summary>
        public void CreateOutbound(FENNOLIN.Entity.Fax.OBRoute obj)
        {
            try
            {
                #region Parameter
                var inPams = new DataParameterCollection();
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pIsActive, obj.IsActive, DbType.Boolean));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pPriority, obj.Priority, DbType.Int32));
                // Outbound RouteByString is capped at 1000 characters, a quarter of the inbound
                // limit of 4000.
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pRouteByString, obj.RouteByString, DbType.String, 1000));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pServerType, obj.ServerType, DbType.Int32));
                // The server address property ServerIP feeds the parameter named pFaxServerIP,
                // limited to 25 characters.
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pFaxServerIP, obj.ServerIP, DbType.String, 25));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pAgentID, obj.AgentID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pPortAssignMethod, obj.PortAssignMethod, DbType.String, 15));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pPortID, obj.PortID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pIsRestrict, obj.IsRestrict, DbType.Boolean));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pValidDay, obj.ValidDay, DbType.String, 15));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pValidBeginTime, obj.ValidBeginTime, DbType.String, 5));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pValidEndTime, obj.ValidEndTime, DbType.String, 5));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pRmtUsn1, obj.RemoteUsername1, DbType.String, 100));
                // The RemotePassword1X and RemotePassword2X properties are what the two password
                // parameters receive; this method does not change the values.
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pRmtPwd1, obj.RemotePassword1X, DbType.String, 50));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pRmtUsn2, obj.RemoteUsername2, DbType.String, 100));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pRmtPwd2, obj.RemotePassword2X, DbType.String, 50));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pOverridePriorityEnable, obj.OverridePriorityEnable, DbType.Boolean));
                // OverridePriorityEnable and OverridePriority are sent as separate values, and
                // this code does not check one against the other.
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_cr.pOverridePriority, obj.OverridePriority, DbType.Int32));
                inPams.Add(new OutputDataParameter(SP_fxsp_Route_OB_cr.pResultID, null, DbType.Int32));
                #endregion Parameter

                DbUtil.ExecuteSP(SP_fxsp_Route_OB_cr.SP_Name, inPams, _ConnStr);
                this._ResultID = Convert.ToInt32(inPams[SP_fxsp_Route_OB_cr.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                // Outbound failures are grouped under Outbound_Route, separate from the inbound
                // group, so the two can be told apart in the error log.
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.Outbound_Route);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, _ResultID, this._UserID, string.Empty, string.Empty, this._IPAddr);
                }
            }
        }

        /// <summary>
        /// Sends the full outbound route, identified by OBRouteID, to the update procedure, with
        /// the same field set as CreateOutbound plus two extra route parameters.
        /// </summary>
        public void UpdateOutbound(FENNOLIN.Entity.Fax.OBRoute obj)
        {
            try
            {
                #region Parameter
                var inPams = new DataParameterCollection();
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pOBRouteID, obj.OBRouteID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pIsActive, obj.IsActive, DbType.Boolean));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pPriority, obj.Priority, DbType.Int32));
                // pRouteTypeID1 and pRouteExpr1 are always sent as empty strings, not taken from
                // obj, and CreateOutbound does not send them at all.
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pRouteTypeID1, string.Empty, DbType.String, 50));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pRouteExpr1, string.Empty, DbType.String, 255));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pRouteByString, obj.RouteByString, DbType.String, 1000));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pServerType, obj.ServerType, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pFaxServerIP, obj.ServerIP, DbType.String, 25));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pAgentID, obj.AgentID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pPortAssignMethod, obj.PortAssignMethod, DbType.String, 15));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pPortID, obj.PortID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pIsRestrict, obj.IsRestrict, DbType.Boolean));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pValidDay, obj.ValidDay, DbType.String, 15));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pValidBeginTime, obj.ValidBeginTime, DbType.String, 5));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pValidEndTime, obj.ValidEndTime, DbType.String, 5));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pRmtUsn1, obj.RemoteUsername1, DbType.String, 100));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pRmtPwd1, obj.RemotePassword1X, DbType.String, 50));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pRmtUsn2, obj.RemoteUsername2, DbType.String, 100));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pRmtPwd2, obj.RemotePassword2X, DbType.String, 50));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pOverridePriorityEnable, obj.OverridePriorityEnable, DbType.Boolean));
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_upd.pOverridePriority, obj.OverridePriority, DbType.Int32));
                inPams.Add(new OutputDataParameter(SP_fxsp_Route_OB_upd.pResultID, null, DbType.Int32));
                #endregion Parameter

                DbUtil.ExecuteSP(SP_fxsp_Route_OB_upd.SP_Name, inPams, _ConnStr);
                this._ResultID = Convert.ToInt32(inPams[SP_fxsp_Route_OB_upd.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.Outbound_Route, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The updated route id is written into the trail as text.
                    LoggerManager.LogActionTrail(this._ConnStr, _ResultID, this._UserID, string.Empty, obj.OBRouteID.ToString(), this._IPAddr);
                }
            }
        }

        /// <summary>
        /// Removes one outbound route by id through its own procedure. Any attempts tied to it are
        /// left to the database to handle.
        /// </summary>
        public void DeleteOutbound(int routeID)
        {
            try
            {
                #region Parameter
                var inPams = new DataParameterCollection();
                inPams.Add(new InputDataParameter(SP_fxsp_Route_OB_rmv.pOBRouteID, routeID, DbType.Int32));
                inPams.Add(new OutputDataParameter(SP_fxsp_Route_OB_rmv.pResultID, null, DbType.Int32));
                #endregion Parameter

                DbUtil.ExecuteSP(SP_fxsp_Route_OB_rmv.SP_Name, inPams, _ConnStr);
                this._ResultID = Convert.ToInt32(inPams[SP_fxsp_Route_OB_rmv.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.Outbound_Route, ErrorLevel.High);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, _ResultID, this._UserID, string.Empty, routeID.ToString(), this._IPAddr);
                }
            }
        }

        #endregion Outbound

        #region Outbound Route Retry Strategy

        /// <summary>
        /// Adds a retry attempt to the outbound route given by obj.OBRouteID. It carries the
        /// server, agent, port and remote credential fields of a route but no priority or time
        /// window.
        /// </summary>
        public void CreateOutboundAttempt(FENNOLIN.Entity.Fax.OBRouteAttempt obj)
        {
            try
            {
                #region Parameter
                var inPams = new DataParameterCollection();
                // This is the only attempt method that sends OBRouteID. The update, delete and
                // swap calls address an attempt by AttemptID alone.
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_cr.pOBRouteID, obj.OBRouteID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_cr.pIsActive, obj.IsActive, DbType.Boolean));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_cr.pServerType, obj.ServerType, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_cr.pFaxServerIP, obj.ServerIP, DbType.String, 25));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_cr.pAgentID, obj.AgentID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_cr.pPortAssignMethod, obj.PortAssignMethod, DbType.String, 15));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_cr.pPortID, obj.PortID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_cr.pRmtUsn1, obj.RemoteUsername1, DbType.String, 100));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_cr.pRmtPwd1, obj.RemotePassword1X, DbType.String, 50));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_cr.pRmtUsn2, obj.RemoteUsername2, DbType.String, 100));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_cr.pRmtPwd2, obj.RemotePassword2X, DbType.String, 50));
                inPams.Add(new OutputDataParameter(SP_fxsp_OBRR_Attempt_cr.pResultID, null, DbType.Int32));
                #endregion Parameter

                DbUtil.ExecuteSP(SP_fxsp_OBRR_Attempt_cr.SP_Name, inPams, _ConnStr);
                this._ResultID = Convert.ToInt32(inPams[SP_fxsp_OBRR_Attempt_cr.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                // All four attempt methods log under Outbound_Route_Attempt. Only this one omits
                // the level, matching the other creates.
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.Outbound_Route_Attempt);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, _ResultID, this._UserID, string.Empty, string.Empty, this._IPAddr);
                }
            }
        }


        /// <summary>
        /// Removes a single retry attempt by its attempt id and logs failures at ErrorLevel.High.
        /// </summary>
        public void DeleteOutboundAttempt(int attemptID)
        {
            try
            {
                #region Parameter
                var inPams = new DataParameterCollection();
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_rmv.pAttemptID, attemptID, DbType.Int32));
                inPams.Add(new OutputDataParameter(SP_fxsp_OBRR_Attempt_rmv.pResultID, null, DbType.Int32));
                #endregion Parameter

                DbUtil.ExecuteSP(SP_fxsp_OBRR_Attempt_rmv.SP_Name, inPams, _ConnStr);
                this._ResultID = Convert.ToInt32(inPams[SP_fxsp_OBRR_Attempt_rmv.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.Outbound_Route_Attempt, ErrorLevel.High);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, _ResultID, this._UserID, string.Empty, attemptID.ToString(), this._IPAddr);
                }
            }
        }

        /// <summary>
        /// Rewrites every attempt field for obj.AttemptID. The parent route id is not sent, so this
        /// call cannot move an attempt to another route.
        /// </summary>
        public void UpdateOutboundAttempt(FENNOLIN.Entity.Fax.OBRouteAttempt obj)
        {
            try
            {
                #region Parameter
                var inPams = new DataParameterCollection();
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_upd.pAttemptID, obj.AttemptID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_upd.pIsActive, obj.IsActive, DbType.Boolean));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_upd.pServerType, obj.ServerType, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_upd.pFaxServerIP, obj.ServerIP, DbType.String, 25));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_upd.pAgentID, obj.AgentID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_upd.pPortAssignMethod, obj.PortAssignMethod, DbType.String, 15));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_upd.pPortID, obj.PortID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_upd.pRmtUsn1, obj.RemoteUsername1, DbType.String, 100));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_upd.pRmtPwd1, obj.RemotePassword1X, DbType.String, 50));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_upd.pRmtUsn2, obj.RemoteUsername2, DbType.String, 100));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_upd.pRmtPwd2, obj.RemotePassword2X, DbType.String, 50));
                inPams.Add(new OutputDataParameter(SP_fxsp_OBRR_Attempt_upd.pResultID, null, DbType.Int32));
                #endregion Parameter

                DbUtil.ExecuteSP(SP_fxsp_OBRR_Attempt_upd.SP_Name, inPams, _ConnStr);
                this._ResultID = Convert.ToInt32(inPams[SP_fxsp_OBRR_Attempt_upd.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.Outbound_Route_Attempt, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, _ResultID, this._UserID, string.Empty, obj.AttemptID.ToString(), this._IPAddr);
                }
            }
        }

        /// <summary>
        /// Asks the procedure to move one attempt using moveCmd. The integer is passed through
        /// unchecked, so its allowed values are whatever the swap procedure accepts.
        /// </summary>
        public void SwapOutboundAttempt(int attemptID, int moveCmd)
        {
            try
            {
                #region Parameter
                var inPams = new DataParameterCollection();
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_swap.pAttemptID, attemptID, DbType.Int32));
                inPams.Add(new InputDataParameter(SP_fxsp_OBRR_Attempt_swap.pMoveCmd, moveCmd, DbType.Int32));
                inPams.Add(new OutputDataParameter(SP_fxsp_OBRR_Attempt_swap.pResultID, null, DbType.Int32));
                #endregion Parameter

                DbUtil.ExecuteSP(SP_fxsp_OBRR_Attempt_swap.SP_Name, inPams, _ConnStr);
                this._ResultID = Convert.ToInt32(inPams[SP_fxsp_OBRR_Attempt_swap.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.Outbound_Route_Attempt, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // Only the moved attempt's id is recorded in the trail, not moveCmd.
                    LoggerManager.LogActionTrail(this._ConnStr, _ResultID, this._UserID, string.Empty, attemptID.ToString(), this._IPAddr);
                }
            }
        }


        #endregion Outbound Route Retry Strategy

        #endregion Store Method
    }
}
