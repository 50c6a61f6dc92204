/*
 * Serves the admin grid of a user's delegation profiles and its bulk delete through MediatR
 * requests. QueryHandler first checks the user's delegation permission. When the permission is
 * granted, it turns each raw row from the grid retrieval into a Record with localized send and
 * personal-folder labels, then filters by search text, counts, sorts and pages the result, in that
 * order. Total is taken before paging so the grid can show the full match count.
 * DeleteCommandHandler converts the posted string ids to integers and passes them all to the admin
 * manager in one call. The handler's _userId field carries the parsed user id within one Handle
 * call.
 */
using System.Linq;
using MediatR;
using FENNOLIN.SL.Extension;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.SL.Common;
using System.Threading;
using System;
using WelsaRix.Web.Localization;
using Delegation = WelsaRix.Web.Localization.Admin.DomainManagement.Manage.Delegation;
using System.Threading.Tasks;
using System.Collections.Generic;
using FENNOLIN.SL.Admin.DomainManagement.Manage;

namespace FENNOLIN.SL.Admin.DomainManagement.Manage
{
    public class ManageUserDelegation
    {
        /// <summary>
        /// Response for the grid. When the user lacks the delegation permission, ShowDelegationTab
        /// stays false, Total stays 0 and Records stays null, so callers must check the flag before
        /// enumerating Records.
        /// </summary>
        public class Model : IRequest
        {
            public bool ShowDelegationTab { get; set; }
            public int Total { get; set; }
            /// <summary>
            /// Records holds a deferred query: the projection, filtering, sorting and paging run
            /// again whenever the caller enumerates it after Handle has returned.
            /// </summary>
            public IQueryable<FENNOLIN.SL.Admin.DomainManagement.Manage.ManageUserDelegation.Record> Records { get; set; }
        }
        /// <summary>
        /// One grid row. Send and PersonalFolder keep the stored integer codes, which are what
        /// sorting uses, while SendLabel and PersonalFolderLabel hold the localized text that the
        /// search matches against.
        /// </summary>
        public class Record
        {
            public string ProfileID { get; set; }
            public string CrDate { get; set; }
            public string Name { get; set; }
            public string Desc { get; set; }
            public int PersonalFolder { get; set; }
            public string PersonalFolderLabel { get; set; }
            public int DelegateeCount { get; set; }
            public bool MoveToTrash { get; set; }
            public bool ForwardToUser { get; set; }
            public bool ForwardToFax { get; set; }
            public bool Print { get; set; }
            public bool Download { get; set; }
            public bool ViewImage { get; set; }
            public int Send { get; set; }
            public string SendLabel { get; set; }
            public bool ResendMsg { get; set; }
            public bool RetryFailed { get; set; }
            public bool Assign { get; set; }
            public bool Delete { get; set; }
            public bool Approval { get; set; }
            public bool Tracking { get; set; }
        }

        /// <summary>
        /// Ids are profile ids as strings, and each one must parse as an Int32 for the delete to
        /// run.
        /// </summary>
        public class DeleteRecords : IRequest
        {
            public string[] Ids { get; set; }
        }

        /// <summary>
        /// Skip, Take, SortBy and Direction are inherited from Pagination; UserId names the user
        /// whose profiles are listed and is parsed to a long in the handler.
        /// </summary>
        public class Query : Pagination, IRequest<Model>
        {
            private string _SearchText;

            public string UserId { get; set; }
            /// <summary>
            /// The value is trimmed both on set and on get, so a value made only of spaces becomes
            /// empty and then skips the search filter in Handle.
            /// </summary>
            public string SearchText
            {
                get
                {
                    return _SearchText.ConvertToString().Trim();
                }
                set
                {
                    _SearchText = value.ConvertToString().Trim();
                }
            }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IObjRetrieval _objRetrieval;

            /// <summary>
            /// Set at the start of each Handle call from request.UserId and read only within that
            /// call.
            /// </summary>
            private long _userId;

