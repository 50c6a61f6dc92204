/*
 * Backs an administrator screen that searches messages in a domain, builds the search form with
 * its type, state, toolbar and user lists, and runs bulk actions on chosen messages. Each nested
 * request class is paired through MediatR with the nested handler that takes it. QueryHandler
 * turns the JSON form fields into a lower-case name-to-value dictionary, feeds them to
 * IGridRetrieval.SearchDmnMsgDt and maps each returned row dictionary to a Record.
 * FormQueryHandler loads the drop-down lists from localized XML and picks the toolbar buttons from
 * the user preference, while FormActiveUserQueryHandler rebuilds the user list for one domain.
 * ActionCommandHandler hands the chosen owner/message list to IAdminManager by numeric action
 * code.
 */
using WelsaRix.Web.Localization.Global;
using FENNOLIN.BL;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Uti;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FluentValidation;
using MediatR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Xml.Serialization;
using System.Linq.Expressions;
using System.Reflection;
using FENNOLIN.BP;

namespace FENNOLIN.SL.Admin.Utilities
{
    using User = FENNOLIN.Entity.Dir.User;
    /// <summary>
    /// Holds no state of its own; it only groups the requests, view models and handlers of the
    /// search screen as nested types.
    /// </summary>
    public class SearchMessages
    {
        public SearchMessages()
        {
        }

        #region Query

        /// <summary>
        /// Paging and sorting (Take, Page, SortBy, Direction) come from Common.Pagination. Each
        /// Fix* flag goes to the retrieval call next to its matching text value, and the retrieval
        /// side decides what it means.
        /// </summary>
        public class Query : Common.Pagination, IRequest<RecordModel>
        {
            public bool IsBasicSearch { get; set; }
            public string TimeZoneId { get; set; }
            public string DomainID { get; set; }
            public bool SubDomain { get; set; }
            public bool FixUserName { get; set; }
            public bool FixRecp { get; set; }
            public bool FixMsgNo { get; set; }
            public bool FixMsgId { get; set; }
            public bool FixTrack { get; set; }
            public bool FixFaxNo { get; set; }
            public bool FixSubject { get; set; }
            public bool FixEmail { get; set; }
            public bool FixCSID { get; set; }
            public bool FixRoutingInfo { get; set; }
            /// <summary>
            /// A JSON array of Name/Value objects. Lookups use lower-case keys such as "username",
            /// "msgno", "track", "faxno", "subject" and "content", so names must arrive in lower
            /// case, because the dictionary built from them compares keys exactly.
            /// </summary>
            public string FormData { get; set; }
            /// <summary>
            /// Overwritten by QueryHandler from FormData, so any list sent in is ignored.
            /// </summary>
            public List<FormModel> FormModelList { get; set; }
        }

        /// <summary>
        /// Carries no data; handling it builds the whole first form.
        /// </summary>
        public class FormQuery : IRequest<ViewModel>
        {
            public FormQuery() { }
        }

        public class FormActiveUserQuery : IRequest<ViewModel>
        {
            public string DomainId { get; set; }
            public string SearchText { get; set; }
            /// <summary>
            /// While true, GroupMember is ignored and every matching user is listed.
            /// </summary>
            public bool ResetField { get; set; } = true;
            /// <summary>
            /// User ID strings to drop from the list, used only when ResetField is false.
            /// </summary>
            public string[] GroupMember { get; set; }
        }

        public class FormModel
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
        #endregion

        #region Actions

        public class ActionRecords : IRequest
        {
            /// <summary>
            /// Compared with AdminActions values cast to int; a code that matches none of them does
            /// nothing.
            /// </summary>
            public int Action { get; set; }
            public List<Owner> OwnerMsgList { get; set; }
            /// <summary>
            /// Passed on only for Forward and Assign, but it must be non-empty for any action to
            /// run.
            /// </summary>
            public long[] Ids { get; set; }
        }

        #endregion

        #region ViewModels

