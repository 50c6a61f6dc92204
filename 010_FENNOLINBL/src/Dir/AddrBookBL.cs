/*
 * Writes address books, contacts, contact groups, contact addresses and group-list links to the
 * database, with one stored procedure per create, update or delete. Each method builds a new
 * DataParameterCollection of typed inputs and, for all but the two group-list methods, output
 * parameters. It runs the procedure through DbUtil.ExecuteSP on the inherited connection string
 * and reads the outputs back from the same collection. Those methods share the inherited
 * _ResultID: they clear it, set it from the procedure's result output, and in a finally block
 * write an action-trail entry only when it is positive. Any exception is logged with an error
 * group and level, then rethrown unchanged, so overlapping calls on one instance would share that
 * single _ResultID.
 */
using FENNOLIN.Log;
using System;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib;
using FENNOLIN.Entity.Dir;
using DbType = System.Data.DbType;
using SP_fxsp_Contact_AddrBook_cr = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_AddrBook_cr;
using SP_fxsp_Contact_AddrBook_Dm_cr = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_AddrBook_Dm_cr;
using SP_fxsp_Contact_AddrBook_upd = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_AddrBook_upd;
using SP_fxsp_Contact_AddrBook_Dm_upd = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_AddrBook_Dm_upd;
using SP_fxsp_Contact_AddrBook_rmv = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_AddrBook_rmv;
using SP_fxsp_Contact_cr = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_cr;
using SP_fxsp_Contact_upd = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_upd;
using SP_fxsp_Contact_rmv = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_rmv;
using SP_fxsp_Contact_Group_cr = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_Group_cr;
using SP_fxsp_Contact_Group_upd = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_Group_upd;
using SP_fxsp_Contact_Group_rmv = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_Group_rmv;
using SP_fxsp_Contact_Address_cr = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_Address_cr;
using SP_fxsp_Contact_Address_upd = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_Address_upd;
using SP_fxsp_Contact_Address_del = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_Address_del;
using SP_fxsp_Contact_GroupList_cr = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_GroupList_cr;
using SP_fxsp_Contact_GroupList_rmv = FENNOLIN.DL.Lib.SP.SP_fxsp_Contact_GroupList_rmv;

namespace FENNOLIN.BL.Dir
{
    /// <summary>
    /// The methods below read _UserID, _IPAddr, _ConnStr and _ResultID, which come from BaseBL.
    /// _UserID is the acting user, and the trail entries compare it against the owner carried on
    /// the entity.
    /// </summary>
    public class AddrBookBL : BaseBL, IF.Dir.IAddrBookBL
    {
        /// <summary>
        /// Only forwards the acting user id, caller IP address and connection string to BaseBL.
        /// Nothing here touches the database.
        /// </summary>
        public AddrBookBL(long userID, string ipAddr, DbConnectionString connStr)
            : base(userID, ipAddr, connStr)
        {

        }

        //AddressBook

