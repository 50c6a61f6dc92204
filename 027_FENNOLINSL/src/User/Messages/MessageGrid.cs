/*
 * Serves the message list three things: a page of one folder's messages, the grid's column layout,
 * and a folder's unread count. The page and count handlers first pick whose folders to read
 * through MessageGridOwner.Resolve, so a delegator's folders are read only for one of its
 * delegatees. The page handler sends the approval folder (1011) to the approval query and every
 * other folder to the message query. It then fills MessageRecord from each row's "x"-prefixed
 * columns and shows the creation date in the user's zone and format.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.User.Messages
{
    /// <summary>
    /// The message list's pieces (JSON): a page of one folder's messages, the grid's columns and a
    /// folder's unread count. A delegator's folder is read for the delegator only while the
    /// signed-in user is one of its delegatees.
    /// </summary>
    internal static class MessageGridOwner
    {
        /// <summary>
        /// Gives the delegator's ID only when it is positive and appears in the signed-in user's
        /// delegator list; otherwise the user's own ID. For example, "" or unreadable text becomes
        /// 0 and gives the user; "57" missing from the list also gives the user.
        /// </summary>
        public static long Resolve(IAuthUserContext authUserContext, IDelgRetrieval delgRetrieval, string delegatorID)
        {
            long userId = ConversionUtils.ConvertToLong(authUserContext["FxUserID"]);
            long delegator = ConversionUtils.ConvertToLong(delegatorID);
            return delegator > 0 && delgRetrieval.GetDelegatorList(userId).Any(d => d.Delegator == delegator) ? delegator : userId;
        }
    }

    public class GetGridMessages
    {
        public class Query : Pagination, IRequest<Messages.Model>
        {
            public int FolderId { get; set; }
            public string DelegatorID { get; set; }
            public string SearchText { get; set; }
            public ApprovalFilter AppFilter { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Messages.Model>
        {
            private readonly IAuthUserContext _authUserContext;
            private readonly IDelgRetrieval _delgRetrieval;

            public QueryHandler(IAuthUserContext authUserContext, IDelgRetrieval delgRetrieval)
            {
                _authUserContext = authUserContext;
                _delgRetrieval = delgRetrieval;
            }

            public async Task<Messages.Model> Handle(Query request, CancellationToken cancellationToken)
            {
                long ownerId = MessageGridOwner.Resolve(_authUserContext, _delgRetrieval, request.DelegatorID);
                IGridRetrieval gridRetrieval = ProviderBP.CreateGridRetrieval(ownerId);

                // With no Take, every row comes back as one page; with no Page, the first page is
                // read.
                int take = request.Take ?? int.MaxValue;
                int page = request.Page ?? 1;
                // An empty direction means no sort, "desc" in any case or with spaces means
                // descending, and any other text, e.g. "up", means ascending.
                OrderBy orderBy = string.IsNullOrEmpty(request.Direction) ? OrderBy.NONE
                    : request.Direction.Trim().ToUpper() == "DESC" ? OrderBy.DESC : OrderBy.ASC;
                // NullToString turns a missing search text into "" so Trim never runs on null.
                string search = request.SearchText.NullToString().Trim();

                // The approval folder lists approval requests; every other folder its messages.
                var rows = request.FolderId == (int)Folders.MessageApproval
                    ? gridRetrieval.GetApprovalMsgDt(request.AppFilter, search, page, take, request.SortBy, orderBy)
                    : gridRetrieval.GetUserMsgDt(page, take, request.SortBy, orderBy, request.FolderId, search);

                // The pattern joins the user's date and time formats with a space, e.g.
                // "dd/MM/yyyy" and "HH:mm" give "dd/MM/yyyy HH:mm".
                string timeZone = _authUserContext["CULTURE.TIME.ZONE"];
                string format = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];
                // The property list is read once and reused for every row.
                var properties = typeof(MessageRecord).GetProperties();

                var list = rows.Select(x =>
                {
                    // Each column x<Name> fills the record's property <Name>.
                    var row = (IDictionary<string, object>)x;
                    var record = new MessageRecord();
                    foreach (var property in properties)
                    {
                        // int properties get ConvertToInt, so unreadable text becomes 0; all other
                        // properties get the value as text. A null or missing column leaves the
                        // property at its default.
                        if (row.TryGetValue("x" + property.Name, out object value) && value != null)
                        {
                            property.SetValue(record, property.PropertyType == typeof(int) ? (object)ConversionUtils.ConvertToInt(value) : ConversionUtils.ConvertToString(value));
                        }
                    }
                    // This runs after the property loop, so the converted date text replaces any
                    // CreatedDate the loop set. FormatDateTimeToString reads the stored value as
                    // UTC.
                    if (row.TryGetValue("xCrDate", out object crDate) && crDate != null)
                    {
                        record.CreatedDate = crDate.FormatDateTimeToString(timeZone, format);
                    }
                    // Rows that fill no Id use their UserMsgID instead.
                    record.Id = record.Id ?? record.UserMsgID;
                    record.MsgTypeLabel = Localize.MessageType(record.MsgType);
                    return record;
                }).ToList();

                // Total is the retrieval's ItemCount, while Size counts only this page's rows, so
                // Total can exceed Size.
                return new Messages.Model
                {
                    FolderId = request.FolderId,
                    DelegatorID = request.DelegatorID,
                    Total = gridRetrieval.ItemCount,
                    Size = list.Count,
                    MessageList = list
                };
            }
        }
    }

    public class GetColumnData
    {
        public class Query : IRequest<Messages.Model>
        {
            public string XmlDefaultFilePath { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Messages.Model>
        {
            public async Task<Messages.Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // The localized layout first, else the site's default file (as the action buttons).
                string xml = WelsaRix.Web.Localization.User.MessageResx.MessageResource.MessageGridHeaderXml;
                // The file is read only when the localized layout is empty or whitespace.
                if (string.IsNullOrWhiteSpace(xml))
                {
                    xml = File.ReadAllText(Path.Combine(request.XmlDefaultFilePath, "MessageGridHeader.xml"));
                }

                // Takes every Column element at any depth. A missing name or label attribute gives
                // null, and a missing defwidth gives "auto". No column starts hidden.
                var columns = XDocument.Parse(xml).Descendants("Column").Select(c => new ColumnModel
                {
                    Field = (string)c.Attribute("name"),
                    Title = (string)c.Attribute("label"),
                    Width = (string)c.Attribute("defwidth") ?? "auto",
                    Hidden = false
                }).ToList();

                return new Messages.Model { ColumnData = columns.ToJsonString() };
            }
        }
    }

    public class GetTotalUnread
    {
        public class Query : IRequest<int>
        {
            public int FolderId { get; set; }
            public string DelegatorID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, int>
        {
            private readonly IAuthUserContext _authUserContext;
            private readonly IDelgRetrieval _delgRetrieval;
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IAuthUserContext authUserContext, IDelgRetrieval delgRetrieval, IObjRetrieval objRetrieval)
            {
                _authUserContext = authUserContext;
                _delgRetrieval = delgRetrieval;
                _objRetrieval = objRetrieval;
            }

            public async Task<int> Handle(Query request, CancellationToken cancellationToken)
            {
                long userId = ConversionUtils.ConvertToLong(_authUserContext["FxUserID"]);
                long ownerId = MessageGridOwner.Resolve(_authUserContext, _delgRetrieval, request.DelegatorID);
                // GetNewMsgCount receives 0 for the user's own folders and the delegator's ID
                // otherwise.
                return _objRetrieval.GetNewMsgCount(request.FolderId, ownerId == userId ? 0 : ownerId);
            }
        }
    }
}