        /// <summary>
        /// Each bool property stands for one toolbar button. GenerateActionButtonModel reads every
        /// property by reflection and uses its name as the button key, so the name of any property
        /// that is true must match a button Name in the action XML. Eight buttons default to true;
        /// the other five start false.
        /// </summary>
        public class Action
        {
            public bool TlbbtnDeletePermanent { get; set; }
            public bool TlbbtnFwdUsr { get; set; }
            public bool TlbbtnFwd { get; set; }
            public bool TlbbtnAssignMsg { get; set; }
            public bool TlbbtnResetMsg { get; set; }
            public bool TlbbtnDeleteMsg { get; set; } = true;
            public bool TlbbtnResendMsg { get; set; } = true;
            public bool TlbbtnRetryFailDelivery { get; set; } = true;
            public bool TlbbtnRetryFailedNoti { get; set; } = true;
            public bool TlbbtnResendAllNoti { get; set; } = true;
            public bool TlbbtnCancelMsg { get; set; } = true;
            public bool TlbbtnPauseMsg { get; set; } = true;
            public bool TlbbtnResumeMsg { get; set; } = true;
        }
        /// <summary>
        /// FormQueryHandler fills Model and ActiveUserModel; FormActiveUserQueryHandler fills only
        /// ActiveUserModel.
        /// </summary>
        public class ViewModel : IRequest
        {
            public Model Model { get; set; }
            public ActiveUserModel ActiveUserModel { get; set; }
            public RecordModel RecordModel { get; set; }
        }
        public class Model
        {
            public ConfigType<string, IEnumerable<SelectListItem>> MsgTypeList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> MsgStateList { get; set; }
            /// <summary>
            /// Button models grouped by Section; each list is ordered by Separator and then by the
            /// numeric value of Order.
            /// </summary>
            public Dictionary<string, List<ActionButtonModel>> SectionMap { get; set; }
        }
        public class ActiveUserModel
        {
            public ConfigType<string, IEnumerable<SelectListItem>> ActiveUserList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> SelectedUserList { get; set; }
        }
        public class RecordModel
        {
            public int Size { get; set; }
            public int Total { get; set; }
            /// <summary>
            /// Projected in memory and wrapped with AsQueryable, so rows are converted only when
            /// the sequence is enumerated.
            /// </summary>
            public IQueryable<Record> Records { get; set; }
        }
        public class Record
        {
            public string MessageID { get; set; }
            public string UserMsgID { get; set; }
            public string MsgNo { get; set; }
            public int MsgType { get; set; }
            public string MsgTypeLabel { get; set; }
            public string Subject { get; set; }
            /// <summary>
            /// Already formatted text: the user's culture date and time formats, in the request's
            /// time zone.
            /// </summary>
            public string CrDate { get; set; }
            public string Username { get; set; }
            public string DomainName { get; set; }
            public string SenderName { get; set; }
            public string RecipientList { get; set; }
            public int MsgStatus { get; set; }
            public string MsgStatusLabel { get; set; }
            public string Status { get; set; }
            public int MsgPageCount { get; set; }
            public string MsgTrackingValue { get; set; }
            public string Address { get; set; }
            public string MID { get; set; }
        }
        #endregion

        #region QueryHandler.
        /// <summary>
        /// Turns one search request into one page of grid rows plus the total row count.
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query, RecordModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
            }
            /// <summary>
            /// Reads paging values, decodes the form, fills about thirty search parameters (basic
            /// searches leave most of them empty), calls the grid retrieval once and maps the
            /// resulting rows.
            /// </summary>
            public async Task<RecordModel> Handle(Query request, System.Threading.CancellationToken cancellationToken)
            {
                // With no Take the page size is Int32.MaxValue, so every row comes back as one
                // page; with no Page the first page is used.
                var pageSize = request.Take ?? Int32.MaxValue;
                var pageIndex = request.Page ?? 1;
                // Joined with a space, so "dd/MM/yyyy" and "HH:mm" give "dd/MM/yyyy HH:mm", which
                // then formats CrDate on every row.
                var formatDateTime = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];

