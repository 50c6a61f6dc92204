/*
 * Serves a message search screen through MediatR. A Query is turned into arguments for a grid
 * retrieval call, and the dynamic rows that come back are mapped into Record objects. A FormQuery
 * builds the dropdowns, active-user lists and toolbar buttons the form needs, and a
 * FormActiveUserQuery rebuilds the active-user list for one domain and search text. ActionRecords
 * applies a toolbar command to a set of owned messages. The toolbar is driven by the Action flag
 * class: each of its true boolean properties is matched by name against deserialized button
 * definitions, and the matches are grouped by section.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Threading;
using System.Dynamic;
using System.Web.Mvc;
using System.Net.Mail;
using MediatR;
using FluentValidation;
using FluentValidation.Results;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Uti;
using System.Runtime;
using FENNOLIN.Entity.Xml;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using static FENNOLIN.SL.Extension.Localize;
using WelsaRix.Web.Localization;

namespace FENNOLIN.SL.User.Search
{
    /// <summary>
    /// Groups the request, result and handler types of the search screen as nested classes, so each
    /// is addressed as Search.Query, Search.Model and so on.
    /// </summary>
    public class Search
    {
        #region Query Commands

        /// <summary>
        /// Holds the search result or the form setup. QueryHandler fills only Total and Records,
        /// while FormQueryHandler fills only MsgTypeList and SectionMap.
        /// </summary>
        public class Model : IRequest {
            public int Size { get; set; }
            /// <summary>
            /// Count reported by the grid retrieval for the whole search, not the length of
            /// Records, which holds one page at most.
            /// </summary>
            public int Total { get; set; }
            /// <summary>
            /// Filled from a deferred in-memory projection, so each row is converted from the
            /// retrieval result only when Records is enumerated.
            /// </summary>
            public IQueryable<Record> Records { get; set; }
            /// <summary>
            /// Message-type dropdown whose first entry is the placeholder with value "0" inserted
            /// by FormQueryHandler.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> MsgTypeList { get; set; }
            /// <summary>
            /// Toolbar buttons keyed by their Section value; each list is already sorted by
            /// Separator and then by numeric Order.
            /// </summary>
            public Dictionary<string, List<ActionButtonModel>> SectionMap { get; set; }
        }

        /// <summary>
        /// One grid row; the numeric IDs are carried as strings, and a missing source column
        /// becomes an empty string or 0.
        /// </summary>
        public class Record : IRequest
        {
            public string MessageID { get; set; }
            public string UserMsgID { get; set; }
            public string MsgNo { get; set; }
            public int MsgType { get; set; }
            /// <summary>
            /// Localized text built from the numeric MsgType by Localize.MessageType.
            /// </summary>
            public string MsgTypeLabel { get; set; }
            public string Subject { get; set; }
            /// <summary>
            /// Creation time already converted to the user's time zone and formatted with the
            /// culture's date and time formats.
            /// </summary>
            public string CrDate { get; set; }
            public string Username { get; set; }
            public string DomainName { get; set; } 
            public string SenderName { get; set; }
            /// <summary>
            /// Recipient names with each encoded separator token replaced by ", " by
            /// CleanUpSeparator.
            /// </summary>
            public string RecipientList { get; set; }
            public int MsgStatus { get; set; }
            /// <summary>
            /// Raw current-status text from the xMsgCurrStatus column, while Status holds the
            /// localized text for the numeric MsgStatus.
            /// </summary>
            public string MsgStatusLabel { get; set; }
            public string Status { get; set; }
            public int MsgPageCount { get; set; }
            public string MsgTrackingValue { get; set; }
            public string Address { get; set; }
            public string MID { get; set; }
        }

        /// <summary>
        /// Requests the data for the search form; FormQueryHandler loads MsgStateXMLPath as a file
        /// path.
        /// </summary>
        public class FormQuery : IRequest<ViewModel>
        {
            public string MsgTypeXMLPath { get; set; }
            public string MsgStateXMLPath { get; set; }
            public string ActionMsgXMLPath { get; set; }
            public string IntervalActionMsgXMLPath { get; set; }
        }
        
        /// <summary>
        /// Shared result of both form handlers; each fills only the parts it builds and leaves the
        /// rest null.
        /// </summary>
        public class ViewModel: IRequest
        {
            public ConfigXML ConfigXML { get; set; }
            public ActiveUserModel ActiveUserModel { get; set; }
            public Model Model { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> MsgTypeList { get; set; }
        }

        public class ConfigXML {
            public ConfigType<string, IEnumerable<SelectListItem>> MsgTypeList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> MsgStateList { get; set; }
        }

        /// <summary>
        /// Pair of lists for moving users between an available list and a selected list; both
        /// handlers build SelectedUserList empty.
        /// </summary>
        public class ActiveUserModel
        {
            public ConfigType<string, IEnumerable<SelectListItem>> ActiveUserList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> SelectedUserList { get; set; }
        }
        #endregion
        
        /// <summary>
        /// Toolbar permission flags. Every property must be a bool, because
        /// GenerateActionButtonModel reads each one through reflection and casts the value to bool.
        /// Every property name must match a button Name in the button XML, since buttons are looked
        /// up by property name. The initializers give the visible buttons before ProcessDllAccess
        /// turns on any more.
        /// </summary>
        public class Action
        {
            public bool TlbbtnDeletePermanent { get; set; } = false;
            public bool TlbbtnMoveToTrash { get; set; } = true;
            public bool TlbbtnRefresh { get; set; } = true;
            public bool TlbbtnFwdUsr { get; set; } = false;
            public bool TlbbtnFwd { get; set; } = false;
            public bool TlbbtnResendMsg { get; set; } = true;
            public bool TlbbtnRetryFailDelivery { get; set; } = true;
            public bool TlbbtnRetryFailedNoti { get; set; } = true;
            public bool TlbbtnResendAllNoti { get; set; } = true;
            public bool TlbbtnCancelMsg { get; set; } = true;
            public bool TlbbtnPauseMsg { get; set; } = true;
            public bool TlbbtnResumeMsg { get; set; } = true;
            public bool TlbbtnAssignMsg { get; set; } = false;
            public bool TlbbtnResetMsg { get; set; } = false;
            /// <summary>
            /// When true in the three-argument GenerateActionButtonModel, this button is replaced
            /// by one button per entry of the interval XML.
            /// </summary>
            public bool TlbbtnRefreshInterval { get; set; } = true;
        }
        
        /// <summary>
        /// Requests a rebuilt active-user list. DomainId is text parsed as a long, and GroupMember
        /// holds the user IDs already chosen.
        /// </summary>
        public class FormActiveUserQuery : IRequest<ViewModel>
        {
            public string DomainId { get; set; }
            public string SearchText { get; set; }
            public string[] GroupMember { get; set; }
            /// <summary>
            /// True by default, so every matching user is listed unless the caller sets it to
            /// false.
            /// </summary>
            public bool ResetField { get; set; } = true;
        }

        /// <summary>
        /// Toolbar command request; Action holds a DirCommandCode value as an int.
        /// </summary>
        public class ActionRecords : IRequest
        {
            public int Action { get; set; }
            public List<Owner> OwnerMsgList { get; set; }
            /// <summary>
            /// Forwarded only to the assign and forward commands, but it must hold at least one
            /// entry for any command to run.
            /// </summary>
            public long[] Ids { get; set; }
        }

        /// <summary>
        /// Search criteria. Text fields are trimmed before use, and each Fix flag is passed next to
        /// its field to the retrieval. A basic search uses only the domain flag, user name, fax
        /// address, message number, message ID, tracking value and subject.
        /// </summary>
        public class Query : Pagination, IRequest<Model>
        {
            public bool IsBasicSearch { get; set; }
            public string TimeZoneId { get; set; }
            public string DomainID { get; set; }
            public string UserName { get; set; }
            public bool FixUserName { get; set; }
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public string MsgNo { get; set; }
            public bool FixMsgNo { get; set; }
            public string MsgId { get; set; }
            public bool FixMsgId { get; set; }
            public string TrackValue { get; set; }
            public bool FixTrackValue { get; set; }
            public string RecpName { get; set; }
            public bool FixRecpName { get; set; }
            public string FaxAddr { get; set; }
            public bool FixFaxAddr { get; set; }
            public string Email { get; set; }
            public bool FixEmail { get; set; }
            public string LocalCSID { get; set; }
            public bool FixLocalCSID { get; set; }
            public string Subject { get; set; }
            public bool FixSubject { get; set; }
            public string MsgType { get; set; }
            /// <summary>
            /// The four option fields must hold YesNoOption names or numbers in an advanced search,
            /// because they go through Enum.Parse.
            /// </summary>
            public string IsFailed { get; set; }
            public string IsHeld { get; set; }
            public string RoutingInfo { get; set; }
            public bool FixRoutingInfo { get; set; }
            public string IsPrinted { get; set; }
            public string IsSave { get; set; }
        }

        /// <summary>
        /// Turns a Query into one page of Record objects plus the total count.
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext)
            {
                _authUserContext = authUserContext;
                _gridRetrieval = gridRetrieval;
            }

            /// <summary>
            /// Runs synchronously inside the async signature, so it completes before it returns.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken) {
                IQueryable<Record> records = Search(request, out int total);
                return new Model { Total = total, Records = records };
            }

            /// <summary>
            /// Collects the search arguments from the request and the user context, calls
            /// SearchUsrMsgDt once, and maps the dynamic rows into Records. It returns an empty
            /// result with Total 0 when Take is 0, and it writes the culture time zone, the
            /// defaulted direction and the mapped sort column back into the request.
            /// </summary>
            private IQueryable<Record> Search(Query request, out int Total)
            {
                Total = 0;
                // Take 0 asks for no rows, so the retrieval is skipped; a null Take instead means
                // no limit.
                if (request.Take == 0) { return Enumerable.Empty<Record>().AsQueryable(); }
                // Combines the culture date and time formats with a space; the result is used
                // later to format each row's creation time.
                string formatDateTime = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];
                request.TimeZoneId = _authUserContext["CULTURE.TIME.ZONE"];
                request.Direction = string.IsNullOrEmpty(request.Direction) ? "NONE" : request.Direction;
                var take = request.Take == null ? int.MaxValue : (int)request.Take;
                var page = request.Page == null ? 1 : (int)request.Page;
                // Default value of search params
                bool bFilterDomain = false;
                // Every criterion starts empty, false or None, so a basic search passes these
                // defaults for the advanced fields it leaves unread.
                string sUserName = "";
                bool bFixUserName = false;
                string sFromDate = "";
                string sToDate = "";
                string sMsgNo = "";
                bool bFixMsgNo = false;
                string sMsgId = "";
                bool bFixMsgId = false;
                string sTrackValue = "";
                bool bFixTrackValue = false;
                string sRecpName = "";
                bool bFixRecpName = false;
                string sFaxAddr = "";
                bool bFixFaxAddr = false;
                string sEmail = "";
                bool bFixEmail = false;
                string sLocalCSID = "";
                bool bFixLocalCSID = false;
                string sSubject = "";
                bool bFixSubject = false;
                MsgType nMsgType = MsgType.None;
                YesNoOption nIsFailed = YesNoOption.None;
                YesNoOption nIsHeld = YesNoOption.None;
                string sRoutingInfo = "";
                bool bFixRoutingInfo = false;
                YesNoOption nIsPrinted = YesNoOption.None;
                YesNoOption nIsSave = YesNoOption.None;
                // Passed to the retrieval unchanged as empty strings.
                string sColCaption = string.Empty;
                string sVal = string.Empty;
                // Direction must name an OrderBy member after upper-casing and trimming. A missing
                // direction was turned into "NONE" above, so "asc" becomes OrderBy.ASC.
                OrderBy nOrderBy = (OrderBy)Enum.Parse(typeof(OrderBy), request.Direction.ToUpper().Trim());

                // To reverse the sort order in Message Type. 
                if (request.SortBy == "msgtypelabel")
                    nOrderBy = nOrderBy == OrderBy.ASC ? OrderBy.DESC : OrderBy.ASC;
                // Runs after the message-type check, because that check compares the grid's own
                // name, "msgtypelabel", before it is replaced by "xMsgTypeID".
                request.SortBy = FormatSort(request.SortBy);
                // To split the search params from standard/advanced criteria.
                bFilterDomain = request.DomainID.ToBoolean();
                // The domain flag and the six text fields below are read for both basic and
                // advanced searches, and a null text field becomes an empty string before
                // trimming.
                sUserName = request.UserName.NullToString().Trim();
                sFaxAddr = request.FaxAddr.NullToString().Trim();                
                sMsgNo = request.MsgNo.NullToString().Trim();
                sMsgId = request.MsgId.NullToString().Trim();
                sTrackValue = request.TrackValue.NullToString().Trim();
                sSubject = request.Subject.NullToString().Trim();
                // Advanced search adds the date range, recipient, e-mail, local CSID, routing and
                // option criteria, plus the Fix flags for every text field.
                if (!request.IsBasicSearch)
                {
                    bFixUserName = request.FixUserName.ToBoolean();
                    // Dates are converted with the user's time zone and culture before they reach
                    // the retrieval.
                    sFromDate = request.FromDate.DateTimeToString(request.TimeZoneId, _authUserContext.CurrentCulture);
                    sToDate = request.ToDate.DateTimeToString(request.TimeZoneId, _authUserContext.CurrentCulture);
                    bFixMsgNo = request.FixMsgNo.ToBoolean();
                    bFixMsgId = request.FixMsgId.ToBoolean();
                    bFixTrackValue = request.FixTrackValue.ToBoolean();
                    sRecpName = request.RecpName.NullToString().Trim();
                    bFixRecpName = request.FixRecpName.ToBoolean();
                    bFixFaxAddr = request.FixFaxAddr.ToBoolean();
                    sEmail = request.Email.NullToString().Trim();
                    bFixEmail = request.FixEmail.ToBoolean();
                    sLocalCSID = request.LocalCSID.NullToString().Trim();
                    bFixLocalCSID = request.FixLocalCSID.ToBoolean();
                    bFixSubject = request.FixSubject.ToBoolean();
                    // An empty MsgType or option field fails here unless the enum accepts the
                    // empty text, so the advanced form must send a value for each.
                    nMsgType = (MsgType)Enum.Parse(typeof(MsgType), request.MsgType.NullToString().Trim());
                    nIsFailed = (YesNoOption)Enum.Parse(typeof(YesNoOption), request.IsFailed.NullToString().Trim());
                    nIsHeld = (YesNoOption)Enum.Parse(typeof(YesNoOption), request.IsHeld.NullToString().Trim());
                    sRoutingInfo = request.RoutingInfo.NullToString().Trim();
                    bFixRoutingInfo = request.FixRoutingInfo.ToBoolean();
                    nIsPrinted = (YesNoOption)Enum.Parse(typeof(YesNoOption), request.IsPrinted.NullToString().Trim());
                    nIsSave = (YesNoOption)Enum.Parse(typeof(YesNoOption), request.IsSave.NullToString().Trim());
                }

                // The argument order must match the SearchUsrMsgDt signature exactly. Many
                // neighbours share the same type, so a swapped pair still compiles but filters on
                // the wrong field.
                var grp = _gridRetrieval.SearchUsrMsgDt(page, take, request.SortBy, nOrderBy, bFilterDomain,
                                                                sUserName, bFixUserName, sFromDate, sToDate,
                                                                sMsgNo, bFixMsgNo, sTrackValue, bFixTrackValue,
                                                                sRecpName, bFixRecpName, sFaxAddr, bFixFaxAddr,
                                                                sEmail, bFixEmail, sLocalCSID, bFixLocalCSID, sSubject,
                                                                bFixSubject, sColCaption, nMsgType, nIsFailed, nIsHeld,
                                                                sRoutingInfo, bFixRoutingInfo, nIsPrinted, nIsSave, sVal,
                                                                sMsgId, bFixMsgId);
                // Read from the retrieval object after the call, not from the returned rows.
                Total = _gridRetrieval.ItemCount;

                // Each row is treated as a string-keyed dictionary through dynamic. The lambda has
                // a statement body, so this is an in-memory Select and runs lazily when the
                // records are enumerated.
                return grp.Select(x=>{
                    var item = (IDictionary<string, object>)(dynamic)x;
                    // ID columns are parsed as longs and default to 0 when null. For example, a
                    // stored "42" becomes the text produced by ConvertToString for 42.
                    long iMsgId = item["xMessageID"] != null ? long.Parse(item["xMessageID"].ToString()) : (Int64)0;
                    long iUsrMsgId = item["xUserMsgID"] != null ? long.Parse(item["xUserMsgID"].ToString()) : (Int64)0;
                    long iMsgNo = item["xMsgNo"] != null ? long.Parse(item["xMsgNo"].ToString()) : (Int64)0;
                    return new Record
                    {
                        MID = item["xMID"] != null ? item["xMID"].ToString() : string.Empty,
                        MessageID = iMsgId.ConvertToString(),
                        UserMsgID = iUsrMsgId.ConvertToString(),
                        MsgNo = iMsgNo.ConvertToString(),
                        MsgType = int.Parse(item["xMsgTypeID"].ToString()),
                        MsgTypeLabel = Localize.MessageType(item["xMsgTypeID"].ConvertToInt()),
                        Subject = item["xSubject"] != null ? item["xSubject"].ToString() : string.Empty,
                        CrDate = item["xCrDate"].FormatDateTimeToString(
                            request.TimeZoneId,
                            formatDateTime
                        ),
                        Username = item["xUserName"] != null ? item["xUserName"].ToString() : string.Empty,
                        DomainName = item["xDomainName"] != null ? item["xDomainName"].ToString() : string.Empty,
                        SenderName = item["xSenderName"] != null ? item["xSenderName"].ToString() : string.Empty,
                        RecipientList = item["xRecipientList"] != null ? CleanUpSeparator(item["xRecipientList"].ToString()) : string.Empty,                        
                        MsgStatus = item["xMsgStatusID"] != null ? int.Parse(item["xMsgStatusID"].ToString()) : 0,
                        Status = Localize.MessageStatus(item["xMsgStatusID"].ConvertToInt()),
                        MsgStatusLabel = item["xMsgCurrStatus"] != null ? item["xMsgCurrStatus"].ToString() : string.Empty,
                        MsgPageCount = item["xMsgPageCount"] != null ? int.Parse(item["xMsgPageCount"].ToString()) : 0,
                        MsgTrackingValue = item["xMsgTrackingValue"] != null ? item["xMsgTrackingValue"].ToString() : string.Empty,
                        Address = item["xAddress"] != null ? CleanUpSeparator(item["xAddress"].ToString()) : string.Empty
                    };
                }).AsQueryable();
            }

            // Reformat sort for data.
            string FormatSort(string request) {
                // An empty sort key stays empty, and the retrieval receives it as it is.
                if (string.IsNullOrEmpty(request)) { return string.Empty; }
                // Maps a lower-case grid column name to the retrieval column it sorts on, for
                // example "crdate" to "xCrDate". Any unknown name falls through the switch and
                // returns an empty string.
                string res = string.Empty;
                switch (request)
                {
                    case "messageid":
                        res = "xMessageID";
                        break;
                    case "msgno":
                        res = "xMsgNo";
                        break;
                    case "msgtypelabel":
                        res = "xMsgTypeID";
                        break;
                    case "subject":
                        res = "xSubject";
                        break;
                    case "crdate":
                        res = "xCrDate";
                        break;
                    case "username":
                        res = "xUsername";
                        break;
                    case "domainname":
                        res = "xDomainName";
                        break;
                    case "sendername":
                        res = "xSenderName";
                        break;
                    case "recipientlist":
                    res = "xRecipientList";
                        break;
                    case "msgstatuslabel":
                        res = "xMsgCurrStatus";
                        break;
                    case "msgpagecount":
                        res = "xMsgPageCount";
                        break;
                    case "msgtrackingvalue":
                    res = "xMsgTrackingValue";
                        break;
                    case "address":
                        res = "xAddress";                        
                        break;
                    // Shares the status column with "msgstatuslabel", so both grid columns sort
                    // the same way.
                    case "status":
                        res = "xMsgCurrStatus";
                        break;
                    default:
                        break;
                }
                return res;
            }

            /**
             * Replaces the encoded separator with a comma and a space.
             **/
            private string CleanUpSeparator(string value) {
                // Every occurrence of the token is replaced, so "a&#124b&#124c" becomes "a, b, c".
                return value.Replace("&#124", ", ");
            }
        }

        /// <summary>
        /// Builds everything the search form shows on first load: the message-type and
        /// message-state dropdowns, the toolbar sections, and the full active-user list for domain
        /// 0.
        /// </summary>
        public sealed class FormQueryHandler : IRequestHandler<FormQuery, ViewModel>
        {
            private readonly IObjRetrieval _objRetr;
            private readonly IXmlRetrieval _xmlRetrieval;
            private readonly IAuthUserContext _authUserContext;
            /// <summary>
            /// Created once per handler instance, so every Handle call on the same instance fills
            /// and returns this same object.
            /// </summary>
            private ViewModel _vm = new ViewModel();
            public FormQueryHandler(IXmlRetrieval xmlRetrieval, IAuthUserContext authUserContext
                                  , IObjRetrieval objRetr)
            {
                _xmlRetrieval = xmlRetrieval;
                _authUserContext = authUserContext;
                _objRetr = objRetr;
            }

            public async Task<ViewModel> Handle(FormQuery request, CancellationToken cancellationToken) {
                // The message-type list is loaded from XML text, while the state list is loaded
                // from the file at the request's path.
                var msgTypeXml = XMLString.Load<XmlItems>(MsgTypeXml());
                var msgStateXml = XmlFile.Load<XmlItems>(request.MsgStateXMLPath);
                // Each placeholder is inserted at index 0, and its value is the one passed to
                // BuildConfigType below: "0" for types and "-1" for states.
                msgTypeXml.Items.Insert(0, new Item() { Text = global::WelsaRix.Web.Localization.Global.Common.SelectNone, Value = "0" });
                msgStateXml.Items.Insert(0, new Item() { Text = "-NONE-", Value = "-1" });

                // Preferences are read with both arguments 0 and then decide which extra toolbar
                // buttons are enabled.
                FENNOLIN.BP.UserPreference accessValue = _objRetr.GetUserPreference(0, 0);
                Action action = ProcessDllAccess(accessValue, 0);

                ConfigXML cfg = new ConfigXML() {
                    MsgStateList = msgStateXml.BuildConfigType("-1")
                };
                // Uses the two-argument GenerateActionButtonModel, which takes the button XML as
                // text rather than a file path.
                Model model = new Model() {
                  MsgTypeList = msgTypeXml.BuildConfigType("0"),
                  SectionMap = GenerateActionButtonModel(action, ActionMsgXml())
                };

                // Keys are user IDs as strings and values are names; ToDictionary throws if two
                // users share an ID.
                Dictionary<string, string> activeUsers = _objRetr.GetActiveUsrListByDomain(0)
                                                                 .ToDictionary(a => 
                                                                   a.UserID.ToString(), a => a.Name);
                List<IDictionary> container = new List<IDictionary>();
                container.Add(activeUsers);
                // The dictionary passes through a one-element list and is read back at index 0
                // before it becomes Items.
                var groupMembers = new XmlItems { Items = ConvertDataSourcesToXml(container[0])  };
                // An empty XmlItems, so the selected-user list starts with no entries.
                var groupMembersTarget = new XmlItems { };
                ActiveUserModel activeUserModel = new ActiveUserModel() { 
                    ActiveUserList = groupMembers.BuildConfigType(),
                    SelectedUserList = groupMembersTarget.BuildConfigType()
                };

                _vm.Model = model;
                _vm.ConfigXML = cfg;
                _vm.ActiveUserModel = activeUserModel;
                return _vm;
            }
            /// <summary>
            /// Produces one Item per dictionary entry, passing the value (the user name) first and
            /// the key (the user ID) second; an empty dictionary gives an empty list.
            /// </summary>
            private List<Item> ConvertDataSourcesToXml(IDictionary entry)
            {
                List<Item> items = new List<Item>();
                if (entry.Count > 0)
                {
                    foreach (DictionaryEntry kvp in entry)
                    {
                        items.Add(new Item(kvp.Value.ToString(), kvp.Key.ToString()));
                    }
                }
                return items;
            }

            /// <summary>
            /// Starts from the Action defaults and only ever turns flags on. Four flags follow the
            /// matching preferences, and reset is always enabled, so no default true button is ever
            /// hidden here.
            /// </summary>
            private Action ProcessDllAccess(UserPreference userPref, int delegatorID) {
                Action retVal = new Action();
                if(userPref.AllowAssign) retVal.TlbbtnAssignMsg = true;
                if(userPref.AllowDeletePermanent) retVal.TlbbtnDeletePermanent = true;
                if(userPref.AllowForwardToUser) retVal.TlbbtnFwdUsr = true;
                if(userPref.AllowForward) retVal.TlbbtnFwd = true; 
                retVal.TlbbtnResetMsg = true; 
                return retVal;
            }

            /// <summary>
            /// Builds the sections from a button file. A true flag whose name has no button throws
            /// KeyNotFoundException. TlbbtnRefreshInterval expands into interval buttons instead of
            /// being added itself.
            /// </summary>
            private Dictionary<string, List<ActionButtonModel>> GenerateActionButtonModel(Action accessValue, string actionMsgXMLPath, string intervalActionMsgXMLPath) {
                // Keyed by button Name; ToDictionary throws if two buttons share a name.
                Dictionary<string, ActionButtonModel> buttons = GenerateButtonCollection(actionMsgXMLPath).ToDictionary(a => a.Name, a=>a);
                List<ActionButtonModel> actions = new List<ActionButtonModel>();
                foreach (PropertyInfo propertyInfo in accessValue.GetType().GetProperties()) {
                    if((bool)propertyInfo.GetValue(accessValue)) {
                        string type =  propertyInfo.Name;
                        ActionButtonModel model = buttons[type];
                        // Mutates the button object held in the dictionary. For TlbbtnRefresh the
                        // class becomes "btn-action btn-TlbbtnRefresh".
                        model.Class = "btn-action btn-" + type;
                        if(type.Equals("TlbbtnRefreshInterval")) {
                          actions.AddRange(InitIntervalButton(intervalActionMsgXMLPath, model));
                        }
                        else {
                           actions.Add(model);
                        }
                    }
                }
                // Groups by Section and sorts each group by Separator and then by Order as an int.
                // Order values "10" and "2" therefore sort as 2 before 10, not as text.
                return actions.GroupBy(a => a.Section).ToDictionary(a => a.Key, 
                       a => a.OrderBy(b => b.Separator).ThenBy(b => b.Order.ConvertToInt()).ToList());
            }

            /// <summary>
            /// Text-based variant: a true flag with no matching button is written to the console
            /// and skipped, so the toolbar still builds with the remaining buttons.
            /// </summary>
            private Dictionary<string, List<ActionButtonModel>> GenerateActionButtonModel(Action accessValue, string xmlText) {
                Dictionary<string, ActionButtonModel> buttons = GenerateButtonCollectionFromRESX(xmlText).ToDictionary(a => a.Name, a=>a);
                List<ActionButtonModel> actions = new List<ActionButtonModel>();
                // Public properties are returned in no guaranteed order, but the final sort by
                // Separator and Order makes the button order independent of it.
                foreach (PropertyInfo propertyInfo in accessValue.GetType().GetProperties()) {
                    if((bool)propertyInfo.GetValue(accessValue)) {
                        try {
                            string type =  propertyInfo.Name;
                            ActionButtonModel model = buttons[type];
                            model.Class = "btn-action btn-" + type;
                            actions.Add(model);
                        } catch (KeyNotFoundException ex) {
                            Console.WriteLine(string.Format("Key {0} not found. Error: {1}",propertyInfo.Name, ex.Message));
                        }
                    }
                }
                return actions.GroupBy(a => a.Section).ToDictionary(a => a.Key, 
                       a => a.OrderBy(b => b.Separator).ThenBy(b => b.Order.ConvertToInt()).ToList());
            }
            
            /**
             * Reads XML RESX.
             */
            private static List<ActionButtonModel> GenerateButtonCollectionFromRESX(string xmlText) {
                // Deserializes a ButtonCollection from XML held in memory; the string must match
                // the ButtonCollection serialization layout.
                ButtonCollection collections = null; 
                using (TextReader reader = new StringReader(xmlText))
                {
                XmlSerializer serializer = new XmlSerializer(typeof(ButtonCollection));
                collections = (ButtonCollection)serializer.Deserialize(reader);
                }
                // Buttons must be non-null after deserialization, or ToList throws.
                return collections.Buttons.ToList();
            }
            /**
             * Reads Physical file from PA.
             */
            private static List<ActionButtonModel> GenerateButtonCollection(string DefaultFilePath) {
                // Reads the same ButtonCollection layout from a file path, and the reader is
                // closed after deserialization.
                string sDefaultFilePath = DefaultFilePath;
                XmlSerializer deserializer = new XmlSerializer(typeof(ButtonCollection));
                StreamReader sr = new StreamReader(sDefaultFilePath);
                ButtonCollection collections = (ButtonCollection)deserializer.Deserialize(sr);
                sr.Close();
                return collections.Buttons.ToList();
            }

            /// <summary>
            /// Turns each entry of the interval XML into its own button. For example, an entry with
            /// value "5" yields the Name "TlbbtnRefreshInterval-5" with Data "5".
            /// </summary>
            private List<ActionButtonModel> InitIntervalButton(string intervalActionMsgXMLPath, ActionButtonModel model) {
                List<ActionButtonModel> retVal = new List<ActionButtonModel>();
                IEnumerable<SelectListItem> buttons 
                  = ConversionUtils.ConvertXmlToSelectListItem(XmlFile.Load<XmlItems>(intervalActionMsgXMLPath));
                // An empty interval file yields no buttons, so the refresh-interval control
                // disappears from the toolbar.
                if(buttons.Any()) {
                   foreach(SelectListItem btn in buttons){
                      ActionButtonModel act = new ActionButtonModel();
                      string key = btn.Value;
                      act.Name = model.Name + "-" + key;
                      act.Text = btn.Text;
                      act.Data = key;
                      // Copies Class, Command and Section from the template button. Separator and
                      // Order are left as a new ActionButtonModel has them, which matters for the
                      // later sort.
                      act.Class = model.Class;
                      act.Command = model.Command;
                      act.Section = model.Section;
                      retVal.Add(act);
                   }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Rebuilds the available-user list for a domain, filtered by name and by the users already
        /// chosen.
        /// </summary>
        public sealed class FormActiveUserQueryHandler : IRequestHandler<FormActiveUserQuery, ViewModel>
        {
            private readonly IObjRetrieval _objRetr;
            private readonly IAuthUserContext _authUserContext;
            private ViewModel _vm = new ViewModel();
            public FormActiveUserQueryHandler(IObjRetrieval objRetr, IAuthUserContext authUserContext)
            {
                _objRetr = objRetr;
                _authUserContext = authUserContext;
            }

            public async Task<ViewModel> Handle(FormActiveUserQuery request, CancellationToken cancellationToken) {
                long domainId = 0;
                // TryParse leaves domainId at 0 when DomainId is null or not a number, so the list
                // then comes from domain 0.
                long.TryParse(request.DomainId, out domainId);
                List<FENNOLIN.Entity.Dir.User> list = _objRetr.GetActiveUsrListByDomain(domainId);
                // An empty or null search text skips filtering and keeps every active user.
                if(!string.IsNullOrEmpty(request.SearchText)) {
                    list = Filter(list, request.SearchText);
                }
                Dictionary<string, string> activeUsers = list.ToDictionary(a => 
                a.UserID.ToString(), a => a.Name);
                List<IDictionary> container = new List<IDictionary>();
                container.Add(activeUsers);
                var groupMembers = new XmlItems { Items = ConvertDataSourcesToXml(container[0])  };
                var groupMembersTarget = new XmlItems { };
                // The available users are copied as new SelectListItems with only their Text and
                // Value, so the ConfigType's own items are not changed.
                List<SelectListItem> source = 
                  groupMembers.BuildConfigType().Source.ToList();
                List<SelectListItem> selected = new List<SelectListItem>();
                if(source.Any()) {
                   foreach(var src in source) {
                   SelectListItem a = new SelectListItem();
                   a.Text = src.Text; a.Value = src.Value;
                   // With ResetField true, or no GroupMember, every user is listed. Otherwise IDs
                   // already in GroupMember are left out: for users 1, 2 and 3 with GroupMember
                   // ["2"], the list holds 1 and 3.
                   if(request.ResetField || request.GroupMember == null ||
                     !request.GroupMember.Contains(a.Value)) {
                       selected.Add(a);
                   }
                   }
                }
                
                // The selected list is always built empty; the caller keeps its own record of
                // selected members in GroupMember.
                ActiveUserModel activeUserModel = new ActiveUserModel() { 
                    SelectedUserList = groupMembersTarget.BuildConfigType()
                };
                activeUserModel.ActiveUserList = new ConfigType<string, IEnumerable<SelectListItem>>();
                activeUserModel.ActiveUserList.Source = selected;  
                _vm.ActiveUserModel = activeUserModel;
                return _vm;
            }
            /// <summary>
            /// Same mapping as in FormQueryHandler: each entry gives an Item built with the user
            /// name first and the user ID second.
            /// </summary>
            private List<Item> ConvertDataSourcesToXml(IDictionary entry)
            {
                List<Item> items = new List<Item>();
                if (entry.Count>0)
                {
                    foreach (DictionaryEntry kvp in entry)
                    {
                        items.Add(new Item(kvp.Value.ToString(), kvp.Key.ToString()));
                    }
                }
                return items;
            }
            private List<FENNOLIN.Entity.Dir.User> Filter(List<FENNOLIN.Entity.Dir.User> list, string searchText) {
                // Case-insensitive substring match on Name through lower-casing both sides, so
                // "ann" matches "Joanna".
                return list.AsEnumerable().Where(x => x.Name.ToLower().Contains(searchText.ToLower())).ToList();
            }
        }

        /// <summary>
        /// Sends a toolbar command to the user manager for the listed owned messages.
        /// </summary>
        public sealed class ActionCommandHandler : IRequestHandler<ActionRecords>
        {
            private readonly IUserManager _userManager;
            public ActionCommandHandler(IUserManager userManager)
            {
                _userManager = userManager;
            }

            public async Task Handle(ActionRecords model, CancellationToken cancellationToken) {
                // Does nothing unless OwnerMsgList has entries and Ids has at least one.
                // OwnerMsgList must be non-null, since Count is read directly.
                if (model.OwnerMsgList.Count>0 && model.Ids.Any()) {
                switch (model.Action) {
                    case (int)DirCommandCode.cc_MoveToTrash:
                        _userManager.MoveMsgListToTrash(model.OwnerMsgList);
                        break;
                    case (int)DirCommandCode.cc_DeletePermanently:
                        _userManager.DeleteMsgListPermanently(model.OwnerMsgList);
                        break;
                    case (int)DirCommandCode.cc_ResendMsg:
                        _userManager.ResendMsgList(model.OwnerMsgList);
                        break;
                    case (int)DirCommandCode.cc_RetryFailMsg:
                        _userManager.RetryFailedMsgList(model.OwnerMsgList);
                        break;
                    case (int)DirCommandCode.cc_CancelMsg:
                        _userManager.CancelMsgList(model.OwnerMsgList);
                        break;
                    // Hold and release map to pause and resume on the user manager.
                    case (int)DirCommandCode.cc_HoldMsg:
                        _userManager.PauseMsgList(model.OwnerMsgList);
                        break;
                    case (int)DirCommandCode.cc_ReleaseMsg:
                        _userManager.ResumeMsgList(model.OwnerMsgList);
                        break;
                    // cc_ReReleaseMsg retries failed notifications, not the message itself.
                    case (int)DirCommandCode.cc_ReReleaseMsg:
                        _userManager.RetryMsgFailedNotifyList(model.OwnerMsgList);
                        break;
                    case (int)DirCommandCode.cc_ResendNotification:
                        _userManager.ResendMsgAllNotifyList(model.OwnerMsgList);
                        break;
                    case (int)DirCommandCode.cc_ResetRendering:
                        _userManager.ResetToRenderingMsgList(model.OwnerMsgList);
                        break;
                    // Assign and forward are the only commands that also pass the Ids as the
                    // targets.
                    case (int)DirCommandCode.cc_AssignMsg:
                        _userManager.AssignMsgList(model.OwnerMsgList, model.Ids.ToList());
                        break;
                    case (int)DirCommandCode.cc_ForwardMsgNoNotify:
                        _userManager.ForwardMsgListToUser(model.OwnerMsgList, model.Ids.ToList());
                        break;
                    // An unknown command code does nothing and raises no error.
                    default:
                        break;
                }
                }
            }
        }
    }
}