        public int CreateUserAddrBook(AddrBook obj)
        {
            // Without this reset, a positive _ResultID left by an earlier call on the same
            // instance would make the finally block write a trail entry for a call that failed
            // before the procedure returned.
            _ResultID = 0;
            try
            {
                // A fresh collection is built for every call. The output values are later read
                // from this same instance, by parameter name, after ExecuteSP returns.
                var dpc = new DataParameterCollection();

                // The user id goes in as Int64, but the new address book id comes back as Int32.
                // Address book ids are therefore int in this class, while contact and address ids
                // are long.
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_cr.pUserID, obj.UserID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_cr.pAddrBookName, obj.AddrBookName, DbType.String, 100));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_cr.pAddrBookDesc, obj.Desc, DbType.String, 100));
                // Output parameters start as null and are filled by the procedure: the new address
                // book id and a result code that drives the trail entry.
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_AddrBook_cr.pNewAddrBookID, null, DbType.Int32));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_AddrBook_cr.pResultID, null, DbType.Int32));

                // Runs the procedure synchronously. If it throws, neither output is read and
                // _ResultID stays zero.
                DbUtil.ExecuteSP(SP_fxsp_Contact_AddrBook_cr.SP_Name, dpc, _ConnStr);

                // Convert.ToInt32 on a DBNull value throws InvalidCastException. If the procedure
                // leaves the result code null, the call is treated as a failure: it is logged,
                // rethrown, and no trail entry is written.
                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_AddrBook_cr.pResultID].Value);

                // DBNull.ToString() gives an empty string, so a null new id skips the assignment.
                // AddrBookID then keeps whatever the caller had set, and that value is both logged
                // and returned.
                if (!string.IsNullOrWhiteSpace(dpc[SP_fxsp_Contact_AddrBook_cr.pNewAddrBookID].Value.ToString()))
                {
                    obj.AddrBookID = Convert.ToInt32(dpc[SP_fxsp_Contact_AddrBook_cr.pNewAddrBookID].Value);
                }

            }
            catch (Exception ex)
            {
                // Create failures for address books are logged at INFO; updates below use WARN and
                // deletes CRIT.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AddrBook, ErrorLevel.INFO);
                // A bare throw rethrows the original exception with its stack trace, after the
                // finally block has run.
                throw;
            }
            finally
            {
                // This runs in finally, so it also runs after a rethrown exception. It relies on
                // _ResultID, a member cleared at the start of the method and set only after the
                // procedure returns. If the call fails before that, it stays zero and no trail
                // entry is written.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID,
                            obj.UserID != _UserID ? obj.UserID.ToString() : string.Empty,
                            obj.AddrBookID.ToString(), _IPAddr, new object[] { });
            }

            // The id is also written into obj, so the caller sees it on the entity and as the
            // return value. When no id came back, this returns the caller's own value, often zero
            // for a new object.
            return obj.AddrBookID;
        }

        /// <summary>
        /// Same flow as CreateUserAddrBook, but also sends the domain, visibility, external flag,
        /// connection type, connection string and query expression to the domain procedure.
        /// </summary>
        public int CreateDomainAddrBook(AddrBook obj)
        {
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                // Both the domain id and the user id are sent, so the trail below can still
                // compare obj.UserID against the acting user.
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_cr.pDomainID, obj.DomainID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_cr.pUserID, obj.UserID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_cr.pAddrBookName, obj.AddrBookName, DbType.String, 100));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_cr.pAddrBookDesc, obj.Desc, DbType.String, 100));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_cr.pVisibilityID, obj.VisibilityID, DbType.Int32));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_cr.pIsAddrBookExt, obj.IsAddrBookExt, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_cr.pAddrBookConnTypeID, obj.ConnectionType, DbType.Int32));
                // The connection string and query expression are declared with sizes 1000 and
                // 3000, much larger than the 100 used for name and description.
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_cr.pAddrBookConnStr, obj.ConnectionStringX, DbType.String, 1000));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_cr.pQueryExpr, obj.QueryExpression, DbType.String, 3000));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_AddrBook_Dm_cr.pNewAddrBookID, null, DbType.Int32));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_AddrBook_Dm_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_AddrBook_Dm_cr.SP_Name, dpc, _ConnStr);

                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_AddrBook_Dm_cr.pResultID].Value);

                if (!string.IsNullOrWhiteSpace(dpc[SP_fxsp_Contact_AddrBook_Dm_cr.pNewAddrBookID].Value.ToString()))
                {
                    obj.AddrBookID = Convert.ToInt32(dpc[SP_fxsp_Contact_AddrBook_Dm_cr.pNewAddrBookID].Value);
                }

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AddrBook, ErrorLevel.INFO);
                throw;
            }
            finally
            {
                // The owner's id fills the trail's third field only when it differs from the
                // acting user. For example, _UserID 5 and obj.UserID 9 log "9", while equal ids
                // log an empty string.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID,
                            obj.UserID != _UserID ? obj.UserID.ToString() : string.Empty,
                            obj.AddrBookID.ToString(),
                            _IPAddr, new object[] { });
            }

            return obj.AddrBookID;
        }

        /// <summary>
        /// Keyed by AddrBookID and UserID. There is no id output, so obj is left unchanged and only
        /// the result code decides whether a trail entry is written.
        /// </summary>
        public void UpdateUserAddrBook(AddrBook obj)
        {
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_upd.pAddrBookID, obj.AddrBookID, DbType.Int32));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_upd.pUserID, obj.UserID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_upd.pAddrBookName, obj.AddrBookName, DbType.String, 100));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_upd.pAddrBookDesc, obj.Desc, DbType.String, 100));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_AddrBook_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_AddrBook_upd.SP_Name, dpc, _ConnStr);

                // Convert.ToInt32 throws on a DBNull result here too, so the call then counts as a
                // failure and is rethrown.
                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_AddrBook_upd.pResultID].Value);

            }
            catch (Exception ex)
            {
                // Update failures are logged at WARN, one level above creates.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AddrBook, ErrorLevel.WARN);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID,
                            obj.UserID != _UserID ? obj.UserID.ToString() : string.Empty,
                            obj.AddrBookID.ToString(),
                            _IPAddr, new object[] { });
            }
        }

        /// <summary>
        /// Keyed by AddrBookID and DomainID, and unlike the domain create it sends no UserID. The
        /// trail still compares obj.UserID with _UserID, so whatever UserID the caller left on obj
        /// decides the trail's third field.
        /// </summary>
        public void UpdateDomainAddrBook(AddrBook obj)
        {
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_upd.pAddrBookID, obj.AddrBookID, DbType.Int32));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_upd.pDomainID, obj.DomainID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_upd.pAddrBookName, obj.AddrBookName, DbType.String, 100));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_upd.pAddrBookDesc, obj.Desc, DbType.String, 100));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_upd.pVisibilityID, obj.VisibilityID, DbType.Int32));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_upd.pIsAddrBookExt, obj.IsAddrBookExt, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_upd.pAddrBookConnTypeID, obj.ConnectionType, DbType.Int32));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_upd.pAddrBookConnStr, obj.ConnectionStringX, DbType.String, 1000));
                // Sends the same external-source fields as the create, so every domain update
                // resends them, not just the changed ones.
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_Dm_upd.pQueryExpr, obj.QueryExpression, DbType.String, 3000));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_AddrBook_Dm_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_AddrBook_Dm_upd.SP_Name, dpc, _ConnStr);

                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_AddrBook_Dm_upd.pResultID].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AddrBook, ErrorLevel.WARN);
                throw;
            }
            finally
            {
                // obj.AddrBookID is logged as given by the caller, since this procedure returns no
                // id.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID,
                            obj.UserID != _UserID ? obj.UserID.ToString() : string.Empty,
                            obj.AddrBookID.ToString(),
                            _IPAddr, new object[] { });
            }
        }

        /// <summary>
        /// Takes only the id, so the trail entry has no owner and its third field is always empty.
        /// </summary>
        public void DeleteAddrBook(int addrBookID)
        {
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(SP_fxsp_Contact_AddrBook_rmv.pAddrBookID, addrBookID, DbType.Int32));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_AddrBook_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_AddrBook_rmv.SP_Name, dpc, _ConnStr);

                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_AddrBook_rmv.pResultID].Value);

            }
            catch (Exception ex)
            {
                // Delete failures for address books are logged at CRIT.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AddrBook, ErrorLevel.CRIT);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID, string.Empty,
                            addrBookID.ToString(), _IPAddr, new object[] { });
            }
        }

        //Contact 

        public long CreateContact(Contact obj)
        {
            // Creates a single contact in the address book named by obj.AddrBookID. The book id is
            // widened to Int64 here, although address book ids are Int32 in the methods above.
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pUserID, obj.UserID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pAddrBookID, obj.AddrBookID, DbType.Int64));
                // IsSelfContact and SyncObjectID are sent only on create; UpdateContact below has
                // no parameters for them.
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pIsSelfContact, obj.IsSelfContact, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pDisplayName, obj.DisplayName, DbType.String, 50));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pFirstName, obj.FirstName, DbType.String, 50));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pMiddleName, obj.MiddleName, DbType.String, 50));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pLastName, obj.LastName, DbType.String, 50));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pCompName, obj.CompName, DbType.String, 200));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pIsContactGrpViewOnly, obj.IsContactGrpViewOnly, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pVisibilityID, obj.VisibilityID, DbType.Int32));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pPreferAddressTypeID, obj.PreferAddressTypeID, DbType.Int32));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pSyncObjectID, obj.SyncObjectID, DbType.String, 255));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pIsRRFOn, obj.IsRRFOn, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pIsRRSOn, obj.IsRRSOn, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_cr.pDesc, obj.Desc, DbType.String, 100));
                // The new contact id is Int64, matching the long return type and obj.ContactID.
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_cr.pNewContactID, null, DbType.Int64));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_cr.SP_Name, dpc, _ConnStr);



                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_cr.pResultID].Value);
                // Same blank check as the address book creates: a DBNull id leaves obj.ContactID
                // as the caller set it.
                if (!string.IsNullOrWhiteSpace(dpc[SP_fxsp_Contact_cr.pNewContactID].Value.ToString()))
                {
                    obj.ContactID = Convert.ToInt64(dpc[SP_fxsp_Contact_cr.pNewContactID].Value);
                }

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.INFO);
                throw;
            }
            finally
            {
                // The condition is written the other way round from the address book methods but
                // gives the same result: the owner's id is logged only when it differs from
                // _UserID.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID,
                            _UserID == obj.UserID ? string.Empty : obj.UserID.ToString(),
                            obj.ContactID.ToString(),
                            _IPAddr, new object[] { });
            }

            // Returns the id stored on obj, which is the new id when the procedure supplied one.
            return obj.ContactID;
        }

        /// <summary>
        /// Keyed by ContactID. It sends AddrBookID, but not UserID, IsSelfContact or SyncObjectID.
        /// </summary>
        public void UpdateContact(Contact obj)
        {
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pContactID, obj.ContactID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pDisplayName, obj.DisplayName, DbType.String, 50));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pFirstName, obj.FirstName, DbType.String, 50));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pMiddleName, obj.MiddleName, DbType.String, 50));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pLastName, obj.LastName, DbType.String, 50));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pCompName, obj.CompName, DbType.String, 200));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pIsContactGrpViewOnly, obj.IsContactGrpViewOnly, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pVisibilityID, obj.VisibilityID, DbType.Int32));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pPreferAddressTypeID, obj.PreferAddressTypeID, DbType.Int32));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pIsRRFOn, obj.IsRRFOn, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pIsRRSOn, obj.IsRRSOn, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pDesc, obj.Desc, DbType.String, 100));
                // AddrBookID goes last here, after the descriptive fields. The parameters are
                // matched by name constants, so their order in the collection is not what links
                // them to the procedure.
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_upd.pAddrBookID, obj.AddrBookID, DbType.Int64));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_upd.SP_Name, dpc, _ConnStr);


                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_upd.pResultID].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.WARN);
                throw;
            }
            finally
            {
                // obj.UserID is never sent to the procedure, yet it decides the trail's third
                // field. A caller that leaves it at zero with a nonzero _UserID logs "0".
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID, _UserID == obj.UserID ? string.Empty : obj.UserID.ToString(),
                            obj.ContactID.ToString(),
                            _IPAddr, new object[] { });
            }
        }

        /// <summary>
        /// Contact deletes pass only the id, so the trail entry carries no owner.
        /// </summary>
        public void DeleteContact(long contactID)
        {
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(SP_fxsp_Contact_rmv.pContactID, contactID, DbType.Int64));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_rmv.SP_Name, dpc, _ConnStr);

                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Contact delete failures are logged at CRIT, like address book and address
                // deletes.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.CRIT);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID,
                            string.Empty,
                            contactID.ToString(),
                            _IPAddr, new object[] { });
            }
        }

        //Contact Group

        public long CreateContactGrp(Contact obj)
        {
            // A group is stored through the Contact entity. DisplayName becomes the group name,
            // and the new group id is written into obj.ContactID.
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Group_cr.pAddrBookID, obj.AddrBookID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Group_cr.pUserID, obj.UserID, DbType.Int64));
                // The group name is limited to 50, the same size as the contact display name it is
                // taken from.
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Group_cr.pContactGrpName, obj.DisplayName, DbType.String, 50));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Group_cr.pVisibilityID, obj.VisibilityID, DbType.Int32));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Group_cr.pSyncObjectID, obj.SyncObjectID, DbType.String, 255));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Group_cr.pDesc, obj.Desc, DbType.String, 100));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_Group_cr.pGroupContactID, null, DbType.Int64));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_Group_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_Group_cr.SP_Name, dpc, _ConnStr);

                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_Group_cr.pResultID].Value);
                // A DBNull group id leaves obj.ContactID unchanged, so that value is what gets
                // logged and returned.
                if (!string.IsNullOrWhiteSpace(dpc[SP_fxsp_Contact_Group_cr.pGroupContactID].Value.ToString()))
                {
                    obj.ContactID = Convert.ToInt64(dpc[SP_fxsp_Contact_Group_cr.pGroupContactID].Value);
                }


            }
            catch (Exception ex)
            {
                // Group errors are logged under ErrorGroup.ContactGroup, not ErrorGroup.Contact,
                // even though the entity is a Contact.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactGroup, ErrorLevel.INFO);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID,
                            (_UserID != obj.UserID ? obj.UserID.ToString() : string.Empty),
                            obj.ContactID.ToString(),
                            _IPAddr, new object[] { });
            }

            return obj.ContactID;
        }

        /// <summary>
        /// obj.ContactID is sent as the group's id, so it must hold the id returned by
        /// CreateContactGrp.
        /// </summary>
        public void UpdateContactGrp(Contact obj)
        {
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                // Only the display name, visibility, description and address book are updated;
                // UserID and SyncObjectID are not sent.
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Group_upd.pGroupContactID, obj.ContactID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Group_upd.pAddrBookID, obj.AddrBookID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Group_upd.pDisplayName, obj.DisplayName, DbType.String, 50));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Group_upd.pVisibilityID, obj.VisibilityID, DbType.Int32));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Group_upd.pDesc, obj.Desc, DbType.String, 100));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_Group_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_Group_upd.SP_Name, dpc, _ConnStr);


                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_Group_upd.pResultID].Value);


            }
            catch (Exception ex)
            {
                // Group update failures are logged at WARN.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactGroup, ErrorLevel.WARN);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID,
                            (_UserID != obj.UserID ? obj.UserID.ToString() : string.Empty),
                            obj.ContactID.ToString(),
                            _IPAddr, new object[] { });
            }
        }

        /// <summary>
        /// The parameter is the group's id, the same value that CreateContactGrp returned.
        /// </summary>
        public void DeleteContactGrp(long contactID)
        {
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Group_rmv.pGroupContactID, contactID, DbType.Int64));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_Group_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_Group_rmv.SP_Name, dpc, _ConnStr);

                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_Group_rmv.pResultID].Value);


            }
            catch (Exception ex)
            {
                // Unlike the other deletes, group delete failures are logged at WARN rather than
                // CRIT.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactGroup, ErrorLevel.WARN);
                throw;
            }
            finally
            {
                // The trail has no owner here, so its third field is always empty.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID,
                            string.Empty,
                            contactID.ToString(),
                            _IPAddr, new object[] { });
            }
        }


        //Contact Address

        public long CreateAddress(ContactAddress obj)
        {
            // Adds one address to the contact in obj.ContactID. NOR and NOS feed the inbound and
            // outbound notify flags respectively.
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_cr.pContactID, obj.ContactID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_cr.pAddressTypeID, obj.AddressTypeID, DbType.Int32));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_cr.pIsPrimary, obj.IsPrimary, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_cr.pUseInInboundNotify, obj.NOR, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_cr.pUseInOutboundNotify, obj.NOS, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_cr.pDisplayAddress, obj.DisplayAddress, DbType.String, 255));
                // Both a display form and a canonical form of the address are sent, each up to
                // 255.
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_cr.pCanonicalAddress, obj.CanonicalAddress, DbType.String, 255));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_cr.pIsSync, obj.IsSync, DbType.Boolean));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_Address_cr.pAddressID, null, DbType.Int64));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_Address_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_Address_cr.SP_Name, dpc, _ConnStr);

                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_Address_cr.pResultID].Value);
                // A DBNull address id leaves obj.AddressID as the caller set it.
                if (!string.IsNullOrWhiteSpace(dpc[SP_fxsp_Contact_Address_cr.pAddressID].Value.ToString()))
                {
                    obj.AddressID = Convert.ToInt64(dpc[SP_fxsp_Contact_Address_cr.pAddressID].Value);
                }

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.INFO);
                throw;
            }
            finally
            {
                // The trail's third field is always empty for addresses, whoever the acting user
                // is, because no owner is compared here.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID,
                            string.Empty,
                            obj.AddressID.ToString(),
                            _IPAddr, new object[] { });
            }

            // Returns the new address id, which is also left on obj.AddressID.
            return obj.AddressID;
        }

        /// <summary>
        /// Keyed by AddressID. The owning contact is not sent, so this call cannot change which
        /// contact the address belongs to.
        /// </summary>
        public void UpdateAddress(ContactAddress obj)
        {
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_upd.pAddressID, obj.AddressID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_upd.pIsPrimary, obj.IsPrimary, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_upd.pUseInInboundNotify, obj.NOR, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_upd.pUseInOutboundNotify, obj.NOS, DbType.Boolean));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_upd.pDisplayAddress, obj.DisplayAddress, DbType.String, 255));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_upd.pCanonicalAddress, obj.CanonicalAddress, DbType.String, 255));
                // AddressTypeID is sent last here but third on create. Names, not positions, tie
                // each value to its procedure parameter.
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_upd.pAddressTypeID, obj.AddressTypeID, DbType.Int32));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_Address_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_Address_upd.SP_Name, dpc, _ConnStr);


                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_Address_upd.pResultID].Value);


            }
            catch (Exception ex)
            {
                // Address update failures are logged at WARN.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.WARN);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID,
                            string.Empty,
                            obj.AddressID.ToString(),
                            _IPAddr, new object[] { });
            }
        }

        /// <summary>
        /// Only the address id is sent. The trail records that id with an empty third field.
        /// </summary>
        public void DeleteAddress(long addressID)
        {
            _ResultID = 0;
            try
            {
                var dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(SP_fxsp_Contact_Address_del.pAddressID, addressID, DbType.Int64));
                dpc.Add(new OutputDataParameter(SP_fxsp_Contact_Address_del.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Contact_Address_del.SP_Name, dpc, _ConnStr);

                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Contact_Address_del.pResultID].Value);

            }
            catch (Exception ex)
            {
                // Address delete failures are logged at CRIT.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.CRIT);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr,
                            _ResultID, _UserID,
                            string.Empty,
                            addressID.ToString(),
                            _IPAddr, new object[] { });
            }
        }

        //Group List

        public void CreateGroupList(long contactGrpID, long contactID, long addressID)
        {
            // Links a contact's address to a group by group, contact and address id. It never
            // touches _ResultID and writes no trail entry. No id for the new link is read back, so
            // callers cannot get the id DeleteGroupList needs from this method.
            try
            {
                var dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(SP_fxsp_Contact_GroupList_cr.pGroupContactID, contactGrpID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_GroupList_cr.pContactID, contactID, DbType.Int64));
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_GroupList_cr.pAddressID, addressID, DbType.Int64));

                // No output parameters are added, so success is judged only by the absence of an
                // exception.
                DbUtil.ExecuteSP(SP_fxsp_Contact_GroupList_cr.SP_Name, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                // Failures here are logged at INFO under ContactGroup and then rethrown.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactGroup, ErrorLevel.INFO);
                throw;
            }
        }

        /// <summary>
        /// Takes an int link id, although the group, contact and address ids it links are long. No
        /// trail entry is written for this delete.
        /// </summary>
        public void DeleteGroupList(int grpListID)
        {
            try
            {
                var dpc = new DataParameterCollection();
                // Only the link's own id is sent. Unlike CreateGroupList, the group, contact and
                // address ids are not used here.
                dpc.Add(new InputDataParameter(SP_fxsp_Contact_GroupList_rmv.pGroupListID, grpListID, DbType.Int32));
           
                DbUtil.ExecuteSP(SP_fxsp_Contact_GroupList_rmv.SP_Name, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                // Group-list delete failures are logged at INFO, unlike the CRIT and WARN used by
                // the other deletes.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactGroup, ErrorLevel.INFO);
                throw;
            }
        }


    }
}
