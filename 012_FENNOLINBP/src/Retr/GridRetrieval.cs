/*
 * Supplies the rows behind admin and user grid screens. Each public method first checks the
 * caller's role or delegation setting, then asks one ProviderBL retrieval provider for the rows
 * and returns them as dynamic records or as a queryable. The constructor looks up the caller once
 * and keeps the user id, role and domain that every later check and query relies on. Paged methods
 * write the provider's count, through an out argument, into one shared field that callers read
 * from ItemCount after the call. Setting DelegatorID changes whose contacts the contact-address
 * methods list. A few methods build rows in memory instead, from uploaded CSV bytes, an external
 * address-book source or a contact server reached through the Exch classes picked by a configured
 * version string.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;

using FENNOLIN.Log;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Fax;
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP.Helper;
using FENNOLIN.Secure;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Msg;

namespace FENNOLIN.BP.Retr
{
    /// <summary>
    /// An instance belongs to one user and carries mutable per-call state (_ItemCount,
    /// _DelegatorID). If two requests share one instance, a count or delegator set by one call can
    /// show up in the other. Create one instance per caller and read ItemCount before making the
    /// next call.
    /// </summary>
    public class GridRetrieval : IGridRetrieval
    {
        #region private variable
        /// <summary>
        /// Id of the user passed to the constructor. Methods that work on "my" data use it as the
        /// owner, for example messages, shared documents, replies and route settings. It is also
        /// used to look up the culture passed to the message and action-log searches.
        /// </summary>
        private readonly long _UserID;
        /// <summary>
        /// Role number of the constructing user, read once and never refreshed. SuperAdmin-only
        /// methods reject any role that is not exactly SuperAdmin. Admin methods reject any role
        /// whose number is greater than TenantAdmin's, so every role numbered at or below
        /// TenantAdmin passes. SearchUsrMsgDt branches on RegUser instead.
        /// </summary>
        private readonly int _RoleID;
        /// <summary>
        /// Backing field for ItemCount. Counted methods set it to 0 before calling the provider and
        /// then pass it as the provider's out argument, so it holds only the most recent call's
        /// count. If the provider throws, it keeps 0 or whatever the provider had already written.
        /// Methods that do not touch it leave the previous value in place.
        /// </summary>
        private int _ItemCount = 0;
        /// <summary>
        /// The constructing user's own domain. Only SearchUsrMsgDt and GetActionLogDt use it. The
        /// other domain-scoped methods take domainID as an argument.
        /// </summary>
        private readonly long _DomainID;
        /// <summary>
        /// 0 means no delegator. Any value above 0 makes GetMsgContactAddrDt and
        /// GetSharedContactAddrDt list that user's contacts instead of _UserID's. Once set, it
        /// stays in effect for every later call on this instance until it is set back to 0.
        /// </summary>
        private long _DelegatorID = 0;
        /// <summary>
        /// Assigned only in the constructor. This one connection description is passed to every
        /// provider factory, to the config and user lookups, and to LoggerManager, so all reads and
        /// error logs from one instance use the same database settings.
        /// </summary>
        private DbConnectionString _ConnStr = null;
        #endregion

        #region public property
        /// <summary>
        /// The count the last counted call left behind, for a grid pager to read. Usually this is
        /// whatever the provider wrote to its out argument. SearchUserDt, GetExtDmnABContactDt,
        /// GetExchContactsDt and GetSharedContactAddrDt overwrite it with the number of rows
        /// actually returned: for example, a SearchUserDt call that returns 20 rows leaves 20 here
        /// whatever the provider reported.
        /// </summary>
        public int ItemCount
        {
            get { return _ItemCount; }
        }

        /// <summary>
        /// Write-only. Assign the delegator's user id before calling the contact-address methods
        /// for a delegated send. Assign 0 to go back to the caller's own contacts.
        /// </summary>
        public long DelegatorID
        {
            set { this._DelegatorID = value; }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Fails if the user cannot be loaded. Every later method depends on the role and domain
        /// read here.
        /// </summary>
        public GridRetrieval(long userID)
        {
            // Created first because the user lookup on the next lines already needs it. It is then
            // kept for the life of the instance.
            this._ConnStr = new DbConnectionString(true);

            this._UserID = userID;
            // If the provider returns null for an unknown id, reading RoleID below throws
            // NullReferenceException and no instance is created.
            User userValue = ProviderBL.CreateUsrRetrProvider(this._ConnStr).GetUserByID(userID);

            // Role and domain are copied now. A role or domain change made later in the database
            // is not seen by this instance, so checks can use stale values until a new instance is
            // built.
            this._RoleID = userValue.RoleID;
            this._DomainID = userValue.DomainID;
        }
        #endregion

        /// <summary>
        /// The sort direction as the grid queries take it: "ASC", "DESC", or empty for none.
        /// Not ToString(), which may give one of the service layer's other names (Asc, OrderByDesc).
        /// </summary>
        private static string SortOf(OrderBy orderByType)
        {
            // Every OrderBy value other than NONE and DESC maps to "ASC". For example,
            // OrderBy.NONE gives an empty string, and the provider then receives no direction
            // alongside whatever orderByField was passed.
            return (orderByType == OrderBy.NONE) ? string.Empty : (orderByType == OrderBy.DESC ? "DESC" : "ASC");
        }

        #region for admin
        /// <summary>
        /// SuperAdmin-only list of document stores. values starts as an empty sequence, so a
        /// provider that returns one is passed through, but a rejection never reaches the return.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetDocStoreDt()
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                // The role test sits inside the try so that its GARTEVIOException goes through the
                // first catch. It is logged under DocStoreLog before being rethrown to the caller.
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }
                
                values = ProviderBL.CreateDocRetrProvider(this._ConnStr).GetDocStoreDt();
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.DocStoreLog, ErrorLevel.Error);

                // A plain throw keeps the original exception and stack, so the caller sees the
                // same code (2000001 for a bad role) that was logged.
                throw;
            }
            catch (Exception ex)
            {
                // Any non-GARTEVIOException, such as a database or null error, is not logged here.
                // It is wrapped in a new GARTEVIOException with code 6000008 and the original kept
                // as the inner exception.
                throw new GARTEVIOException(6000008, "Error occurred during retrieving document store!", ex);
            }

            return values;
        }

        /// <summary>
        /// Same SuperAdmin gate and error handling as GetDocStoreDt, but it returns the provider's
        /// IQueryable. The try only covers obtaining the query, so anything thrown later while the
        /// caller enumerates it escapes this handler and is neither logged nor wrapped.
        /// </summary>
        public IQueryable<DocStore> GetDocStoreQueryable()
        {
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }

                return ProviderBL.CreateDocRetrProvider(this._ConnStr).GetDocStoreQueryable();
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.DocStoreLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000008, "Error occurred during retrieving document store!", ex);
            }
        }

        /// <summary>
        /// SuperAdmin-only email mapping rows from the config provider. Rejections and provider
        /// errors are logged under CfgLog; other failures are wrapped with code 6000009.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetEmailMapDt()
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }
                values = ProviderBL.CreateCfgRetrProvider(this._ConnStr).GetEmailMapDt();
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.CfgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000009, "Error occurred during retrieving email mapping!", ex);
            }

            return values;
        }

        /// <summary>
        /// SuperAdmin-only inbound routes. A null, empty or whitespace-only filter gets the full
        /// list from GetInboundRouteList, and any other text goes to FilterInboundRouteList. For
        /// example, "   " lists everything, while "12" is filtered.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetIBRouteDt(string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }

                // One provider instance serves whichever branch runs, so it is created once before
                // the filter test.
                IFaxRetrieval faxRetr = ProviderBL.CreateFaxRetrProvider(this._ConnStr);
                if (String.IsNullOrWhiteSpace(filter))
                {
                    values = faxRetr.GetInboundRouteList();
                }
                else
                {
                    values = faxRetr.FilterInboundRouteList(filter);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000010, "Error occurred during retrieving inbound route!", ex);
            }

            return values;
        }
        
        /// <summary>
        /// Paged inbound route list for SuperAdmin. query and filter go to the provider unchanged,
        /// with no blank-filter switch here, and the provider's tuple is returned as is. ItemCount
        /// is not updated by this method.
        /// </summary>
        public Tuple<int, IEnumerable<IBRoute>> GetIBRoutePage(string query, string filter)
        {
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }
                return ProviderBL.CreateFaxRetrProvider(this._ConnStr).GetInboundRouteListPage(query, filter);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000010, "Error occurred during retrieving inbound route!", ex);
            }
        }

        /// <summary>
        /// SuperAdmin-only outbound route list. The provider call takes no filter, so the rows are
        /// the full list. Failures are logged under OBRouteLog and non-library errors are wrapped
        /// with code 6000011.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetOBRouteDt(string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }

                values = ProviderBL.CreateFaxRetrProvider(this._ConnStr).GetOutboundRouteList();
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.OBRouteLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000011, "Error occurred during retrieving outbound route!", ex);
            }

            return values;
        }

        /// <summary>
        /// SuperAdmin-only attempt rows for the outbound route routeID. The id goes to the provider
        /// unchecked, and an unknown id yields whatever the provider returns for it. Library errors
        /// are logged under RouteLog.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetOBRouteAttemptDt(int routeID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }

                values = ProviderBL.CreateFaxRetrProvider(this._ConnStr).GetOutbountRouteAttemptList(routeID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.RouteLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000012, "Error occurred during retrieving alternative outbound route!", ex);
            }

            return values;
        }

        /// <summary>
        /// SuperAdmin-only network printer rows from the config provider. Library errors are logged
        /// under PrinterLog; other errors are wrapped with code 6000013.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetPrinterDt()
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }
                values = ProviderBL.CreateCfgRetrProvider(this._ConnStr).GetPrinterDt();
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.PrinterLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000013, "Error occurred during retrieving network printer!", ex);
            }

            return values;
        }

        /// <summary>
        /// SuperAdmin-only list of all black-list publications through GetBLPubDt.
        /// GetActiveBlackListPubDt below is open to tenant admins and lists only the active ones.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetBLPublicationDt()
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }

                values = ProviderBL.CreateCfgRetrProvider(this._ConnStr).GetBLPubDt();
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.BLPubLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000014, "Error occurred during retrieving black list publication!", ex);
            }

            return values;
        }

        /// <summary>
        /// SuperAdmin-only DID pool. Unlike the route methods, filter is handed to the provider as
        /// given, even when blank, so the provider decides what a blank filter means.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetDIDPoolDt(string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }
                values = ProviderBL.CreateCfgRetrProvider(this._ConnStr).GetDIDPoolDt(filter);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.DIDLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000050, "Error occurred during retrieving DID pool!", ex);
            }

            return values;
        }

        /// <summary>
        /// First of the tenant-admin methods: every role numbered at or below TenantAdmin passes.
        /// domainID comes from the caller and is passed straight to the provider. Rejections use
        /// code 2000002 and are logged under ConfigLog.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetTrackConfigDt(long domainID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                values = ProviderBL.CreateCfgRetrProvider(this._ConnStr).GetConfigDtByDomain(domainID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ConfigLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000017, "Error occurred during retrieving tracking config!", ex);
            }

            return values;
        }

        /// <summary>
        /// Tracking dictionaries for domainID, behind the tenant-admin gate. Library errors are
        /// logged under DictionaryLog; other errors are wrapped with code 6000018.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetTrackDictionaryDt(long domainID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                values = ProviderBL.CreateCfgRetrProvider(this._ConnStr).GetDictDtByDomain(domainID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.DictionaryLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000018, "Error occurred during retrieving track dictionary!", ex);
            }

            return values;
        }

        /// <summary>
        /// Entries of one tracking dictionary. The argument is named dictValueID but is passed to
        /// GetDictValueDtByDict as the dictionary to list. Failures are logged under DictValueLog.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetTrackDictEntryDt(int dictValueID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                values = ProviderBL.CreateCfgRetrProvider(this._ConnStr).GetDictValueDtByDict(dictValueID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.DictValueLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000019, "Error occurred during retrieving track dictionary entry!", ex);
            }

            return values;
        }

        /// <summary>
        /// Custom dialing rules of one domain, from the fax provider. This is the tenant-admin
        /// counterpart of GetAgentCustomDialRuleDt, which lists rules by agent and is
        /// SuperAdmin-only.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetDomainCustomDialRuleDt(long domainID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                values = ProviderBL.CreateFaxRetrProvider(this._ConnStr).GetCustomDRDtByDomain(domainID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.DRCustomLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000007, "Error occurred during retrieving domain custom dialing rule!", ex);
            }

            return values;
        }

        /// <summary>
        /// Tenant-admin list of active black-list publications. A blank or whitespace filter gets
        /// all active ones, and any other text uses the filtered query. Errors share code 6000014
        /// with GetBLPublicationDt.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetActiveBlackListPubDt(string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                ICfgRetrieval cfgRetr = ProviderBL.CreateCfgRetrProvider(this._ConnStr);
                if(String.IsNullOrWhiteSpace(filter))
                {
                    values = cfgRetr.GetActiveBLPubDt();
                }
                else
                {
                    values = cfgRetr.GetActiveBLPubDtWithFilter(filter);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.BLPubLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000014, "Error occurred during retrieving black list publication!", ex);
            }

            return values;
        }

        /// <summary>
        /// Users of domainID, in the form the black-list subscription screen uses for publication
        /// blPubID. A blank search gets all of them; otherwise the search text is applied by
        /// GetUserDtSubsByBLPubFilter. Errors are logged under UserLog.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUserDtForBLSub(long domainID, long blPubID, string search)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }
                ICfgRetrieval cfgRetr = ProviderBL.CreateCfgRetrProvider(this._ConnStr);
                if (String.IsNullOrWhiteSpace(search))
                {
                    values = cfgRetr.GetUserDtSubsByBLPub(domainID, blPubID);
                }
                else
                { 
                    values = cfgRetr.GetUserDtSubsByBLPubFilter(domainID, blPubID, search);
                }               
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000024, "Error occurred during retrieving user!", ex);
            }

            return values;
        }

        /// <summary>
        /// Active users tied to the calling admin. The admin id is always this instance's _UserID,
        /// so there is no argument to pick another admin.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetActiveUserDtByAdminID()
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }
                IUsrRetrieval usrRetr = ProviderBL.CreateUsrRetrProvider(this._ConnStr);
                values = usrRetr.GetActiveUserDtByAdminID(this._UserID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000024, "Error occurred during retrieving user!", ex);
            }

            return values;
        }
        /// <summary>
        /// All active users of domainID, with the same blank-filter switch as the other list
        /// methods. Failures share the user-retrieval code 6000024.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetAllActiveUserDtByDomain(long domainID, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }
                IUsrRetrieval usrRetr = ProviderBL.CreateUsrRetrProvider(this._ConnStr);
                if (String.IsNullOrWhiteSpace(filter))
                {
                    values = usrRetr.GetAllActiveUserByDomain(domainID);
                }
                else
                {
                    values = usrRetr.SearchAllActiveUserByDomain(domainID, filter);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000024, "Error occurred during retrieving user!", ex);
            }

            return values;
        }

        #endregion

        /// <summary>
        /// Domain-scoped inbound routes, open to tenant admins. A rejected role raises code
        /// 2000001, the code the SuperAdmin checks use, rather than 2000002. A blank filter lists
        /// the whole domain; otherwise FilterInboundRouteListByDomain is used.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetIBRouteDtByDomain(long domainID, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }

                IFaxRetrieval faxRetr = ProviderBL.CreateFaxRetrProvider(this._ConnStr);
                if (String.IsNullOrWhiteSpace(filter))
                {
                    values = faxRetr.GetInboundRouteListByDomain(domainID);
                }
                else
                {
                    values = faxRetr.FilterInboundRouteListByDomain(domainID, filter);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000010, "Error occurred during retrieving inbound route!", ex);
            }

            return values;
        }

        /// <summary>
        /// Fax numbers of domainID, behind the tenant-admin gate and its code 2000001. filter goes
        /// to the provider unchanged. Errors are logged under DIDLog, like the DID pool.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetFaxNumbersDt(long domainID, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }
                values = ProviderBL.CreateCfgRetrProvider(this._ConnStr).GetFaxNumbersDt(domainID, filter);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.DIDLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000051, "Error occurred during retrieving fax numbers!", ex);
            }

            return values;
        }

        /// <summary>
        /// Unpaged user list for a domain. It clears the shared count first, then hands the
        /// provider page 0, size 0 and empty sort field and direction. How those zeros are read is
        /// left to the provider. The count it writes lands in ItemCount.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUserDt(long domainID, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                // Reset before the call so that a provider which throws before writing the out
                // argument leaves 0 instead of the count from the previous call.
                this._ItemCount = 0;
                IUsrRetrieval usrRetr = ProviderBL.CreateUsrRetrProvider(this._ConnStr);
                if (String.IsNullOrWhiteSpace(filter))
                {
                    values = usrRetr.GetUserDtByDomain(domainID, 0, 0, String.Empty, String.Empty, out this._ItemCount);
                }
                else
                {
                    values = usrRetr.SearchUserDtByDomain(domainID, filter, 0, 0, String.Empty, String.Empty, out this._ItemCount);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000024, "Error occurred during retrieving user!", ex);
            }

            return values;
        }

        /// <summary>
        /// Paged and sorted user list. The sort direction is turned into "ASC", "DESC" or empty by
        /// SortOf, while orderByField goes through unchanged. A blank or whitespace filter uses
        /// GetUserDtByDomain; other text uses SearchUserDtByDomain. The total is left in ItemCount.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUserDt(long domainID, string filter, int pageNum, int pageSize, string orderByField, OrderBy orderByType)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                this._ItemCount = 0;
                string orderBy = SortOf(orderByType);

                IUsrRetrieval usrRetr = ProviderBL.CreateUsrRetrProvider(this._ConnStr);
                if (String.IsNullOrWhiteSpace(filter))
                {
                    values = usrRetr.GetUserDtByDomain(domainID, pageNum, pageSize, orderByField, orderBy, out this._ItemCount);
                }
                else
                {
                    values = usrRetr.SearchUserDtByDomain(domainID, filter, pageNum, pageSize, orderByField, orderBy, out this._ItemCount);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000024, "Error occurred during retrieving user!", ex);
            }

            return values;
        }

        /// <summary>
        /// Active users of a domain with the usual blank-filter switch. Failures are wrapped with
        /// code 6000025, not the 6000024 used by the other user lists.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetActiveUserDt(long domainID, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                IUsrRetrieval usrRetr = ProviderBL.CreateUsrRetrProvider(this._ConnStr);
                if (String.IsNullOrWhiteSpace(filter))
                {
                    values = usrRetr.GetActiveUserDtByDomain(domainID);
                }
                else
                {
                    values = usrRetr.SearchActiveUserDtByDomain(domainID, filter);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000025, "Error occurred during retrieving list of active users!", ex);
            }

            return values;
        }

        /// <summary>
        /// User groups of a domain. A blank filter uses GetUserGrpDtByDomain and other text uses
        /// SearchUserGrpDyByDomain. Errors are logged under UserGroupLog.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUserGroupDt(long domainID, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                IUsrRetrieval usrRetr = ProviderBL.CreateUsrRetrProvider(this._ConnStr);
                if (String.IsNullOrWhiteSpace(filter))
                {
                    values = usrRetr.GetUserGrpDtByDomain(domainID);
                }
                else
                {
                    values = usrRetr.SearchUserGrpDyByDomain(domainID, filter);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserGroupLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000021, "Error occurred during retrieving user group!", ex);
            }

            return values;
        }

        /// <summary>
        /// Active user groups only, with the same switch and the same error code 6000021 as
        /// GetUserGroupDt.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetActiveUserGrpDt(long domainID, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                IUsrRetrieval usrRetr = ProviderBL.CreateUsrRetrProvider(this._ConnStr);
                if (String.IsNullOrWhiteSpace(filter))
                {
                    values = usrRetr.GetActiveUserGrpDtByDomain(domainID);
                }
                else
                {
                    values = usrRetr.SearchActiveUserGrpDtByDomain(domainID, filter);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserGroupLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000021, "Error occurred during retrieving user group!", ex);
            }

            return values;
        }

        /// <summary>
        /// Domain address books from the address-book provider, tenant-admin only. Non-library
        /// failures are wrapped with code 6001002.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetDomainAddrBookDt(long domainID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                values = ProviderBL.CreateABRetrProvider(this._ConnStr).GetDomainAddrBookDt(domainID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.AddrBookLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6001002, "Error occurred during retrieving domain address book!", ex);
            }

            return values;
        }

        /// <summary>
        /// Delivery templates of domainID from the config provider. Errors are logged under
        /// TemplateLog.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetTemplateDt(long domainID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                values = ProviderBL.CreateCfgRetrProvider(this._ConnStr).GetTemplateDtByDomain(domainID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.TemplateLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000022, "Error occurred during retrieving delivery template!", ex);
            }

            return values;
        }

        /// <summary>
        /// Admin view of a given user's own addresses. It takes userID from the argument; the
        /// parameterless overload further down uses the caller's id instead.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUserAddressDt(long userID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                values = ProviderBL.CreateABRetrProvider(this._ConnStr).GetSelfAddrDtByUser(userID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.MsgAddrLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6001001, "Error occurred during retrieving address!", ex);
            }

            return values;
        }

        /// <summary>
        /// Admin view of a user's delegation profiles. It runs two checks in order: the caller must
        /// pass the tenant-admin gate, then the target user's USER.DELEGATION.ALLOW setting must
        /// not be "0".
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUserDelgProfileDt(long userID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                // The setting is read for the target userID, not the admin, and trimmed before
                // comparing. Only a trimmed value of exactly "0" blocks the call, so "0 " blocks
                // and "1" or "no" passes. The resulting 3003006 exception is logged under
                // UserDelgLog and rethrown.
                if (Retrieval.GetConfigValue(userID, "USER.DELEGATION.ALLOW", this._ConnStr).Trim().Equals("0"))
                {
                    throw new GARTEVIOException(3003006, "User[{0}] is not allow to do delegation!");
                }
                values = ProviderBL.CreateDelgRetrProvider(this._ConnStr).GetProfileDtByUser(userID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserDelgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6001005, "Error occurred during retrieving delegation profile!", ex);
            }

            return values;
        }

        /// <summary>
        /// Admin list of domain users who could still be made delegatees of userID. Both the role
        /// gate and the target's delegation setting must pass. A blank filter uses
        /// GetUnassignedDelegatee; otherwise SearchUnassignedDelegatee is used.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUnassignedDelegateeDt(long userID, long domainID, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                if (Retrieval.GetConfigValue(userID, "USER.DELEGATION.ALLOW", this._ConnStr).Trim().Equals("0"))
                {
                    throw new GARTEVIOException(3003006, "User[{0}] is not allow to do delegation!");
                }
                IDelgRetrieval delgRetr = ProviderBL.CreateDelgRetrProvider(this._ConnStr);
                if (String.IsNullOrWhiteSpace(filter))
                {
                    values = delgRetr.GetUnassignedDelegatee(domainID, userID);
                }
                else
                {
                    values = delgRetr.SearchUnassignedDelegatee(domainID, userID, filter);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserDelgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000035, "Error occurred during retriving list of unassigned delegatee!", ex);
            }

            return values;
        }

        /// <summary>
        /// Delegatees attached to profile profileID of userID, behind the same two checks as the
        /// other admin delegation methods. Non-library errors are wrapped with code 6000036.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetDelegateeDt(long userID, int profileID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                if (Retrieval.GetConfigValue(userID, "USER.DELEGATION.ALLOW", this._ConnStr).Trim().Equals("0"))
                {
                    throw new GARTEVIOException(3003006, "User[{0}] is not allow to do delegation!");
                }
                values = ProviderBL.CreateDelgRetrProvider(this._ConnStr).GetDelegateeDt(userID, profileID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserDelgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000036, "Error occurred during retriving list of delegatees!", ex);
            }

            return values;
        }

        /// <summary>
        /// Domain document folders, tenant-admin only. Non-library failures are wrapped with code
        /// 7000011.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetDmnDocFolderDt(long domainID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                values = ProviderBL.CreateDocRetrProvider(this._ConnStr).GetDmnDocFolderDtByDomain(domainID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.DmnDocLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(7000011, "Error occurred during retrieving list of domain document folders!", ex);
            }

            return values;
        }

        /// <summary>
        /// Onboarding records of a domain as an IQueryable, behind the tenant-admin gate with code
        /// 2000001. As with GetDocStoreQueryable, only building the query is inside the try; errors
        /// raised while the caller enumerates it are not logged here.
        /// </summary>
        public IQueryable<Onboarding> GetOnboardingDt(long domainID)
        {
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }
                return ProviderBL.CreateOnboardingRetrProvider(this._ConnStr).GetOnboardingDtByDomain(domainID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.OnboardingLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000047, "Error occurred during retrieving onboarding records!", ex);
            }
        }

        #region for domain member
        /// <summary>
        /// Fax channels of agent agentID. Although placed in this region, it requires exactly
        /// SuperAdmin. Errors are logged under ChannelLog.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetChannelDt(int agentID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }

                values = ProviderBL.CreateFaxRetrProvider(this._ConnStr).GetChannelDtByAgent(agentID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ChannelLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000027, "Error occurred during retrieving fax channel!", ex);
            }

            return values;
        }

        /// <summary>
        /// Custom dialing rules of one agent, SuperAdmin-only. Errors share the DRCustomLog group
        /// with the domain version.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetAgentCustomDialRuleDt(int agentID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }

                values = ProviderBL.CreateFaxRetrProvider(this._ConnStr).GetCustomDRDtByAgent(agentID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.DRCustomLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000028, "Error occurred during retrieving agent's dialing rule!", ex);
            }

            return values;
        }

        /// <summary>
        /// Channel groups of an agent, SuperAdmin-only. Non-library errors are wrapped with code
        /// 6000037.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetChannelGroupDt(int agentID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }

                values = ProviderBL.CreateFaxRetrProvider(this._ConnStr).GetChannelGrpDtByAgent(agentID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ChannelGrpLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000037, "Error occurred during retriving fax channel groups!", ex);
            }

            return values;
        }

        /// <summary>
        /// SuperAdmin view of queued messages for one address type. addrTypeID is passed to the
        /// provider unchanged.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetMsgInQueueDt(int addrTypeID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }

                values = ProviderBL.CreateMsgRetrProvider(this._ConnStr).GetMessageInQueue(addrTypeID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.MsgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000038, "Error occurred during retrieving messages in queue!", ex);
            }

            return values;
        }

        /// <summary>
        /// Scheduled messages for one address type. It has the same gate and log group as the queue
        /// view, but its own error code 6000039.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetMsgInScheduleDt(int addrTypeID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }

                values = ProviderBL.CreateMsgRetrProvider(this._ConnStr).GetMessageInSchedule(addrTypeID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.MsgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000039, "Error occurred during retrieving messages in schedule!", ex);
            }

            return values;
        }

        /// <summary>
        /// Tenant-admin search of a domain's messages, paged and sorted. Enum choices are turned
        /// into strings, and the total is returned both through the itemCount argument and in
        /// ItemCount. Each fixX flag travels with its text field to the provider, but the provider
        /// takes them grouped after keywords, so the two orders differ.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> SearchDmnMsgDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType,
                                                                                long domainID, bool inclSubDomain, 
                                                                                string userName, bool fixUserName,
                                                                                string fromDate, string toDate, 
                                                                                string msgNo, bool fixMsgNo,
                                                                                string msgId, bool fixMsgId,
                                                                                string trackValue, bool fixTrackValue,
                                                                                string recpName, bool fixRecpName,
                                                                                string faxAddr, bool fixFaxAddr,
                                                                                string email, bool fixEmail,
                                                                                string localCSID, bool fixLocalCSID,
                                                                                string subject, bool fixSubject,
                                                                                string status, MsgType msgType,
                                                                                YesNoOption isFailed, YesNoOption isHeld,
                                                                                string routingInfo, bool fixRoutingInfo,
                                                                                YesNoOption isPrinted, YesNoOption isSave,
                                                                                string keywords, out int itemCount)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                this._ItemCount = 0;
                // Enum filters become strings. msgType 0 becomes an empty string; otherwise its
                // number is sent as text, so a MsgType member numbered 2 is sent as "2". Each
                // YesNoOption is empty for None and otherwise its number as text. The caller's
                // culture is looked up by user id and passed last.
                values = ProviderBL.CreateMsgRetrProvider(this._ConnStr).SearchDomainMsgDt(domainID, inclSubDomain, 
                                                                                           userName, fixUserName,
                                                                                           fromDate, toDate, 
                                                                                           msgNo, msgId, 
                                                                                           trackValue, recpName, 
                                                                                           faxAddr, email, 
                                                                                           localCSID, subject, 
                                                                                           status, (msgType == 0) ? String.Empty : ((int)msgType).ToString(),
                                                                                           (isFailed == YesNoOption.None) ? String.Empty : ((int)isFailed).ToString(), 
                                                                                           (isHeld == YesNoOption.None) ? String.Empty : ((int)isHeld).ToString(),
                                                                                           routingInfo, keywords,
                                                                                           fixMsgNo, fixMsgId, fixSubject, fixTrackValue,
                                                                                           fixRecpName, fixFaxAddr, fixEmail, fixLocalCSID,
                                                                                           fixRoutingInfo,
                                                                                           (isPrinted == YesNoOption.None) ? String.Empty : ((int)isPrinted).ToString(),
                                                                                           (isSave == YesNoOption.None) ? String.Empty : ((int)isSave).ToString(),
                                                                                           pageNum, pageSize, orderByField,
                                                                                           SortOf(orderByType), out this._ItemCount, UserHelper.GetUserCulture(this._UserID, this._ConnStr));
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.MsgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000040, "Error occurred during searching message!", ex);
            }

            // Only reached when the search succeeded. If it threw, the exception leaves the method
            // and the caller never reads the out value.
            itemCount = this._ItemCount;
            return values;

        }

        /// <summary>
        /// Tenant-admin user-profile search, with three YesNoOption filters. These are sent as
        /// "True"/"False" text rather than numbers, unlike the message searches. ItemCount ends up
        /// as the number of rows returned, not the provider's out value.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> SearchUserDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType,
                                                                             long domainID, bool inclSubDomain,
                                                                             string userName, string displayName, 
                                                                             string firstName, string lastName, 
                                                                             string preferAddr, string compName, 
                                                                             YesNoOption isActive, YesNoOption isSync, YesNoOption isExtAuth)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                this._ItemCount = 0;
                // Convert.ToBoolean on an enum converts its underlying number: 0 gives false,
                // anything else true. So a non-None member numbered 0 is sent as "False" and one
                // numbered 1 or 2 as "True". None is caught first and sent as an empty string.
                values = ProviderBL.CreateUsrRetrProvider(this._ConnStr).SearchUserProfileGrid(domainID, inclSubDomain, 
                                                                                               userName, displayName,
                                                                                               firstName, lastName,
                                                                                               preferAddr, compName, 
                                                                                               (isActive == YesNoOption.None) ? String.Empty : Convert.ToBoolean(isActive).ToString(), 
                                                                                               (isSync == YesNoOption.None) ? String.Empty : Convert.ToBoolean(isSync).ToString(), 
                                                                                               (isExtAuth == YesNoOption.None) ? String.Empty : Convert.ToBoolean(isExtAuth).ToString(),
                                                                                               pageNum, pageSize, orderByField,
                                                                                               SortOf(orderByType), out this._ItemCount);

                // Replaces the provider's count with a full enumeration of the returned sequence.
                // After this, ItemCount equals the rows in hand; for a page of 25 rows it is 25.
                this._ItemCount = values.Count();
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000041, "Error occurred during searching users!", ex);
            }

            return values;

        }

        /// <summary>
        /// Tenant-admin action log, paged and sorted. Besides the filters given, the provider
        /// always receives the caller's culture and the caller's own _DomainID, so no domain
        /// argument is taken. The total lands in ItemCount.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetActionLogDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType,
                                                                               string startDate, string endDate, string actionGrp, 
                                                                               string actionTitle, string searchPriUser, string searchSecUser, int isError)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                this._ItemCount = 0;
                values = ProviderBL.CreateLogRetrProvider(this._ConnStr).GetActionGrid(pageNum, pageSize, orderByField, SortOf(orderByType),
                                                                                                           startDate, endDate, actionGrp, actionTitle, searchPriUser, searchSecUser, isError,
                                                                                                           out this._ItemCount, UserHelper.GetUserCulture(this._UserID, this._ConnStr), this._DomainID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ActionLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000031, "Error occurred during retrieving action log!", ex);
            }

            return values;
        }

        /// <summary>
        /// Tenant-admin error log page. Sorting goes through SortOf and the total goes to
        /// ItemCount. Library errors are logged under the ActionLog group, and other errors are
        /// wrapped with code 6000032.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetErrorLogDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID > (int)Role.TenantAdmin)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                this._ItemCount = 0;
                values = ProviderBL.CreateLogRetrProvider(this._ConnStr).GetErrorGrid(pageNum, pageSize, orderByField, SortOf(orderByType), out this._ItemCount);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ActionLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000032, "Error occurred during retrieving error log!", ex);
            }

            return values;
        }

        /// <summary>
        /// SuperAdmin list of fax agent status rows. Three licence fields in every row are
        /// decrypted in place before the sequence is returned.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetFaxAgentStatusDt()
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (this._RoleID != (int)Role.SuperAdmin)
                {
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                }

                values = ProviderBL.CreateFaxRetrProvider(this._ConnStr).GetAgentStatusDt();

                // Each row must be usable as IDictionary<string, Object>; a row of any other type
                // fails the cast with InvalidCastException, which is wrapped below. The rows are
                // changed in place, so whoever enumerates values sees the decrypted text as long
                // as the provider's sequence hands back the same row objects.
                foreach (dynamic drValue in values)
                {
                    IDictionary<string, Object> toDynamic = (IDictionary<string, Object>)drValue;
                    // Each stored value is turned to text and trimmed before decryption with one
                    // fixed pass phrase. A null field throws NullReferenceException from ToString,
                    // and that ends the whole call with a wrapped error.
                    toDynamic["xLicCode"] = InfoSecure.GARTEVIODecrypt(toDynamic["xLicCode"].ToString().Trim(), "<license-pass-phrase>");
                    toDynamic["xLicStatus"] = InfoSecure.GARTEVIODecrypt(toDynamic["xLicStatus"].ToString().Trim(), "<license-pass-phrase>");
                    toDynamic["xLicEvalInfo"] = InfoSecure.GARTEVIODecrypt(toDynamic["xLicEvalInfo"].ToString().Trim(), "<license-pass-phrase>");
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.MsgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000040, "Error occurred during searching message!", ex);
            }

            return values;
        }

        /// <summary>
        /// Messages in one of the caller's folders. There is no role test: any user may call it,
        /// and the provider always receives this instance's _UserID as owner. quickSearch and the
        /// sort arguments go through, with the total in ItemCount.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUserMsgDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, int folderID, string quickSearch)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;
                values = ProviderBL.CreateMsgRetrProvider(this._ConnStr).GetUserMsgDt(this._UserID, folderID, quickSearch,
                                                                                      pageNum, pageSize, orderByField, SortOf(orderByType), out this._ItemCount);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.MsgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002004, "Error occurred during retrieving message!", ex);
            }

            return values;
        }

        /// <summary>
        /// Quick search across the caller's messages, without a folder. It uses the same owner,
        /// paging and sorting as GetUserMsgDt and the same error code 6002004.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUserSearchMsgDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, string quickSearch)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;
                values = ProviderBL.CreateMsgRetrProvider(this._ConnStr).GetUserSearchMsgDt(this._UserID, quickSearch,
                                                                                            pageNum, pageSize, orderByField, SortOf(orderByType), out this._ItemCount);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.MsgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002004, "Error occurred during retrieving message!", ex);
            }

            return values;
        }

        /// <summary>
        /// Approval grid for the caller. The ApprovalFilter enum is passed as its number, and
        /// errors are logged under AppLog.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetApprovalMsgDt(ApprovalFilter appFilter, string quickSearch, int pageNum, int pageSize, string orderByField, OrderBy orderByType)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;
                values = ProviderBL.CreateMsgRetrProvider(this._ConnStr).GetApprovalGrid(this._UserID, (int)appFilter, quickSearch,
                                                                                         pageNum, pageSize, orderByField, SortOf(orderByType), out this._ItemCount);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.AppLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002004, "Error occurred during retrieving message!", ex);
            }

            return values;
        }

        /// <summary>
        /// History rows for one message. There is no role test, and msgID goes to the provider as
        /// given. Library errors are logged under PBXLog; other errors are wrapped with code
        /// 6002026.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetMsgHistory(long msgID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                values = ProviderBL.CreateMsgRetrProvider(this._ConnStr).GetMsgHistory(msgID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.PBXLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002026, "Error occurred during retriving message history!", ex);
            }

            return values;
        }

        /// <summary>
        /// Delegation action trail of one message, from the delegation provider, with no role test.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetDelgActionTrail(long msgID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                values = ProviderBL.CreateDelgRetrProvider(this._ConnStr).GetDelgActionTrail(msgID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserDelgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002027, "Error occurred during retriving delegation's action trail!", ex);
            }

            return values;
        }

        /// <summary>
        /// Content rows of one transaction id. Library errors are logged under EMailLog.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetMessageContent(long xsactID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                values = ProviderBL.CreateMsgRetrProvider(this._ConnStr).GetMessageContent(xsactID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.EMailLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002032, "Error occurred during retrieving message content!", ex);
            }

            return values;
        }

        /// <summary>
        /// Reply grid for the caller. Unlike the other paged methods, orderByType arrives already
        /// as a string and is passed unchanged, and the count goes only to the out argument, not
        /// ItemCount.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUserReplyGrid(int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount)
        {
            // Set first so the out argument is assigned even when the provider fails early.
            itemCount = 0;
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                IMsgRetrieval msgRetr = ProviderBL.CreateMsgRetrProvider(this._ConnStr);
                values = msgRetr.GetReplyGrid(this._UserID, pageNum, pageSize, orderByField, orderByType, out itemCount);
            }
            catch (GARTEVIOException) { }
            catch (Exception)
            {
                throw;
            }

            return values;
        }

        /// <summary>
        /// Fax addresses for a broadcast, read from the source named by addrBookID. The argument
        /// must look like "id|type"; the type number selects the source: the database, an external
        /// reader, the Exch contact classes, or uploaded CSV bytes.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetFaxAddrDt(string addrBookID, string filter, List<byte[]> csvBytes)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                // The argument must contain at least one '|'. For example, "15|3" gives the id
                // "15" and the type 3. Without a '|', parts[1] throws IndexOutOfRangeException,
                // and a non-numeric type makes Convert.ToInt32 throw FormatException. Both are
                // logged and rethrown.
                string[] parts = addrBookID.Split(new char[] { '|' });
                string add_bookID = parts[0].Trim();
                int add_bookType = Convert.ToInt32(parts[1].Trim());

                // A type number with no matching case leaves values as the empty sequence and
                // returns it without error.
                switch (add_bookType)
                {
                    case (int)AddrBookType.DOMAIN:
                    case (int)AddrBookType.PERSONAL:
                    case (int)AddrBookType.SQL:
                        {
                            IABRetrieval abRetr = ProviderBL.CreateABRetrProvider(this._ConnStr);
                            // For PERSONAL the id part is ignored: the caller's shared contacts
                            // are returned. DOMAIN and SQL both read the book whose id is the
                            // number before '|', which must parse as an int.
                            if (add_bookType == (int)AddrBookType.PERSONAL)
                            {
                                values = abRetr.GetSharedContactFaxAddrDtByUser(this._UserID);
                            }
                            else
                            {
                                values = abRetr.GetFaxAddrDtByAddrBook(Convert.ToInt32(add_bookID));
                            }

                            break;
                        }
                    // LDAP and CSV_FILE books are not queried by id directly. The book definition
                    // is loaded, then the external reader runs as the caller's user name with the
                    // filter and the flag true, where GetExtDmnABContactDt passes false and a type
                    // filter.
                    case (int)AddrBookType.LDAP:
                    case (int)AddrBookType.CSV_FILE:
                        {
                            AddrBook addrVal = ProviderBL.CreateABRetrProvider(this._ConnStr).GetDomainAddrBookByID(Convert.ToInt32(add_bookID));
                            User userVal = Retrieval.GetUserByID(this._UserID, this._ConnStr);

                            DataTable dtValue = UserHelper.ReadExtSourceData(this._UserID, addrVal, userVal.UserName, filter, true, 0, this._ConnStr);
                            // The external reader's result is returned as DataRow objects from
                            // DataTable.AsEnumerable, not as dictionaries.
                            values = dtValue.AsEnumerable();
                        }
                        break;
                    case (int)AddrBookType.EXCHANGE:
                        {
                            // Goes through the private overload with getFaxAddrOnly true and no
                            // type filter. The id part is used as the folder id, and ItemCount is
                            // not updated on this path.
                            values = GetExchContactsDt(add_bookID, true, 0);
                        }
                        break;
                    case (int)AddrBookType.CSV:
                        {
                            // For uploaded CSV content, the filter argument is reused as the CSV
                            // format passed to the reader, and the byte list holds one entry per
                            // file.
                            values = GetBroadcastCSV(filter, csvBytes);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // This method catches every exception type the same way: it logs under AddrBookLog
                // and rethrows the original, so callers see raw exceptions, not wrapped
                // GARTEVIOException codes.
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.AddrBookLog, ErrorLevel.Error);

                throw;
            }
            return values;
        }
        
        /// <summary>
        /// Builds one table from several uploaded CSV files. The columns are the three fixed
        /// contact columns, then one column per tracking config shown to the user, then xSeq. Rows
        /// from all files are appended in order, and xSeq numbers them across files.
        /// </summary>
        private IEnumerable<dynamic> GetBroadcastCSV(string csvFormat, List<byte[]> csvByteList)
        {
            //create datatable
            DataTable dtAddrValue = new DataTable();
            dtAddrValue.Columns.Add("xCompanyName");
            dtAddrValue.Columns.Add("xDisplayName");
            dtAddrValue.Columns.Add("xDisplayAddress");

            // get list of track config which show in broadcast
            IEnumerable<TrackRec> configValues = ProviderBL.CreateCfgRetrProvider(this._ConnStr).GetConfigListByUser(this._UserID);
            // Each tracking column is named by its DisplayLabel and tagged with a "ConfigID"
            // extended property carrying TrackCfgID. Two configs with the same label would make
            // Columns.Add throw DuplicateNameException.
            foreach (TrackRec trackValue in configValues)
            {
                // add column into datatable define above
                dtAddrValue.Columns.Add(trackValue.DisplayLabel);
                // add default attribute+value
                dtAddrValue.Columns[trackValue.DisplayLabel].ExtendedProperties.Add("ConfigID", trackValue.TrackCfgID);
            }

            // add auto increment column to datatable
            dtAddrValue.Columns.Add("xSeq", typeof(int));
            // xSeq is added last and filled by the table itself. Seed 1 and step 1 number appended
            // rows 1, 2, 3 and onward, without restarting for each file.
            dtAddrValue.Columns["xSeq"].AutoIncrement = true;
            dtAddrValue.Columns["xSeq"].AutoIncrementSeed = 1;
            dtAddrValue.Columns["xSeq"].AutoIncrementStep = 1;

            // Only a second reference to the same DataTable, not a copy. The reader is given the
            // table being filled, with its full column layout.
            DataTable dtValue = dtAddrValue;

            // process each csv file of bunch of file
            foreach (byte[] csvByte in csvByteList)
            {
                // Each file's bytes are written to a temporary file because the CSV reader takes a
                // path.
                string tempCsvFile = Importer.SaveCSVImportToTemp(csvByte);
                
                // The second constructor argument is passed as false, and csvFormat is the filter
                // text from GetFaxAddrDt. An exception from reading a file ends the loop, and that
                // file's temporary copy is not deleted.
                DataTable firstValue = (new FENNOLIN.EA.ES.CSV(tempCsvFile, false, csvFormat)).ReadDataSource(dtValue);
                if (firstValue.Rows.Count > 0)
                {
                    foreach (DataRow drFirstValue in firstValue.Rows)
                    {
                        DataRow newValue = dtAddrValue.NewRow();
                        // Copies by position and stops before the last column, so xSeq is never
                        // written and keeps its auto value. With two tracking configs there are
                        // six columns: indexes 0 to 4 are copied and 5 is xSeq.
                        for (int index = 0; index < dtAddrValue.Columns.Count - 1; index++)
                        {
                            // Stops early when the reader returned fewer columns. With four
                            // returned columns, indexes 0 to 3 are copied, index 4 breaks the
                            // loop, and the remaining cells stay empty.
                            if (firstValue.Columns.Count - 1 < index) break;
                            newValue[index] = drFirstValue[index];
                        }

                        dtAddrValue.Rows.Add(newValue);
                    }
                }
                
                // Deletion failures are ignored so that a locked or missing temporary file does
                // not discard rows already read.
                try
                {
                    System.IO.File.Delete(tempCsvFile);
                }
                catch (Exception) { }
            }
            // Like the other in-memory sources, the result is DataRow objects, not dictionaries.
            return dtAddrValue.AsEnumerable();
        }

        /// <summary>
        /// One page of contacts in address book addrBookID, filtered, with the sort built by SortOf
        /// and the total in ItemCount. It has no role test.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetAddrBookContactDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, int addrBookID, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;
                values = ProviderBL.CreateABRetrProvider(this._ConnStr).GetContactGrid(addrBookID, filter,
                                                                                       pageNum, pageSize, orderByField,
                                                                                       SortOf(orderByType),
                                                                                       out this._ItemCount);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.AddrBookLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002018, "Error occurred during retrieving contact!", ex);
            }

            return values;
        }

        /// <summary>
        /// Members of one contact group. Library errors are logged under ContactGrpLog; other
        /// failures share code 6002018 with the other contact reads.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetGroupContactDt(long grpID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                values = ProviderBL.CreateABRetrProvider(this._ConnStr).GetContactGrpDtByID(grpID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ContactGrpLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002018, "Error occurred during retrieving contact!", ex);
            }

            return values;
        }

        /// <summary>
        /// Paged grid of contacts shared with the caller, owned by _UserID, with the total in
        /// ItemCount.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetSharedContactDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;
                values = ProviderBL.CreateABRetrProvider(this._ConnStr).GetSharedContactGrid(this._UserID, filter,
                                                                                             pageNum, pageSize, orderByField, SortOf(orderByType),
                                                                                             out this._ItemCount);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ContactLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002028, "Error occurred during retrieving shared contacts!", ex);
            }

            return values;
        }

        /// <summary>
        /// Contacts from an external domain address book, read through UserHelper and reshaped into
        /// one dictionary per row, keyed by column name. ItemCount is set to the number of rows.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetExtDmnABContactDt(int addrBookID, string filter, int filterAddrType)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;

                AddrBook addrVal = ProviderBL.CreateABRetrProvider(this._ConnStr).GetDomainAddrBookByID(addrBookID);
                // An unknown book id raises a bare Exception. The second catch turns it into a
                // GARTEVIOException with code 6002018, and it is not logged.
                if (addrVal == null) throw new Exception();

                User userVal = Retrieval.GetUserByID(this._UserID, this._ConnStr);

                DataTable dtValue = UserHelper.ReadExtSourceData(this._UserID, addrVal, userVal.UserName, filter, false, filterAddrType, this._ConnStr);
                // The Select is deferred. Each enumeration builds a fresh dictionary for every
                // row, mapping each column name to its cell value, and this happens once for Count
                // below and again for the caller.
                values = dtValue.Rows.OfType<DataRow>().Select(row => dtValue.Columns.OfType<DataColumn>().ToDictionary(col => col.ColumnName, col => row[col] ?? null));

                // Counting enumerates the projected rows once, so ItemCount equals the number of
                // DataRows read, for example 0 when the filter matches nothing.
                this._ItemCount = (values != null) ? values.Count() : 0;
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ContactLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002018, "Error occurred during retrieving contact!", ex);
            }

            return values;
        }

        /// <summary>
        /// Paged contacts of an internal domain book. It makes the same provider call as
        /// GetAddrBookContactDt, with the search text as the filter.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetIntDmnABContactDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, int addrBookID, string searchStr)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;
                values = ProviderBL.CreateABRetrProvider(this._ConnStr).GetContactGrid(addrBookID, searchStr,
                                                                                       pageNum, pageSize, orderByField, 
                                                                                       SortOf(orderByType), 
                                                                                       out this._ItemCount);

            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ContactLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002018, "Error occurred during retrieving contact!", ex);
            }

            return values;
        }

        /// <summary>
        /// Public entry for browsing a contact folder. It reads all contacts, not only fax
        /// addresses, optionally limited by address type. It has no try of its own because the
        /// private overload already logs or wraps its errors.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetExchContactsDt(string exchFolderID, int filterAddrType)
        {
            this._ItemCount = 0;
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();                   
            values = GetExchContactsDt(exchFolderID, false, filterAddrType);                

            // Sets ItemCount to the number of DataRows built for the folder.
            this._ItemCount = (values != null) ? values.Count() : 0;
            return values;
        }

        /// <summary>
        /// Reads one contact folder from the server described by the caller's domain external
        /// profile, into a fixed-layout table. The two receipt flags default to false and xSeq
        /// numbers the rows from 1.
        /// </summary>
        private System.Collections.Generic.IEnumerable<dynamic> GetExchContactsDt(string exchFolderID, bool getFaxAddrOnly, int filterAddrType)
        {
            System.Data.DataTable tbValue = new DataTable();
            tbValue.Columns.Add("xDisplayName");
            tbValue.Columns.Add("xFirstName");
            tbValue.Columns.Add("xMiddleName");
            tbValue.Columns.Add("xLastName");
            tbValue.Columns.Add("xCompanyName");
            tbValue.Columns.Add("xAddressTypeID", typeof(int));
            tbValue.Columns.Add("xAddress");
            tbValue.Columns.Add("xNotifyAddress");
            tbValue.Columns.Add("xIsRRSOn", typeof(Boolean));
            tbValue.Columns.Add("xIsRRFOn", typeof(Boolean));
            tbValue.Columns.Add("xCanonicalAddress");
            tbValue.Columns.Add("xDisplayAddress");
            tbValue.Columns.Add("xSeq", typeof(int));
            tbValue.Columns["xSeq"].AutoIncrement = true;
            tbValue.Columns["xSeq"].AutoIncrementSeed = 1;
            tbValue.Columns["xSeq"].AutoIncrementStep = 1;

            tbValue.Columns["xIsRRSOn"].DefaultValue = false;
            tbValue.Columns["xIsRRFOn"].DefaultValue = false;

            // read data
            try
            {
                // The configured attachment format is read now and passed to BindECListToDt along
                // with the contacts.
                string exportFld = Retrieval.GetConfigValue(this._UserID, "RENDER.EMAIL.ATTACHMENT.FORMAT", this._ConnStr);
                User userValue = Retrieval.GetUserByID(this._UserID, this._ConnStr);
                // The external profile is looked up using the caller's domain id. If none is
                // found, a bare Exception is thrown, and below it is wrapped with code 6002029.
                ExtProfile extValue = ProviderBL.CreateCfgRetrProvider(this._ConnStr).GetExtProfileByID(userValue.DomainID);
                if (extValue == null) throw new Exception();

                // Domain, user name and password for the server come from the caller's general
                // settings, each looked up by key through UserHelper.LookupUserConfig.
                List<UserConfig> domainConfigValues = ProviderBL.CreateUsrRetrProvider(this._ConnStr).GetGeneralSetting(this._UserID);
                String exchDomain = UserHelper.LookupUserConfig(domainConfigValues, "USER.EXCHANGE.DOMAIN");
                String exchUserName = UserHelper.LookupUserConfig(domainConfigValues, "USER.EXCHANGE.USERNAME");
                String exchPassword = UserHelper.LookupUserConfig(domainConfigValues, "USER.EXCHANGE.PASSWORD");

                List<FENNOLIN.EA.Exch.ExchContact> exchContacts = new List<EA.Exch.ExchContact>();
                // The version string is trimmed and compared exactly. "2003" uses the WebDAV
                // search classes, "2007" uses Exch2007WS, and every other value goes to ExchWS
                // with a version chosen below.
                if (extValue.ExchangeVersion.Trim().Equals("2003"))
                {
                    FENNOLIN.EA.Exch._2003.ExchangeSearch exchSearch = new EA.Exch._2003.ExchangeSearch(new EA.Exch._2003.WebDAVConnection(extValue.ExchangeServer, exchDomain, exchUserName, exchPassword, extValue.FBAEnabled.Value));
                    exchContacts = exchSearch.SearchExchByAddrBook(exchFolderID);
                }
                else if (extValue.ExchangeVersion.Trim().Equals("2007"))
                {
                    FENNOLIN.EA.Exch._2007.Exch2007WS extSource = new FENNOLIN.EA.Exch._2007.Exch2007WS(extValue.ExchangeServer, exchDomain, exchUserName, exchPassword);
                    exchContacts = extSource.GetExchContactListByFolder(exchFolderID);
                }
                else
                {
                    // _2010 is the fallback. "2007SP1", "2013" and "O365" select their own
                    // version, and any other text, including an empty one, stays _2010. The two
                    // empty strings passed to ExchWS are fixed for every call.
                    FENNOLIN.EA.ExtSource.Exch._2010.ExchVersion exchVersion = FENNOLIN.EA.ExtSource.Exch._2010.ExchVersion._2010;
                    if (extValue.ExchangeVersion.Trim().Equals("2007SP1"))
                    {
                        exchVersion = FENNOLIN.EA.ExtSource.Exch._2010.ExchVersion._2007SP1;
                    }
                    else if (extValue.ExchangeVersion.Trim().Equals("2013"))
                    {
                        exchVersion = FENNOLIN.EA.ExtSource.Exch._2010.ExchVersion._2013;
                    }
                    else if (extValue.ExchangeVersion.Trim().Equals("O365"))
                    {
                        exchVersion = FENNOLIN.EA.ExtSource.Exch._2010.ExchVersion._Office365; 
                    }

                    FENNOLIN.EA.ExtSource.Exch._2010.ExchWS extSource = new FENNOLIN.EA.ExtSource.Exch._2010.ExchWS(extValue.ExchangeServer, exchDomain, exchUserName, exchPassword, exchVersion, String.Empty, String.Empty);
                    exchContacts = extSource.GetExchContactListByFolder(exchFolderID);
                }
                
                // Replaces tbValue with the table BindECListToDt returns. getFaxAddrOnly and
                // filterAddrType are applied there, not here.
                tbValue = UserHelper.BindECListToDt(tbValue, exchContacts, exportFld, getFaxAddrOnly, filterAddrType);

            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ContactLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002029, "Error occurred during retrieving exchange contacts!", ex);
            }

            // Returns DataRow objects, as in the CSV and external-reader paths.
            return tbValue.AsEnumerable();
        }

        /// <summary>
        /// One page of message-contact addresses, for the delegator when DelegatorID was set above
        /// 0, otherwise for the caller. Sorting goes through SortOf and the total lands in
        /// ItemCount.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetMsgContactAddrDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, int addrBookID, string filter, int filterAddrType)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;
                values = ProviderBL.CreateABRetrProvider(this._ConnStr).GetMsgContactDt(this._DelegatorID > 0 ? this._DelegatorID : this._UserID, 
                                                                                        addrBookID, filter, filterAddrType, pageNum, pageSize, orderByField,
                                                                                        SortOf(orderByType), out this._ItemCount);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.MsgAddrLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6001001, "Error occurred during retrieving address!", ex);
            }

            return values;
        }

        /// <summary>
        /// Shared contact addresses of the delegator or, when none is set, of the caller.
        /// filterAddrType 0 uses the unfiltered overload, and any other value is passed as the type
        /// filter. ItemCount is the number of rows.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetSharedContactAddrDt(int filterAddrType)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;
                IABRetrieval abRetr = ProviderBL.CreateABRetrProvider(this._ConnStr);
                if(filterAddrType == 0)
                {
                    values = abRetr.GetSharedContactAddrDtByUser(this._DelegatorID > 0 ? this._DelegatorID : this._UserID);
                }
                else
                {
                    values = abRetr.GetSharedContactAddrDtByUser(this._DelegatorID > 0 ? this._DelegatorID : this._UserID, filterAddrType);
                }

                this._ItemCount = (values != null) ? values.Count() : 0;
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.MsgAddrLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6001001, "Error occurred during retrieving address!", ex);
            }

            return values;
        }

        /// <summary>
        /// Convenience overload with no address-type filter; 0 selects the unfiltered path.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetExtDmnABContactDt(int addrBookID, string filter)
        {
            return GetExtDmnABContactDt(addrBookID, filter, 0);
        }

        /// <summary>
        /// Same as calling GetExchContactsDt with filterAddrType 0. ItemCount is set by that call.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetExchContactsDt(string exchFolderID)
        {
            return GetExchContactsDt(exchFolderID, 0);
        }

        /// <summary>
        /// Paged contact addresses with no address-type filter.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetMsgContactAddrDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, int addrBookID, string filter)
        {
            return GetMsgContactAddrDt(pageNum, pageSize, orderByField, orderByType, addrBookID, filter, 0);
        }

        /// <summary>
        /// Shared contact addresses with no type filter, for the delegator if one is set.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetSharedContactAddrDt()
        {
            return GetSharedContactAddrDt(0);
        }
        
        /// <summary>
        /// One page of documents in folder folderID. Neither the caller's id nor a role is passed,
        /// so the listing depends only on the folder and filter. The total goes to ItemCount.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetDocumentDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, int folderID, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;
                
                values = ProviderBL.CreateDocRetrProvider(this._ConnStr).GetUserDocGrid(pageNum, pageSize, orderByField, SortOf(orderByType),
                                                                                        folderID, filter, out this._ItemCount);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.DocMgrLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(7000010, "Error occurred during retrieving list of documents!", ex);
            }

            return values;
        }

        /// <summary>
        /// Paged documents shared with the caller, whose _UserID is passed as the owner.
        /// Non-library errors are wrapped with code 6002010.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetSharedDocumentDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;

                values = ProviderBL.CreateDocRetrProvider(this._ConnStr).GetSharedDocGrid(pageNum, pageSize, orderByField, SortOf(orderByType),
                                                                                        this._UserID, filter, out this._ItemCount);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.DocMgrLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002010, "Error occurred during retrieving list of shared documents!", ex);
            }
            
            return values;
        }

        /// <summary>
        /// The caller's own addresses. It is the self-service twin of the admin overload and has no
        /// role test.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUserAddressDt()
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                values = ProviderBL.CreateABRetrProvider(this._ConnStr).GetSelfAddrDtByUser(this._UserID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.MsgAddrLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6001001, "Error occurred during retrieving address!", ex);
            }

            return values;
        }

        /// <summary>
        /// The caller's own delegation profiles. It runs only the USER.DELEGATION.ALLOW check, on
        /// the caller's own setting, where "0" after trimming blocks.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUserDelgProfileDt()
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (Retrieval.GetConfigValue(this._UserID, "USER.DELEGATION.ALLOW", this._ConnStr).Trim().Equals("0"))
                {
                    throw new GARTEVIOException(3003006, "User[{0}] is not allow to do delegation!");
                }
                values = ProviderBL.CreateDelgRetrProvider(this._ConnStr).GetProfileDtByUser(this._UserID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserDelgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6001005, "Error occurred during retrieving delegation profile!", ex);
            }

            return values;
        }

        /// <summary>
        /// Candidate delegatees for the caller in domainID. It runs the caller's delegation check,
        /// then uses the same blank-filter switch as the admin version with _UserID as the
        /// delegator.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetUnassignedDelegateeDt(long domainID, string filter)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (Retrieval.GetConfigValue(this._UserID, "USER.DELEGATION.ALLOW", this._ConnStr).Trim().Equals("0"))
                {
                    throw new GARTEVIOException(3003006, "User[{0}] is not allow to do delegation!");
                }
                IDelgRetrieval delgRetr = ProviderBL.CreateDelgRetrProvider(this._ConnStr);
                if (String.IsNullOrWhiteSpace(filter))
                {
                    values = delgRetr.GetUnassignedDelegatee(domainID, this._UserID);
                }
                else
                {
                    values = delgRetr.SearchUnassignedDelegatee(domainID, this._UserID, filter);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserDelgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000035, "Error occurred during retriving list of unassigned delegatee!", ex);
            }

            return values;
        }

        /// <summary>
        /// Delegatees of one of the caller's own profiles, after the caller's delegation check.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetDelegateeDt(int profileID)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                if (Retrieval.GetConfigValue(this._UserID, "USER.DELEGATION.ALLOW", this._ConnStr).Trim().Equals("0"))
                {
                    throw new GARTEVIOException(3003006, "User[{0}] is not allow to do delegation!");
                }
                values = ProviderBL.CreateDelgRetrProvider(this._ConnStr).GetDelegateeDt(this._UserID, profileID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.UserDelgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000036, "Error occurred during retriving list of delegatees!", ex);
            }

            return values;
        }

        /// <summary>
        /// The caller's route settings from the user provider. Library errors are logged under
        /// FaxLog.
        /// </summary>
        public IEnumerable<dynamic> GetUserRouteSetting()
        {
            IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                values = ProviderBL.CreateUsrRetrProvider(this._ConnStr).GetRouteSetting(this._UserID);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002030, "Error occurred during retrieving user's route setting!", ex);
            }

            return values;
        }

        /// <summary>
        /// Message search for any caller, with the same string conversions as SearchDmnMsgDt, but
        /// the scope depends on the role. It returns no out count; the total is left in ItemCount.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> SearchUsrMsgDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType,
                                                                               bool searchDomain, string userName, bool fixUserName,
                                                                               string fromDate, string toDate,
                                                                               string msgNo, bool fixMsgNo,
                                                                               string trackValue, bool fixTrackValue,
                                                                               string recpName, bool fixRecpName,
                                                                               string faxAddr, bool fixFaxAddr,
                                                                               string email, bool fixEmail,
                                                                               string localCSID, bool fixLocalCSID,
                                                                               string subject, bool fixSubject,
                                                                               string status, MsgType msgType,
                                                                               YesNoOption isFailed, YesNoOption isHeld,
                                                                               string routingInfo, bool fixRoutingInfo,
                                                                               YesNoOption isPrinted, YesNoOption isSave,
                                                                               string keywords, string msgId, bool fixMsgId)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;
                

                IMsgRetrieval msgRetr = ProviderBL.CreateMsgRetrProvider(this._ConnStr);
                // Any role other than RegUser searches the caller's own _DomainID, with
                // searchDomain as the include-subdomain flag and userName applied. A RegUser
                // always searches only its own messages through SearchUserMsgDt, which takes no
                // user name or domain flag.
                if (this._RoleID != (int)Role.RegUser)
                {
                    values = msgRetr.SearchDomainMsgDt(this._DomainID, searchDomain, userName, fixUserName,
                                                       fromDate, toDate,
                                                       msgNo, msgId,
                                                       trackValue, recpName,
                                                       faxAddr, email,
                                                       localCSID, subject,
                                                       status, (msgType == 0) ? String.Empty : ((int)msgType).ToString(),
                                                       (isFailed == YesNoOption.None) ? String.Empty : ((int)isFailed).ToString(),
                                                       (isHeld == YesNoOption.None) ? String.Empty : ((int)isHeld).ToString(),
                                                       routingInfo, keywords,
                                                       fixMsgNo, fixMsgId, fixSubject, fixTrackValue,
                                                       fixRecpName, fixFaxAddr, fixEmail, fixLocalCSID,
                                                       fixRoutingInfo,
                                                       (isPrinted == YesNoOption.None) ? String.Empty : ((int)isPrinted).ToString(),
                                                       (isSave == YesNoOption.None) ? String.Empty : ((int)isSave).ToString(),
                                                       pageNum, pageSize, orderByField,
                                                       SortOf(orderByType), out this._ItemCount, UserHelper.GetUserCulture(this._UserID, this._ConnStr));
                }
                else
                {
                    // Owner is always _UserID, so a regular user cannot reach another user's
                    // messages through these arguments.
                    values = msgRetr.SearchUserMsgDt(this._UserID,
                                                     fromDate, toDate,
                                                     msgNo, msgId,
                                                     trackValue, recpName,
                                                     faxAddr, email,
                                                     localCSID, subject,
                                                     status, (msgType == 0) ? String.Empty : ((int)msgType).ToString(),
                                                     (isFailed == YesNoOption.None) ? String.Empty : ((int)isFailed).ToString(),
                                                     (isHeld == YesNoOption.None) ? String.Empty : ((int)isHeld).ToString(),
                                                     routingInfo, keywords,
                                                     fixMsgNo, fixMsgId, fixSubject, fixTrackValue,
                                                     fixRecpName, fixFaxAddr, fixEmail, fixLocalCSID,
                                                     fixRoutingInfo,
                                                     (isPrinted == YesNoOption.None) ? String.Empty : ((int)isPrinted).ToString(),
                                                     (isSave == YesNoOption.None) ? String.Empty : ((int)isSave).ToString(),
                                                     pageNum, pageSize, orderByField,
                                                     SortOf(orderByType), out this._ItemCount, UserHelper.GetUserCulture(this._UserID, this._ConnStr));
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.MsgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000040, "Error occurred during searching message!", ex);
            }
            return values;
        }
        
        /// <summary>
        /// Same filters and conversions as SearchUsrMsgDt, but it always uses SearchUserMsgDt with
        /// the caller's _UserID, whatever the role, so no domain-wide search happens here. The
        /// total is left in ItemCount.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> SearchUsrDelegationMsgDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType,
                                                                               bool searchDomain, string userName, bool fixUserName,
                                                                               string fromDate, string toDate,
                                                                               string msgNo, bool fixMsgNo,
                                                                               string trackValue, bool fixTrackValue,
                                                                               string recpName, bool fixRecpName,
                                                                               string faxAddr, bool fixFaxAddr,
                                                                               string email, bool fixEmail,
                                                                               string localCSID, bool fixLocalCSID,
                                                                               string subject, bool fixSubject,
                                                                               string status, MsgType msgType,
                                                                               YesNoOption isFailed, YesNoOption isHeld,
                                                                               string routingInfo, bool fixRoutingInfo,
                                                                               YesNoOption isPrinted, YesNoOption isSave,
                                                                               string keywords, string msgId, bool fixMsgId)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                this._ItemCount = 0;
                values = ProviderBL.CreateMsgRetrProvider(this._ConnStr).SearchUserMsgDt(this._UserID,
                                                                                         fromDate, toDate,
                                                                                         msgNo, msgId,
                                                                                         trackValue, recpName,
                                                                                         faxAddr, email,
                                                                                         localCSID, subject,
                                                                                         status, (msgType == 0) ? String.Empty : ((int)msgType).ToString(),
                                                                                         (isFailed == YesNoOption.None) ? String.Empty : ((int)isFailed).ToString(),
                                                                                         (isHeld == YesNoOption.None) ? String.Empty : ((int)isHeld).ToString(),
                                                                                         routingInfo, keywords,
                                                                                         fixMsgNo, fixMsgId, fixSubject, fixTrackValue,
                                                                                         fixRecpName, fixFaxAddr, fixEmail, fixLocalCSID,
                                                                                         fixRoutingInfo,
                                                                                         (isPrinted == YesNoOption.None) ? String.Empty : ((int)isPrinted).ToString(),
                                                                                         (isSave == YesNoOption.None) ? String.Empty : ((int)isSave).ToString(),
                                                                                         pageNum, pageSize, orderByField,
                                                                                         SortOf(orderByType), out this._ItemCount, UserHelper.GetUserCulture(this._UserID, this._ConnStr));
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.MsgLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6000040, "Error occurred during searching message!", ex);
            }

            return values;

        }

        /// <summary>
        /// Document signature rows for one folder id, given as a string and passed to the config
        /// provider unchanged. Library errors are logged under DocMgrLog; others are wrapped with
        /// code 6002019.
        /// </summary>
        public System.Collections.Generic.IEnumerable<dynamic> GetDocumentSignature(string folderId)
        {
            System.Collections.Generic.IEnumerable<dynamic> values = Enumerable.Empty<dynamic>();
            try
            {
                values = ProviderBL.CreateCfgRetrProvider(this._ConnStr).GetDocumentSignature(folderId);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.DocMgrLog, ErrorLevel.Error);

                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(6002019, "Error occurred during retrieving document!", ex);
            }

            return values;
        }

        #endregion

    }
}