            public QueryHandler(IGridRetrieval gridRetrieval, IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _objRetrieval = objRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                _userId = request.UserId.ConvertToLong();

                Model model = new Model()
                {
                    ShowDelegationTab = false
                };

                // This permission key gates the whole listing: without it the method returns the
                // model with no records and fetches no grid data.
                if (_objRetrieval.GetUserPermission(_userId, "USER.DELEGATION.ALLOW"))
                {
                    model.ShowDelegationTab = true; 

                    // Because the lambda has a block body, this is an in-memory LINQ to Objects
                    // projection; AsQueryable only wraps it, so the later Where, OrderBy and
                    // Skip/Take also run in memory. Each row is read as a string-keyed dictionary,
                    // and the labels are computed here so the search below can match them.
                    IQueryable<Record> queryable = _gridRetrieval.GetUserDelgProfileDt(_userId).Select(x =>
                    {
                        var d = (System.Collections.Generic.IDictionary<string, object>)x;

                        return new Record()
                        {
                            ProfileID = d["xProfileID"].ToString(),
                            CrDate = d["xCrDate"].ToString(),
                            Name = d["xName"].ToString(),
                            Desc = d["xDesc"].ToString(),                          
                            MoveToTrash = d["xMoveToTrash"].ToBool(),
                            ForwardToUser = d["xForwardToUser"].ToBool(),
                            ForwardToFax = d["xForwardToFax"].ToBool(),                            
                            Print = d["xPrint"].ToBool(),                            
                            Send = d["xSend"].ConvertToInt(),
                            SendLabel = ConvertSendLabel(d["xSend"].ConvertToInt()),
                            ResendMsg = d["xResendMsg"].ToBool(),
                            RetryFailed = d["xRetryFailed"].ToBool(),
                            Assign = d["xAssign"].ToBool(),
                            Delete = d["xDelete"].ToBool(),
                            Approval = d["xApproval"].ToBool(),
                            Tracking = d["xTracking"].ToBool(),
                            PersonalFolder = d["xPersonalFolder"].ConvertToInt(),
                            PersonalFolderLabel = ConvertPersonalFolderLabel(d["xPersonalFolder"].ConvertToInt()),
                            DelegateeCount = d["xDelegateeCount"].ConvertToInt(),
                            Download = d["xDownload"].ToBool(),
                            ViewImage = d["xViewImage"].ToBool()
                        };
                    }).AsQueryable();

                    // A case-insensitive substring match on the name and the two localized labels
                    // only; Desc and the boolean rights are not searched. Example: searching "fax"
                    // keeps a profile named "Fax team" whatever its labels say.
                    if (!string.IsNullOrEmpty(request.SearchText))
                    {
                        queryable = queryable.Where(q => q.Name.ToLower().Contains(request.SearchText.ToLower()) ||
                                                         q.SendLabel.ToLower().Contains(request.SearchText.ToLower()) ||                                                    
                                                         q.PersonalFolderLabel.ToLower().Contains(request.SearchText.ToLower()));
                                                    
                    }

                    // The count is taken after the search filter but before paging. With 45
                    // matches and Take 10, Total is still 45 while Records holds 10 rows.
                    model.Total = queryable.Count();
                    queryable = Sort(queryable, request);


                    // Paging applies only when both Take and Skip are present, so Take without
                    // Skip returns every match. Example: Skip 20 and Take 10 yield the 21st to
                    // 30th sorted matches.
                    if (request.Take.HasValue)
                    {
                        if (request.Skip.HasValue)
                        {
                            queryable = queryable.Skip(request.Skip.Value).Take(request.Take.Value);
                        }
                    }

                    model.Records = queryable;
                }

               

                // Nothing is awaited; Task.FromResult wraps the finished model, so the method
                // completes synchronously.
                return await Task.FromResult(model);
            }

            /// <summary>
            /// Maps a stored send code to its localized label. Any code other than the two named
            /// ProfileSend values, including unknown ones, falls back to Delegation.SendLabel.
            /// </summary>
            private string ConvertSendLabel(int value)
            {                
                string label = Delegation.SendLabel;
                switch (value)
                {
                    case (int)Constant.Delg.ProfileSend.NewMessage:
                        label = Delegation.SendLabel1;
                        break;
                    case (int)Constant.Delg.ProfileSend.NewAndForwardedMessage:
                        label = Delegation.SendLabel2;
                        break;                   

                }

                return label;
            }

            /// <summary>
            /// Maps a stored personal-folder code to its localized label. Any code other than the
            /// two named ProfileFolder values falls back to Delegation.PersonalFolderLabel.
            /// </summary>
            private string ConvertPersonalFolderLabel(int value)
            {
                string label = Delegation.PersonalFolderLabel;
                switch (value)
                {
                    case (int)Constant.Delg.ProfileFolder.AllMessages:
                        label = Delegation.PersonalFolderLabel1;
                        break;
                    case (int)Constant.Delg.ProfileFolder.AssignedMessagesAll:
                        label = Delegation.PersonalFolderLabel2;
                        break;
                }

                return label;
            }

