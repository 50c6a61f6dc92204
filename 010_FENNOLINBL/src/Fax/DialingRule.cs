/*
 * Manages two sets of rules, one keyed by domain and one by agent, where each rule holds a dial
 * string, a replacement, an appended value and an active flag. Every method packs its arguments
 * into a DataParameterCollection, adds output slots where needed, and runs the procedure named by
 * SP_Name with DbUtil.ExecuteSP against the connection string held by BaseBL. Where the procedure
 * returns a result ID, it is stored in the inherited _ResultID field. A finally block then checks
 * that field to decide whether to write an action-trail entry with the constructor's user ID and
 * IP address. Errors are logged under the DialingRule group at a severity chosen per operation and
 * then rethrown.
 */
using System;
using System.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Fax;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.BL.IF.Fax;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Fax
{
    /// <summary>
    /// Implements IDialingRule on top of BaseBL, whose _ConnStr, _UserID, _IPAddr and _ResultID
    /// members are read or written by every method here; _ResultID lives on the instance, so its
    /// value carries over from one call to the next until a method assigns it.
    /// </summary>
    public class DialingRule : BaseBL, IDialingRule
    {
        /// <summary>
        /// Hands the caller's user ID, IP address and connection string straight to BaseBL; nothing
        /// else is set up, so every database call and trail entry below depends on those base
        /// values.
        /// </summary>
        public DialingRule(long userID, string ipAddr, DbConnectionString connStr)
            : base(userID, ipAddr, connStr)
        {
        }
        #region IDialingRule Members

        /// <summary>
        /// Inserts a domain rule, writes the procedure's custom ID back onto obj and returns it; if
        /// the procedure gives no custom ID, the caller's existing obj.CustomID is what gets
        /// returned.
        /// </summary>
        public int CreateDomain(DomainCustomRule obj)
        {
            try
            {
                // Inputs and output slots share one collection, and the outputs are read back from
                // it later by the same parameter names, so those names must match on both sides.
                DataParameterCollection input = new DataParameterCollection();
                input.Add(new InputDataParameter(SP_fxsp_Domain_CustR_cr.pDomainID, obj.DomainID, DbType.Int64));
                // The three text fields are sent with a size of 25, the same as in CreateAgent.
                input.Add(new InputDataParameter(SP_fxsp_Domain_CustR_cr.pDialString, obj.DialString, DbType.String, 25));
                input.Add(new InputDataParameter(SP_fxsp_Domain_CustR_cr.pReplaceWith, obj.ReplaceWith, DbType.String, 25));
                input.Add(new InputDataParameter(SP_fxsp_Domain_CustR_cr.pAppendWith, obj.AppendWith, DbType.String, 25));
                input.Add(new InputDataParameter(SP_fxsp_Domain_CustR_cr.pIsActive, obj.IsActive, DbType.Boolean));
                // CustomID and ResultID start as null output slots that the procedure fills in
                // during ExecuteSP.
                input.Add(new OutputDataParameter(SP_fxsp_Domain_CustR_cr.pCustomID, null, DbType.Int32));
                input.Add(new OutputDataParameter(SP_fxsp_Domain_CustR_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Domain_CustR_cr.SP_Name, input, _ConnStr);
                // Outputs are only read after ExecuteSP has returned.
                _ResultID = Convert.ToInt32(input[SP_fxsp_Domain_CustR_cr.pResultID].Value);
                // DBNull converts to an empty string, so a missing custom ID skips the conversion
                // below and leaves obj.CustomID as it was.
                if (!string.IsNullOrWhiteSpace(input[SP_fxsp_Domain_CustR_cr.pCustomID].Value.ToString()))
                {
                    obj.CustomID = Convert.ToInt32(input[SP_fxsp_Domain_CustR_cr.pCustomID].Value);
                }
            }
            catch (Exception ex)
            {
                // Creation failures are logged as Critical; the bare throw rethrows the same
                // exception with its stack trace intact.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                // The finally block runs both on success and after the rethrow; a trail entry is
                // written only for a positive result ID, e.g. result 12 with custom ID 7 logs 12
                // together with the text "7".
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.CustomID.ToString(), _IPAddr);
            }
            // Reached only when no exception was thrown, since the rethrow leaves the method from
            // inside the catch.
            return obj.CustomID;
        }

        /// <summary>
        /// Sets only the active flag of an existing domain rule; this method adds no result output
        /// parameter and does not assign _ResultID, so its finally check sees whatever value the
        /// instance already holds.
        /// </summary>
        public void UpdateDomain(int customID, bool isActive)
        {
            try
            {
                DataParameterCollection input = new DataParameterCollection();
                input.Add(new InputDataParameter(SP_fxsp_Domain_CustR_upd.pCustomID, customID, DbType.Int32));
                input.Add(new InputDataParameter(SP_fxsp_Domain_CustR_upd.pIsActive, isActive, DbType.Boolean));

                DbUtil.ExecuteSP(SP_fxsp_Domain_CustR_upd.SP_Name, input, _ConnStr);
            }
            catch (Exception ex)
            {
                // Update, move and swap failures are logged at Medium, deletes at High and creates
                // at Critical.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, customID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Removes one domain rule by customID; the procedure's result ID alone decides whether a
        /// trail entry follows.
        /// </summary>
        public void DeleteDomain(int customID)
        {
            try
            {
                DataParameterCollection input = new DataParameterCollection();
                input.Add(new InputDataParameter(SP_fxsp_Domain_CustR_rmv.pCustomID, customID, DbType.Int32));
                input.Add(new OutputDataParameter(SP_fxsp_Domain_CustR_rmv.pResultID, null, DbType.Int32));

                // If this call throws, _ResultID is not reassigned before the finally check runs.
                DbUtil.ExecuteSP(SP_fxsp_Domain_CustR_rmv.SP_Name, input, _ConnStr);
                _ResultID = Convert.ToInt32(input[SP_fxsp_Domain_CustR_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.High);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, customID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Passes customID and moveCmd to the swap procedure; what moveCmd selects is decided
        /// there, and this code does no range check on it.
        /// </summary>
        public void SwapDomain(int customID, int moveCmd)
        {
            try
            {
                DataParameterCollection input = new DataParameterCollection();
                input.Add(new InputDataParameter(SP_fxsp_Domain_CustR_swap.pCustomID1, customID, DbType.Int32));
                input.Add(new InputDataParameter(SP_fxsp_Domain_CustR_swap.pMoveCmd, moveCmd, DbType.Int32));
                input.Add(new OutputDataParameter(SP_fxsp_Domain_CustR_swap.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Domain_CustR_swap.SP_Name, input, _ConnStr);
                // The returned result ID replaces any earlier value on the instance before the
                // finally check.
                _ResultID = Convert.ToInt32(input[SP_fxsp_Domain_CustR_swap.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, customID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Passes customID and inputSeq to the move procedure unchecked; only the procedure decides
        /// what an out-of-range inputSeq does.
        /// </summary>
        public void MoveDomain(int customID, int inputSeq)
        {
            try
            {
                DataParameterCollection input = new DataParameterCollection();
                input.Add(new InputDataParameter(SP_fxsp_Domain_CustR_Move.pCustomID, customID, DbType.Int32));
                input.Add(new InputDataParameter(SP_fxsp_Domain_CustR_Move.pInputSeq, inputSeq, DbType.Int32));
                input.Add(new OutputDataParameter(SP_fxsp_Domain_CustR_Move.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Domain_CustR_Move.SP_Name, input, _ConnStr);
                _ResultID = Convert.ToInt32(input[SP_fxsp_Domain_CustR_Move.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, customID.ToString(), _IPAddr);
            }

        }

        /// <summary>
        /// Inserts an agent rule; unlike CreateDomain it returns nothing and reads no custom ID
        /// back, so obj is left unchanged.
        /// </summary>
        public void CreateAgent(AgentCustomRule obj)
        {
            try
            {
                DataParameterCollection input = new DataParameterCollection();
                // The agent ID is sent as Int32, while CreateDomain sends the domain ID as Int64.
                input.Add(new InputDataParameter(SP_fxsp_Agent_Channel_Cust_cr.pAgentID, obj.AgentID, DbType.Int32));
                input.Add(new InputDataParameter(SP_fxsp_Agent_Channel_Cust_cr.pDialString, obj.DialString, DbType.String, 25));
                input.Add(new InputDataParameter(SP_fxsp_Agent_Channel_Cust_cr.pReplaceWith,obj.ReplaceWith, DbType.String, 25));
                input.Add(new InputDataParameter(SP_fxsp_Agent_Channel_Cust_cr.pIsActive, obj.IsActive, DbType.Boolean));
                input.Add(new InputDataParameter(SP_fxsp_Agent_Channel_Cust_cr.pAppendWith, obj.AppendWith, DbType.String, 25));
                input.Add(new OutputDataParameter(SP_fxsp_Agent_Channel_Cust_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Agent_Channel_Cust_cr.SP_Name, input, _ConnStr);
                _ResultID = Convert.ToInt32(input[SP_fxsp_Agent_Channel_Cust_cr.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                // With no custom ID read back, the trail entry carries the agent ID as text
                // instead.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.AgentID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Sets the active flag of an agent rule; unlike UpdateDomain, it reads a result ID back,
        /// so a trail entry can follow.
        /// </summary>
        public void UpdateAgent(int customID,bool isActive)
        {
            try
            {
                DataParameterCollection input = new DataParameterCollection();
                input.Add(new InputDataParameter(SP_fxsp_Agent_Channel_Cust_upd.pCustomID, customID, DbType.Int32));
                input.Add(new InputDataParameter(SP_fxsp_Agent_Channel_Cust_upd.pIsActive, isActive, DbType.Boolean));
                input.Add(new OutputDataParameter(SP_fxsp_Agent_Channel_Cust_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Agent_Channel_Cust_upd.SP_Name, input, _ConnStr);
                _ResultID = Convert.ToInt32(input[SP_fxsp_Agent_Channel_Cust_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, customID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Removes one agent rule by customID, logging failures at High as DeleteDomain does.
        /// </summary>
        public void DeleteAgent(int customID)
        {
            try
            {
                DataParameterCollection input = new DataParameterCollection();
                input.Add(new InputDataParameter(SP_fxsp_Agent_Channel_Cust_del.pCustomID, customID, DbType.Int32));
                input.Add(new OutputDataParameter(SP_fxsp_Agent_Channel_Cust_del.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Agent_Channel_Cust_del.SP_Name, input, _ConnStr);
                _ResultID = Convert.ToInt32(input[SP_fxsp_Agent_Channel_Cust_del.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.High);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, customID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Agent counterpart of MoveDomain, with the same parameters and the same trail handling,
        /// run against the agent procedure.
        /// </summary>
        public void MoveAgent(int customID, int inputSeq)
        {
            try
            {
                DataParameterCollection input = new DataParameterCollection();
                input.Add(new InputDataParameter(SP_fxsp_Agent_Channel_Cust_Move.pCustomID, customID, DbType.Int32));
                input.Add(new InputDataParameter(SP_fxsp_Agent_Channel_Cust_Move.pInputSeq, inputSeq, DbType.Int32));
                input.Add(new OutputDataParameter(SP_fxsp_Agent_Channel_Cust_Move.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Agent_Channel_Cust_Move.SP_Name, input, _ConnStr);
                _ResultID = Convert.ToInt32(input[SP_fxsp_Agent_Channel_Cust_Move.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, customID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Agent counterpart of SwapDomain: customID goes into pCustomID1 and moveCmd is passed
        /// through unchecked.
        /// </summary>
        public void SwapAgent(int customID, int moveCmd)
        {
            try
            {
                DataParameterCollection input = new DataParameterCollection();
                input.Add(new InputDataParameter(SP_fxsp_Agent_Channel_Cust_Swap.pCustomID1, customID, DbType.Int32));
                input.Add(new InputDataParameter(SP_fxsp_Agent_Channel_Cust_Swap.pMoveCmd, moveCmd, DbType.Int32));
                input.Add(new OutputDataParameter(SP_fxsp_Agent_Channel_Cust_Swap.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Agent_Channel_Cust_Swap.SP_Name, input, _ConnStr);
                _ResultID = Convert.ToInt32(input[SP_fxsp_Agent_Channel_Cust_Swap.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                // Trail entries for every agent method except CreateAgent are keyed by the
                // customID text.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, customID.ToString(), _IPAddr);
            }
        }
        #endregion

    }
}