                try
                {
                    request.FormModelList = JsonConvert.DeserializeObject<List<FormModel>>(request.FormData);
                    // ToDictionary throws if two fields share a Name, and each later indexer
                    // lookup throws KeyNotFoundException when its key is absent; only "msgid" is
                    // checked first.
                    var formDict = request.FormModelList.ToDictionary(a => a.Name, a => a.Value);

                    #region set parameter for data access layer.
                    request.Direction = string.IsNullOrEmpty(request.Direction) ? "NONE" : request.Direction;
                    // The text is upper-cased and trimmed before parsing, so " asc" gives ASC;
                    // text that names no OrderBy member makes Enum.Parse throw.
                    var orderBy = (OrderBy)Enum.Parse(typeof(OrderBy), request.Direction.ToUpper().Trim());
                    // Compares the raw grid key, so it must run before FormatSort renames it. ASC
                    // becomes DESC, and DESC or NONE becomes ASC.
                    if (request.SortBy == "msgtypelabel") { orderBy = orderBy == OrderBy.ASC ? OrderBy.DESC : OrderBy.ASC; ; }
                    // An unknown or empty key becomes an empty column name.
                    request.SortBy = FormatSort(request.SortBy);
                    // A basic search uses this domain with sub-domains always included; an
                    // advanced search replaces both from the form.
                    var domID = long.Parse(request.DomainID);
                    var subDom = true;
                    var username = formDict["Username".ToLower()];
                    var fixUserName = request.FixUserName;
                    var fromDate = string.Empty;
                    var toDate = string.Empty;
                    var msgNo = formDict["MsgNo".ToLower()];
                    var fixMsgNo = request.FixMsgNo;
                    // The one optional key; if it is missing, the message ID filter is "".
                    var msgId = formDict.ContainsKey("MsgId".ToLower()) ? formDict["MsgId".ToLower()] : "";
                    var fixMsgId = request.FixMsgId;
                    var track = formDict["Track".ToLower()];
                    var fixTrack = request.FixTrack;
                    var dstNam = string.Empty;
                    var fixDstNam = false;
                    var faxNo = formDict["FaxNo".ToLower()];
                    var fixFaxNo = request.FixFaxNo;
                    var subject = formDict["Subject".ToLower()];
                    var fixSubject = request.FixSubject;
                    var email = string.Empty;
                    var fixEmail = false;
                    var cmf = string.Empty;
                    var fixCmf = false;
                    var msgState = string.Empty;
                    var msgType = MsgType.None;
                    var failed = YesNoOption.None;
                    var held = YesNoOption.None;
                    var routingInfo = string.Empty;
                    var fixRoutingInfo = false;
                    var print = YesNoOption.None;
                    var save = YesNoOption.None;

                    // Only the advanced search reads dates, recipient, email, CSID, routing info,
                    // state, type and the yes/no flags; the basic search leaves them empty,
                    // MsgType.None or YesNoOption.None.
                    if (!request.IsBasicSearch)
                    {
                        #region Advanced search
                        // Parsed as int and widened to long, so the form value must fit in an int.
                        domID = int.Parse(formDict["domain-id".ToLower()]);
                        subDom = request.SubDomain;
                        // Both dates are read in the request's time zone and the current culture
                        // and handed on as strings.
                        fromDate = ConversionUtils.DateTimeToString(formDict["FromDate".ToLower()], request.TimeZoneId, _authUserContext.CurrentCulture);
                        toDate = ConversionUtils.DateTimeToString(formDict["ToDate".ToLower()], request.TimeZoneId, _authUserContext.CurrentCulture);
                        dstNam = formDict["RecpName".ToLower()];
                        fixDstNam = request.FixRecp;
                        email = formDict["Email".ToLower()];
                        fixEmail = request.FixEmail;
                        cmf = formDict["CSID".ToLower()];
                        fixCmf = request.FixCSID;
                        routingInfo = formDict["RoutingInfo".ToLower()];
                        fixRoutingInfo = request.FixRoutingInfo;

                        // "-1" is the placeholder value FormQueryHandler puts first in the state
                        // list, so picking it means no state filter.
                        msgState = formDict["Model.MsgStateList.Value".ToLower()] == "-1" ? string.Empty : formDict["Model.MsgStateList.Value".ToLower()];
                        // Enum.Parse takes either a member name or a numeric string, so the type
                        // list placeholder "0" becomes the MsgType whose value is 0.
                        msgType = (MsgType)Enum.Parse(typeof(MsgType), formDict["Model.MsgTypeList.Value".ToLower()]);
                        // Failed, Held, Print and Save are parsed the same way, by name or number.
                        failed = (YesNoOption)Enum.Parse(typeof(YesNoOption), formDict["Failed".ToLower()]);
                        held = (YesNoOption)Enum.Parse(typeof(YesNoOption), formDict["Held".ToLower()]);
                        print = (YesNoOption)Enum.Parse(typeof(YesNoOption), formDict["Print".ToLower()]);
                        save = (YesNoOption)Enum.Parse(typeof(YesNoOption), formDict["Save".ToLower()]);
                        #endregion
                    }
                    #endregion

                    // Returns the rows of the requested page and sets total through the out
                    // parameter. The "content" key is read for both basic and advanced searches.
                    var response = _gridRetrieval.SearchDmnMsgDt(
                                                             pageIndex, pageSize,
                                                             request.SortBy, orderBy,
                                                             domID, subDom,
                                                             username, fixUserName,
                                                             fromDate, toDate, msgNo, fixMsgNo, msgId, fixMsgId,
                                                             track, fixTrack, dstNam, fixDstNam, faxNo, fixFaxNo,
                                                             email, fixEmail, cmf, fixCmf, subject, fixSubject, msgState,
                                                             msgType, failed, held, routingInfo, fixRoutingInfo, print, save, formDict["content"], out int total);

                    // A null result becomes an empty list, so Records is empty while Total keeps
                    // the value set by the call.
                    response = response ?? new List<object>();

                    var recordModel = new RecordModel()
                    {
                        Total = total,
                        Records = response.Select(x =>
                        {
                            var record = (IDictionary<string, object>)x;
                            // Null IDs become 0 before conversion; a value that is not numeric
                            // makes long.Parse throw.
                            var messageId = record["xMessageID"] != null ? long.Parse(record["xMessageID"].ToString()) : 0;
                            var userId = record["xUserMsgID"] != null ? long.Parse(record["xUserMsgID"].ToString()) : 0;
                            var msgno = record["xMsgNo"] != null ? long.Parse(record["xMsgNo"].ToString()) : 0;
                            return new Record()
                            {
                                #region keys.
                                Username = record["xUserName"] != null ? record["xUserName"].ToString() : String.Empty,
                                DomainName = record["xDomainName"] != null ? record["xDomainName"].ToString() : String.Empty,  // Add domain name
                                MID = record["xMID"] != null ? record["xMID"].ToString() : String.Empty,
                                MessageID = ConversionUtils.ConvertToString(messageId),
                                UserMsgID = ConversionUtils.ConvertToString(userId),
                                #endregion
                                #region Common Field.
                                MsgNo = ConversionUtils.ConvertToString(msgno),
                                MsgType = int.Parse(record["xMsgTypeID"].ToString()),
                                MsgTypeLabel = Localize.MessageType(int.Parse(record["xMsgTypeID"].ToString())),
                                Subject = record["xSubject"] != null ? record["xSubject"].ToString() : String.Empty,
                                CrDate = ConversionUtils.FormatDateTimeToString(record["xCrDate"], request.TimeZoneId, formatDateTime),
                                SenderName = record["xSenderName"] != null ? record["xSenderName"].ToString() : String.Empty,
                                RecipientList = record["xRecipientList"] != null ? CleanUpStringSeparator(record["xRecipientList"].ToString()) : String.Empty,
                                MsgStatus = record["xMsgStatusID"] != null ? int.Parse(record["xMsgStatusID"].ToString()) : 0,
                                Status = Localize.MessageStatus(ConversionUtils.ConvertToInt(record["xMsgStatusID"])),
                                MsgStatusLabel = record["xMsgCurrStatus"] != null ? Localize.MessageStatus(int.Parse(record["xMsgStatusID"].ToString())) : String.Empty,
                                MsgPageCount = record["xMsgPageCount"] != null ? int.Parse(record["xMsgPageCount"].ToString()) : 0,
                                MsgTrackingValue = record["xMsgTrackingValue"] != null ? record["xMsgTrackingValue"].ToString() : String.Empty,
                                Address = record["xAddress"] != null ? CleanUpStringSeparator(record["xAddress"].ToString()) : String.Empty,
                                #endregion
                            };
                        }).AsQueryable()
                    };

                    return recordModel;
                }
                catch (Exception)
                {
                    // A bare throw rethrows with the stack trace kept, so the exception reaches
                    // the MediatR caller unchanged.
                    throw;
                }
            }

            #region Util methods.
            /// <summary>
            /// Maps lower-case grid keys to row column names with an exact, case-sensitive match,
            /// so "MsgNo" gives "" while "msgno" gives "xMsgNo". Both "status" and "msgstatuslabel"
            /// map to xMsgCurrStatus.
            /// </summary>
            string FormatSort(string request)
            {
                if (string.IsNullOrEmpty(request))
                {
                    return string.Empty;
                }

                string orderBy = string.Empty;
                switch (request)
                {
                    case "messageid":
                        orderBy = "xMessageID";
                        break;
                    case "msgno":
                        orderBy = "xMsgNo";
                        break;
                    case "msgtypelabel":
                        orderBy = "xMsgTypeID";
                        break;
                    case "subject":
                        orderBy = "xSubject";
                        break;
                    case "crdate":
                        orderBy = "xCrDate";
                        break;
                    case "username":
                        orderBy = "xUsername";
                        break;
                    case "domainname":
                        orderBy = "xDomainName";
                        break;
                    case "sendername":
                        orderBy = "xSenderName";
                        break;
                    case "recipientlist":
                        orderBy = "xRecipientList";
                        break;
                    // The plain "msgstatuslabel" key sent by the grid sorts by the current status
                    // column, which the search procedure orders by.
                    case "msgstatuslabel":
                        orderBy = "xMsgCurrStatus";
                        break;
                    case "msgpagecount":
                        orderBy = "xMsgPageCount";
                        break;
                    case "msgtrackingvalue":
                        orderBy = "xMsgTrackingValue";
                        break;
                    case "address":
                        orderBy = "xAddress";
                        break;
                    case "status":
                        orderBy = "xMsgCurrStatus";
                        break;
                }

                return orderBy;
            }

            /// <summary>
            /// Callers pass only non-null column text, because Replace is called directly on value.
            /// </summary>
            string CleanUpStringSeparator(string value)
            {
                // Separators arrive as the entity text "&#124" without a semicolon; each is shown
                // as ", ", so "a&#124b" becomes "a, b".
                return value.Replace("&#124", ", ");
            }

            #endregion
        }
        #endregion

        #region FormQueryHandler.
        /// <summary>
        /// Builds the first search form: the type and state drop-downs, the toolbar sections the
        /// user may use, and the active users of the signed-in administrator's domain.
        /// </summary>
        public sealed class FormQueryHandler : IRequestHandler<FormQuery, ViewModel>
        {
            private readonly IObjRetrieval _objRetr;
            private readonly IXmlRetrieval _xmlRetrieval;
            private readonly IAuthUserContext _authUserContext;
            /// <summary>
            /// One instance per handler object, filled and returned by Handle, so a second call on
            /// the same handler overwrites its Model and ActiveUserModel.
            /// </summary>
            private ViewModel _vm = new ViewModel();
            public FormQueryHandler(IXmlRetrieval xmlRetrieval, IAuthUserContext authUserContext,
                IObjRetrieval objRetr)
            {
                _xmlRetrieval = xmlRetrieval;
                _authUserContext = authUserContext;
                _objRetr = objRetr;
            }
            public async Task<ViewModel> Handle(FormQuery request, System.Threading.CancellationToken cancellationToken)
            {
                XmlItems msgTypeList = XMLString.Load<XmlItems>(Localize.MsgTypeXml());
                XmlItems msgStateList = XMLString.Load<XmlItems>(Localize.MsgStateXml());
                // The placeholders go in at index 0: "0" for type and "-1" for state. These are
                // the values QueryHandler reads as no filter, and the same values are passed to
                // BuildConfigType below.
                msgTypeList.Items.Insert(0, new Item() { Text = WelsaRix.Web.Localization.Global.Common.SelectNone, Value = "0" });
                msgStateList.Items.Insert(0, new Item() { Text = WelsaRix.Web.Localization.Global.Common.SelectNone, Value = "-1" });

                // Preferences are fetched with both arguments 0, and only their four Allow flags
                // are used.
                var userPref = _objRetr.GetUserPreference(0, 0);
                var access = ProcessDllAccess(userPref, 0);

                Model model = new Model()
                {
                    MsgTypeList = msgTypeList.BuildConfigType("0"),
                    MsgStateList = msgStateList.BuildConfigType("-1"),
                    SectionMap = GenerateActionButtonModel(access, Localize.ActionMsgXml())
                };


                // The users of the signed-in administrator's domain.
                var dictData = _objRetr.GetActiveUsrListByDomain(_objRetr.GetUser(_authUserContext["FxUserID"].ConvertToLong()).DomainID).ToDictionary(a => a.UserID.ToString(), a => a.Name);
                // Indexing [0] returns dictData itself, typed as the non-generic IDictionary that
                // ConvertDataSourcesToXml is called on. The ToDictionary just before it throws if
                // two users share a UserID.
                XmlItems source = new List<IDictionary>() { dictData }[0].ConvertDataSourcesToXml();

                // there's no form user selected, so create a blank xml.
                XmlItems target = new XmlItems();

                // Every domain user starts in the active list, and the selected list starts empty.
                ActiveUserModel activeUserModel = new ActiveUserModel()
                {
                    ActiveUserList = source.BuildConfigType(),
                    SelectedUserList = target.BuildConfigType()
                };

                _vm.Model = model;
                _vm.ActiveUserModel = activeUserModel;

                return _vm;
            }

            /// <summary>
            /// Starts from Action's defaults (eight buttons on), turns on as many as four more from
            /// the preference flags, and always turns on reset. With only AllowForward set, ten
            /// buttons are true.
            /// </summary>
            private Action ProcessDllAccess(UserPreference userPref, int delegatorID)
            {
                var action = new Action();
                // pre-check access DLL
                if (userPref.AllowAssign)
                {
                    action.TlbbtnAssignMsg = true;
                }
                if (userPref.AllowDeletePermanent)
                {
                    action.TlbbtnDeletePermanent = true;
                }
                if (userPref.AllowForwardToUser)
                {
                    action.TlbbtnFwdUsr = true;
                }
                if (userPref.AllowForward)
                {
                    action.TlbbtnFwd = true;
                }

                // always reset msg.
                action.TlbbtnResetMsg = true;

                return action;
            }

            /// <summary>
            /// Reflects over every Action property and keeps the button of each one that is true,
            /// tagging it with a CSS class such as "btn-action btn-TlbbtnFwd". Button names in the
            /// XML must be unique for ToDictionary, and each true property needs a matching button
            /// or a KeyNotFoundException is thrown. The buttons are freshly deserialized on each
            /// call, so setting Class changes nothing shared.
            /// </summary>
            private Dictionary<string, List<ActionButtonModel>> GenerateActionButtonModel(Action accessValue, string xmlText)
            {
                // Index of Button
                var buttonDictionary = GenerateButtonCollection(xmlText).ToDictionary(a => a.Name, a => a);

                var buttonList = new List<ActionButtonModel>();
                foreach (var prop in accessValue.GetType().GetProperties())
                {
                    var value = (bool)prop.GetValue(accessValue);
                    if (value)
                    {
                        var propName = prop.Name;
                        var buttonModel = buttonDictionary[propName];
                        buttonModel.Class = "btn-action btn-" + propName;
                        buttonList.Add(buttonModel);
                    }
                }

                // GetProperties gives no guaranteed order, so display order comes from this sort
                // alone. Order is compared as a number, so "9" comes before "10", where text order
                // would put "10" first.
                return buttonList.GroupBy(a => a.Section)
                    .ToDictionary(a => a.Key, a => a.OrderBy(b => b.Separator).ThenBy(b => b.Order.ConvertToInt()).ToList());
            }

            /// <summary>
            /// The XML root must deserialize as ButtonCollection; malformed text makes Deserialize
            /// throw InvalidOperationException.
            /// </summary>
            private static List<ActionButtonModel> GenerateButtonCollection(string xmlText)
            {
                ButtonCollection data = null;
                using (var reader = new StringReader(xmlText))
                {
                    var xmlSerializer = new XmlSerializer(typeof(ButtonCollection));
                    data = (ButtonCollection)xmlSerializer.Deserialize(reader);
                }

                return data.Buttons.ToList();
            }
        }
        #endregion

        #region FormActiveUserQueryHandler.
        /// <summary>
        /// Rebuilds only the active user list for one domain, optionally filtered by name and
        /// without given group members.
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
            public async Task<ViewModel> Handle(FormActiveUserQuery request, System.Threading.CancellationToken cancellationToken)
            {
                long domainId = 0;
                // TryParse sets domainId to 0 when the text is missing or not numeric, so the
                // users of domain 0 are requested.
                long.TryParse(request.DomainId, out domainId);

                var users = _objRetr.GetActiveUsrListByDomain(domainId);

                // Compares lower-cased text with Contains, so "ann" matches "Joanne".
                if (!string.IsNullOrEmpty(request.SearchText))
                    users = Filter(users, request.SearchText);

                var dictData = users.ToDictionary(a => a.UserID.ToString(), a => a.Name);

                XmlItems source = new List<IDictionary>() { dictData }[0].ConvertDataSourcesToXml();

                // there's no form user selected, so create a blank xml.
                XmlItems target = new XmlItems();

                ActiveUserModel activeUserModel = new ActiveUserModel();
                activeUserModel.SelectedUserList = target.BuildConfigType();

                // The list built from XML is copied into new SelectListItem objects that carry
                // only Text and Value.
                var list = source.BuildConfigType().Source.ToList();

                var newSource = new List<SelectListItem>();

                if (list.Any())
                {
                    foreach (var l in list)
                    {
                        var newList = new SelectListItem();
                        newList.Text = l.Text;
                        newList.Value = l.Value;

                        // A user is kept if ResetField is true, if no GroupMember is given, or if
                        // the user's ID is not in it. With ResetField false and GroupMember ["5"],
                        // user "5" is left out.
                        if (request.ResetField || request.GroupMember == null || !request.GroupMember.Contains(newList.Value))
                            newSource.Add(newList);
                    }
                }

                // create Active User Dropdown List.
                activeUserModel.ActiveUserList = new Entity.ViewModels.ConfigType<string, IEnumerable<SelectListItem>>();
                // A new ConfigType is made with only Source set, replacing whatever
                // BuildConfigType produced.
                activeUserModel.ActiveUserList.Source = newSource;

                _vm.ActiveUserModel = activeUserModel;

                return _vm;
            }

            private List<User> Filter(List<User> list, string searchText)
            {
                return list.AsEnumerable<User>().Where(x => x.Name.ToLower().Contains(searchText.ToLower())).ToList();
            }
        }
        #endregion

        #region ActionCommandHandler.
        /// <summary>
        /// Hands a bulk action on the chosen messages to IAdminManager, choosing the method by
        /// action code.
        /// </summary>
        public sealed class ActionCommandHandler : IRequestHandler<ActionRecords>
        {
            private readonly IAdminManager _adminManager;
            public ActionCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }
            /// <summary>
            /// Nothing runs unless OwnerMsgList and Ids both have items. Each code is tested in its
            /// own if, and only Forward and Assign also pass Ids, as a List.
            /// </summary>
            public async Task Handle(ActionRecords model, System.Threading.CancellationToken cancellationToken)
            {
                if (model.OwnerMsgList.Count > 0 && model.Ids.Any())
                {
                    // Delete
                    if (model.Action == (int)AdminActions.Delete)
                        _adminManager.DeleteMsgList(model.OwnerMsgList);

                    // Delete Permanently
                    if (model.Action == (int)AdminActions.PermanentlyDelete)
                        _adminManager.DeleteMsgListPermanently(model.OwnerMsgList);

                    // Cancel
                    if (model.Action == (int)AdminActions.Cancel)
                        _adminManager.CancelMsgList(model.OwnerMsgList);

                    // Pause
                    if (model.Action == (int)AdminActions.Pause)
                        _adminManager.PauseMsgList(model.OwnerMsgList);

                    // Resume
                    if (model.Action == (int)AdminActions.Resume)
                        _adminManager.ResumeMsgList(model.OwnerMsgList);

                    // Resend
                    if (model.Action == (int)AdminActions.Resend)
                        _adminManager.ResendMsgList(model.OwnerMsgList);

                    // Retry failed
                    if (model.Action == (int)AdminActions.RetryFailure)
                        _adminManager.RetryFailedMsgList(model.OwnerMsgList);

                    // Resend Fail Notify
                    if (model.Action == (int)AdminActions.RetryFailNotify)
                        _adminManager.RetryMsgFailedNotifyList(model.OwnerMsgList);

                    // Forward
                    if (model.Action == (int)AdminActions.Forward)
                        _adminManager.ForwardMsgListToUser(model.OwnerMsgList, model.Ids.ToList());

                    // Assign
                    if (model.Action == (int)AdminActions.Assign)
                        _adminManager.AssignMsgList(model.OwnerMsgList, model.Ids.ToList());

                    // Resend All Notify
                    if (model.Action == (int)AdminActions.ResendFailNotify)
                        _adminManager.ResendMsgAllNotifyList(model.OwnerMsgList);

                    // Reset Ownership
                    if (model.Action == (int)AdminActions.ResetOwnership)
                        _adminManager.ResetToRenderingMsgList(model.OwnerMsgList);
                }
            }
        }
        #endregion
    }
}