            /// <summary>
            /// Ordering is applied only when both SortBy and Direction are set; otherwise rows sort
            /// by Name ascending. Direction is trimmed and compared case-insensitively to ASC, and
            /// any other value, such as "desc" or "x", sorts descending. SortBy must match a case
            /// label exactly in lower case. An unmatched key, including crdate, desc, download or
            /// viewimage, leaves the filtered rows in the order the retrieval returned them.
            /// </summary>
            private IQueryable<Record> Sort(IQueryable<Record> queryable, Query request)
            {
                if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
                {
                    if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
                    {
                        switch (request.SortBy)
                        {
                            case "name":
                                queryable = queryable.OrderBy(x => x.Name);
                                break;
                            case "movetotrash":
                                queryable = queryable.OrderBy(x => x.MoveToTrash);
                                break;
                            case "forwardtouser":
                                queryable = queryable.OrderBy(x => x.ForwardToUser);
                                break;
                            case "forwardtofax":
                                queryable = queryable.OrderBy(x => x.ForwardToFax);
                                break;
                            case "print":
                                queryable = queryable.OrderBy(x => x.Print);
                                break;
                            case "send":
                                queryable = queryable.OrderBy(x => x.Send);
                                break;
                            case "resendmsg":
                                queryable = queryable.OrderBy(x => x.ResendMsg);
                                break;
                            case "retryfailed":
                                queryable = queryable.OrderBy(x => x.RetryFailed);
                                break;
                            case "assign":
                                queryable = queryable.OrderBy(x => x.Assign);
                                break;
                            case "delete":
                                queryable = queryable.OrderBy(x => x.Delete);
                                break;
                            case "approval":
                                queryable = queryable.OrderBy(x => x.Approval);
                                break;
                            case "tracking":
                                queryable = queryable.OrderBy(x => x.Tracking);
                                break;
                            case "personalfolder":
                                queryable = queryable.OrderBy(x => x.PersonalFolder);
                                break;
              
                            case "delegateecount":
                                queryable = queryable.OrderBy(x => x.DelegateeCount);
                                break;
                        }
                    }
                    else
                    {
                        switch (request.SortBy)
                        {
                            case "name":
                                queryable = queryable.OrderByDescending(x => x.Name);
                                break;
                            case "movetotrash":
                                queryable = queryable.OrderByDescending(x => x.MoveToTrash);
                                break;
                            case "forwardtouser":
                                queryable = queryable.OrderByDescending(x => x.ForwardToUser);
                                break;
                            case "forwardtofax":
                                queryable = queryable.OrderByDescending(x => x.ForwardToFax);
                                break;
                            case "print":
                                queryable = queryable.OrderByDescending(x => x.Print);
                                break;
                            case "send":
                                queryable = queryable.OrderByDescending(x => x.Send);
                                break;
                            case "resendmsg":
                                queryable = queryable.OrderByDescending(x => x.ResendMsg);
                                break;
                            case "retryfailed":
                                queryable = queryable.OrderByDescending(x => x.RetryFailed);
                                break;
                            case "assign":
                                queryable = queryable.OrderByDescending(x => x.Assign);
                                break;
                            case "delete":
                                queryable = queryable.OrderByDescending(x => x.Delete);
                                break;
                            case "approval":
                                queryable = queryable.OrderByDescending(x => x.Approval);
                                break;
                            case "tracking":
                                queryable = queryable.OrderByDescending(x => x.Tracking);
                                break;
                            case "personalfolder":
                                queryable = queryable.OrderByDescending(x => x.PersonalFolder);
                                break;                         
                            case "delegateecount":
                                queryable = queryable.OrderByDescending(x => x.DelegateeCount);
                                break;
                        }
                    }
                }
                else
                {
                    // This is the default order when no sort is requested, so paged results still
                    // follow the name order.
                    queryable = queryable.OrderBy(x => x.Name);
                }

                return queryable;
            }
        }

        public sealed class DeleteCommandHandler : IRequestHandler<DeleteRecords>
        {
            private readonly IAdminManager _adminManager;           

            public DeleteCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;               
            }

            public async Task Handle(DeleteRecords model, CancellationToken cancellationToken)
            {
                // ToList parses every id before the manager is called, so a non-numeric id throws
                // a FormatException and nothing is deleted; a null entry converts to 0.
                var ids = model.Ids.Select(x => Convert.ToInt32(x)).ToList();
                // All ids go to the admin manager in one call. The handler returns no result and
                // reports nothing about which profiles were removed.
                _adminManager.DeleteDelgProfileList(ids);

            }

        }
    }
}
