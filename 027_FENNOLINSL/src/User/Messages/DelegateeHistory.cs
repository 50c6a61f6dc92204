/*
 * Builds the paged, sortable delegation action trail for one message as grid rows, served through
 * MediatR. QueryHandler passes the request to its GridHandler base through InitGrid, then returns
 * the base's Total and Query as the Model. Its overrides supply the pieces. InitData fetches the
 * raw rows for the message id from IGridRetrieval. CustomRecordCondition turns each dictionary row
 * into a Record with a culture-formatted date and localized action text, and Sort orders the
 * resulting queryable. LocalizeDelgHistoryMessage fills localized templates from the key=value
 * pairs carried in a row's extra comment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using WelsaRix.Web.Localization;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Uti;
using FENNOLIN.Permissions;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using Global = WelsaRix.Web.Localization.Global;
using MediatR;
using Microsoft.Owin.Security;

namespace FENNOLIN.SL.User.Messages
{
    /// <summary>
    /// Groups the request, response, row and handler types for the delegation history grid under
    /// one name.
    /// </summary>
    public class DelegateeHistory
    {
        public class Model : Pagination, IRequest
        {
            /// <summary>
            /// Rows for the requested page, kept as IQueryable so ordering can still be composed
            /// over them.
            /// </summary>
            public IQueryable<Record> Records { get; set; }
        }

        public class Record: IRequest
        {
            public string Delegatee { get; set; }
            public int ActionID { get; set; }
            public string Delegator { get; set; }
            /// <summary>
            /// Raw action time used for sorting; ActionDateFormat holds the display text of the
            /// same value.
            /// </summary>
            public DateTime ActionDate { get; set; }
            public string ActionDateFormat { get; set; }
            public string ActionTitle { get; set; }
            public string ActionDesc { get; set; }
            /// <summary>
            /// Raw extra data for the action, read before the action id switch so some action ids
            /// can build their description from its key=value pairs.
            /// </summary>
            public string ExtraComment { get; set; }
        }

        public class Query : Pagination, IRequest<Model>
        {
            /// <summary>
            /// Message id as text; InitData converts it to a 64-bit number before asking for the
            /// trail.
            /// </summary>
            public string MessageId { get; set; }
        }

        public class QueryHandler : GridHandler<Record, Query>, IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            /// <summary>
            /// Supplies the user's culture settings (date pattern, time pattern, time zone) used to
            /// build ActionDateFormat.
            /// </summary>
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext)
            {
                this._gridRetrieval = gridRetrieval;
                this._authUserContext = authUserContext;
            }


            /// <summary>
            /// InitGrid has to run first, because Total and Query are read from the base class
            /// afterwards and the Model only copies them.
            /// </summary>
            public async Task<Model> Handle(Query request, System.Threading.CancellationToken cancellationToken)
            {
                InitGrid(request, "", "x", true);

                return new Model
                {
                    Total = Total,
                    Records = Query
                };
            }

            /// <summary>
            /// Supplies the raw rows for the grid, the delegation action trail of the requested
            /// message; CustomRecordCondition later reads each row as a dictionary.
            /// </summary>
            public override IEnumerable<object> InitData(Query request)
            {
                return _gridRetrieval.GetDelgActionTrail(request.MessageId.ConvertToInt64());
            }

            /// <summary>
            /// Maps one raw row onto record. A field is copied only when its key exists, so a
            /// missing key leaves the default (null strings, ActionID 0, DateTime.MinValue). Order
            /// matters: Delegatee and ExtraComment are filled before the xActionID switch, which
            /// uses them as the description argument and as template values. Keys are matched
            /// exactly, case included.
            /// </summary>
            public override Record CustomRecordCondition(Record record, IDictionary<string, object> item)
            {
                var xDelegatee = "xDelegatee";
                if (item.ContainsKey(xDelegatee))
                {
                    var delg = item[xDelegatee];
                    record.Delegatee = delg.ConvertToString();
                }

                var xDelegator = "xDelegator";
                if (item.ContainsKey(xDelegator))
                {
                    var rec = item[xDelegator];
                    record.Delegator = rec.ConvertToString();
                }

                var xActionDate = "xActionDate";
                if (item.ContainsKey(xActionDate))
                {
                    var adtime = item[xActionDate];
                    // The time zone feeds only the display formatting below; ActionDate keeps the
                    // value exactly as Convert.ToDateTime reads it.
                    var timezone = _authUserContext["CULTURE.TIME.ZONE"];
                    record.ActionDate = Convert.ToDateTime(adtime);
                    // Joins the user's date and time patterns with one space, e.g. "dd/MM/yyyy"
                    // and "HH:mm" give "dd/MM/yyyy HH:mm".
                    var formatDateTime = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];
                    record.ActionDateFormat = adtime.FormatDateTimeToString(timezone, formatDateTime);

                }

                var xActionTitle = "xActiontitle";
                if (item.ContainsKey(xActionTitle))
                {
                    var action = item[xActionTitle];
                    record.ActionTitle = action.ConvertToString();
                }

                var xADesc = "xActionDesc";
                if (item.ContainsKey(xADesc))
                {
                    var desc = item[xADesc];
                    record.ActionDesc = desc.ConvertToString();
                }

                var xComment = "xExtraComment";
                if (item.ContainsKey(xComment))
                {
                    var comment = item[xComment];
                    record.ExtraComment = comment.ConvertToString();
                }

                // For the ids listed in the switch, ActionID decides the final title and
                // description and overrides whatever the row supplied above.
                var xID = "xActionID";
                if (item.ContainsKey(xID))
                {
                    var actionId = item[xID];
                    record.ActionID = ConversionUtils.ConvertToInt(actionId);
                    // The delegatee name is passed as the first format argument to each localized
                    // description.
                    var user = record.Delegatee;
                    // Ids not listed below keep the title and description taken from the row.
                    switch (record.ActionID)
                    {
                        case 7001: // Move to Trash
                            record.ActionTitle = Global.Message.TitleMoveToTrash.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescMoveToTrash.Trim(), user);
                            break;
                        case 7002: // Forward To User
                            record.ActionTitle = Global.Message.TitleForwardToUser.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescForwardToUser.Trim(), user);
                            break;
                        case 7003: // Forward To Fax
                            record.ActionTitle = Global.Message.TitleForwardToFax.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescForwardToFax.Trim(), user);
                            break;
                        case 7004: // Print
                            record.ActionTitle = Global.Message.TitlePrint.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescPrint.Trim(), user);
                            break;
                        case 7005: // Send
                            record.ActionTitle = Global.Message.TitleSend.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescSend.Trim(), user);
                            break;
                        case 7006: // Resend
                            record.ActionTitle = Global.Message.TitleResend.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescResend.Trim(), user);
                            break;
                        case 7007: // Retry
                            record.ActionTitle = Global.Message.TitleRetry.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescRetry.Trim(), user);
                            break;
                        case 7008: // Assign
                            record.ActionTitle = Global.Message.TitleAssign.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescAssign.Trim(), user);
                            break;
                        case 7009: // Delete
                            record.ActionTitle = Global.Message.TitleDelete.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescDelete.Trim(), user);
                            break;
                        case 7010: // Approval
                            record.ActionTitle = Global.Message.TitleApproval.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescApproval.Trim(), user);
                            break;
                        case 7011: // Cancel
                            record.ActionTitle = Global.Message.TitleCancel.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescCancel.Trim(), user);
                            break;
                        case 7012: // Pause
                            record.ActionTitle = Global.Message.TitlePause.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescPause.Trim(), user);
                            break;
                        case 7013: // Save
                            record.ActionTitle = Global.Message.TitleSave.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescSave.Trim(), user);
                            break;
                        case 7014: // Resume
                            record.ActionTitle = Global.Message.TitleResume.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescResume.Trim(), user);
                            break;
                        case 7015: // Mark as Read
                            record.ActionTitle = Global.Message.TitleRead.Trim();
                            record.ActionDesc = string.Format(Global.Message.DescRead.Trim(), user);
                            break;
                        case 7018: // Move to Personal Archive
                            record.ActionTitle = Global.Message.TitleMoveToPersonal.Trim();
                            // In this case and in 7044 to 7046, the description is the localized
                            // template filled from the pairs in ExtraComment; when ExtraComment is
                            // empty, the row's own description is kept.
                            record.ActionDesc = !string.IsNullOrEmpty(record.ExtraComment) ? LocalizeDelgHistoryMessage(Global.Message.DescMoveToPersonal.Trim(), record.ExtraComment) : record.ActionDesc;
                            break;
                        // Accept and Reject fall through to a bare break, so the row's own title
                        // and description remain.
                        case 7016: // Accept
                        case 7017: // Reject
                            break;
                        case 7044: // Print Local
                            record.ActionTitle = Global.Message.TitlePrintLocal.Trim();
                            record.ActionDesc = !string.IsNullOrEmpty(record.ExtraComment) ? LocalizeDelgHistoryMessage(Global.Message.DescPrintLocal.Trim(), record.ExtraComment) : record.ActionDesc;
                            break;
                        case 7045: // Save as PDF
                            record.ActionTitle = Global.Message.TitleSaveAsPDF.Trim();
                            record.ActionDesc = !string.IsNullOrEmpty(record.ExtraComment) ? LocalizeDelgHistoryMessage(Global.Message.DescSaveAsPDF.Trim(), record.ExtraComment) : record.ActionDesc;
                            break;
                        case 7046: // Save as TIF
                            record.ActionTitle = Global.Message.TitleSaveAsTIF.Trim();
                            record.ActionDesc = !string.IsNullOrEmpty(record.ExtraComment) ? LocalizeDelgHistoryMessage(Global.Message.DescSaveAsTIF.Trim(), record.ExtraComment) : record.ActionDesc;
                            break;
                    }
                }

                return record;
            }

            /// <summary>
            /// Applies the grid's requested ordering only when both SortBy and Direction are
            /// non-empty; otherwise the queryable is returned unchanged.
            /// </summary>
            public override IQueryable<Record> Sort(IQueryable<Record> queryable, Query request)
            {
                //sort by dynamic not used maintained for performance
                if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
                {
                    // Direction is trimmed and compared ignoring case, so "asc" or " ASC " sorts
                    // ascending, and any other non-empty value sorts descending.
                    if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // SortBy is matched case-sensitively against the keys below; an unknown
                        // key leaves the order unchanged.
                        switch (request.SortBy)
                        {
                            // The formatted-date column sorts by the underlying ActionDate, so the
                            // order is chronological rather than by the text of the display
                            // string.
                            case "actiondateformat":
                                queryable = queryable.OrderBy(x => x.ActionDate);
                                break;
                            case "delegator":
                                queryable = queryable.OrderBy(x => x.Delegator);
                                break;
                            case "actionDesc":
                                queryable = queryable.OrderBy(x => x.ActionDesc);
                                break;
                            case "actiontitle":
                                queryable = queryable.OrderBy(x => x.ActionTitle);
                                break;
                            case "delegatee":
                                queryable = queryable.OrderBy(x => x.Delegatee);
                                break;
                            default:
                                //none
                                break;
                        }
                    }
                    else
                    {
                        switch (request.SortBy)
                        {
                            case "actiondateformat":
                                queryable = queryable.OrderByDescending(x => x.ActionDate);
                                break;
                            case "delegator":
                                queryable = queryable.OrderByDescending(x => x.Delegator);
                                break;
                            case "actionDesc":
                                queryable = queryable.OrderByDescending(x => x.ActionDesc);
                                break;
                            case "actiontitle":
                                queryable = queryable.OrderByDescending(x => x.ActionTitle);
                                break;
                            case "delegatee":
                                queryable = queryable.OrderByDescending(x => x.Delegatee);
                                break;
                            default:
                                //none
                                break;
                        }
                    }
                }
                return queryable;
            }

            /// <summary>
            /// Parses extra_data format {key=value} and localizes non-value placeholders.
            /// Values (filenames, paths, printer names) are kept as-is.
            /// </summary>
            private string LocalizeDelgHistoryMessage(string messageTemplate, string extraComment)
            {
                // When either input is empty, extraComment comes back unchanged, so a null or
                // empty comment yields null or empty.
                if (string.IsNullOrEmpty(messageTemplate) || string.IsNullOrEmpty(extraComment))
                {
                    return extraComment;
                }

                // Captures each {key=value} pair. The key allows word characters only, and the
                // lazy value stops at the first closing brace, so a value cannot contain "}".
                var regex = new System.Text.RegularExpressions.Regex(@"\{(\w+)=(.+?)\}");
                var matches = regex.Matches(extraComment);

                // A comment with no pair in this form is returned as-is instead of the template.
                if (matches.Count == 0)
                {
                    return extraComment;
                }

                // A repeated key keeps its last value, because later matches overwrite earlier
                // entries.
                var values = new Dictionary<string, string>();
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    values[match.Groups[1].Value] = match.Groups[2].Value;
                }

                // Example: the template "Saved {file} to {folder}" with the comment
                // "{file=a.pdf}{folder=Docs}" yields "Saved a.pdf to Docs". Pairs whose key has no
                // placeholder are ignored, and placeholders with no pair stay in the text.
                var result = messageTemplate;

                foreach (var kvp in values)
                {
                    if (result.Contains("{" + kvp.Key + "}"))
                    {
                        result = result.Replace("{" + kvp.Key + "}", kvp.Value);
                    }
                }

                return result;
            }
        }

    }
}
