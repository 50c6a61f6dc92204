/*
 * Serves an admin screen for blacklist publications and their dial-string entries through MediatR
 * requests and handlers. The two query handlers load raw rows, map them to flat records, then
 * filter, sort, count and optionally page them in memory, returning the total next to the page.
 * The publication record also acts as the save command: CommandHandler copies it and its entries
 * into entity objects, passes them to the admin manager and returns the id it gets back.
 * DeleteRecords carries string ids, which are parsed and handed to the manager in one call.
 */
using FluentValidation;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.GlobalSettings
{
    public class BlackListPublication
    {
        /// <summary>
        /// Result of a publication grid query: Total is the count after filtering, and BLPubRecords
        /// holds the rows, paged when the request sets both Skip and Take.
        /// </summary>
        public class BLPModel : Common.Pagination, IRequest
        {
            public IQueryable<BLPubRecords> BLPubRecords { get; set; }
        }

        public class BLEModel : Common.Pagination, IRequest
        {
            public IQueryable<BLEntryRecords> BLEntryRecords { get; set; }
        }

        /// <summary>
        /// Used both as a grid row and as the save request for CommandHandler, which answers with a
        /// ResponseModel. An empty or null Id is saved as publication id 0.
        /// </summary>
        public class BLPubRecords : IRequest<ResponseModel>
        {
            public string Id { get; set; }
            public string CrByUserName { get; set; }
            public string CreatorID { get; set; }
            public string Name { get; set; }
            public string Desc { get; set; }
            public bool IsActive { get; set; }
            public string IsActiveLabel { get; set; }
            public int MsgTypeID { get; set; }
            public string MsgTypeName { get; set; }
            public IEnumerable<BLEntryRecords> BlackListEntryList { get; set; }
        }

        /// <summary>
        /// FluentValidation's NotEmpty rejects a null, empty or whitespace-only Name; no other
        /// field is checked.
        /// </summary>
        public class BlPubRecordValidator : AbstractValidator<BLPubRecords>
        {
            public BlPubRecordValidator()
            {
                RuleFor(m => m.Name).NotEmpty();
            }
        }

        /// <summary>
        /// One dial-string row of a publication; BLpID is the owning publication's id as text.
        /// </summary>
        public class BLEntryRecords : IRequest
        {
            public string Id { get; set; }
            public string DialString { get; set; }
            public bool IsActive { get; set; }
            public string IsActiveLabel { get; set; }
            public string BLpID { get; set; }
        }

        /// <summary>
        /// Every entry in Ids must parse as an int, because DeleteCommandHandler parses each one.
        /// </summary>
        public class DeleteRecords : IRequest
        {
            public string[] Ids { get; set; }
        }

        public class BLPQuery : Common.Pagination, IRequest<BLPModel>
        {
        }

        /// <summary>
        /// BlpID is parsed as a long without a check, so null or non-numeric text throws before any
        /// data is read.
        /// </summary>
        public class BLEQuery : Common.Pagination, IRequest<BLEModel>
        {
            public string BlpID { get; set; }
        }

        public sealed class BLPQueryHandler : IRequestHandler<BLPQuery, BLPModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public BLPQueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
            }
            public async Task<BLPModel> Handle(BLPQuery request, CancellationToken cancellationToken)
            {
                var userId = _authUserContext["FxUserID"].ConvertToLong();
                var userName = _authUserContext["USER.NAME"];

                var dataDt = _gridRetrieval.GetBLPublicationDt();

                var records = dataDt.Select(x =>
                {
                    // Each row is read as a dictionary keyed by column names; the mapping below
                    // expects these x-prefixed keys to be present.
                    var row = (IDictionary<string, object>)x;
                    // The same value is unboxed as a bool for IsActive and cast to a nullable bool
                    // for the label, so a null value fails on the first cast.
                    var isActive = row["xIsActive"];
                    var msgTypeId = ConversionUtils.ConvertToInt(row["xMsgTypeID"]);
                    // A null id maps to 0. Otherwise the text is parsed, so "42" becomes 42 and is
                    // stored back as "42".
                    long blPubId = row["xBLpID"] != null ? long.Parse(row["xBLpID"].ToString()) : 0;
                    return new BLPubRecords
                    {
                        Id = blPubId.ToString(),
                        IsActive = (bool)isActive,
                        IsActiveLabel = ConversionUtils.BoolToString((bool?)isActive),
                        CrByUserName = row["xCrByUserName"].ToString(),
                        CreatorID = row["xCreatorID"].ToString(),
                        Name = row["xName"].ToString(),
                        Desc = row["xDesc"] != null ? row["xDesc"].ToString() : string.Empty,
                        MsgTypeID = int.Parse(row["xMsgTypeID"].ToString()),
                        MsgTypeName = msgTypeId.MessageType(),
                    };
                });
                // The Select is deferred, so the row mapping runs again each time the queryable is
                // enumerated: once for Count and again when the caller reads the page.
                var model = records.AsQueryable();

                model = Search(model, request);
                model = Sort(model, request);
                // Total is taken after Search and before paging, so it counts every matching row
                // and not just the returned page.
                var response = new BLPModel { Total = model.Count() };

                // Paging happens only when both Take and Skip are set; Take alone returns every
                // row. For example, Skip 20 with Take 10 returns matches 21 to 30.
                if (request.Take.HasValue)
                {
                    if (request.Skip.HasValue)
                    {
                        model = model.Skip(request.Skip.Value).Take(request.Take.Value);
                    }
                }

                response.BLPubRecords = model;

                return response;
            }

            /// <summary>
            /// Matches the filter as a lower-cased substring of Name, Desc or CrByUserName. Desc is
            /// never null here because the mapping turns null into an empty string.
            /// </summary>
            private IQueryable<BLPubRecords> Search(IQueryable<BLPubRecords> queryable, BLPQuery request)
            {
                if (!string.IsNullOrEmpty(request.Filter))
                {
                    var filter = request.Filter.ToLower();
                    queryable = queryable.AsQueryable().Where(x => x.Name.ToLower().Contains(filter) ||
                    x.Desc.ToLower().Contains(filter) ||
                    x.CrByUserName.ToLower().Contains(filter));
                }

                return queryable;
            }

            /// <summary>
            /// SortBy must equal one of the lowercase keys exactly, and an unknown key leaves the
            /// order unchanged. Any Direction other than "ASC" (trimmed, case ignored) sorts
            /// descending.
            /// </summary>
            private IQueryable<BLPubRecords> Sort(IQueryable<BLPubRecords> queryable, BLPQuery request)
            {
                if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
                {
                    if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
                    {
                        switch (request.SortBy)
                        {
                            case "isactive":
                                queryable = queryable.OrderBy(x => x.IsActive);
                                break;
                            case "msgtypename":
                                queryable = queryable.OrderBy(x => x.MsgTypeName);
                                break;
                            case "name":
                                queryable = queryable.OrderBy(x => x.Name);
                                break;
                            case "crbyusername":
                                queryable = queryable.OrderBy(x => x.CrByUserName);
                                break;
                            case "desc":
                                queryable = queryable.OrderBy(x => x.Desc);
                                break;
                        }
                    }
                    else
                    {
                        switch (request.SortBy)
                        {
                            case "isactive":
                                queryable = queryable.OrderByDescending(x => x.IsActive);
                                break;
                            case "msgtypename":
                                queryable = queryable.OrderByDescending(x => x.MsgTypeName);
                                break;
                            case "name":
                                queryable = queryable.OrderByDescending(x => x.Name);
                                break;
                            case "crbyusername":
                                queryable = queryable.OrderByDescending(x => x.CrByUserName);
                                break;
                            case "desc":
                                queryable = queryable.OrderByDescending(x => x.Desc);
                                break;
                        }
                    }
                }
                else
                {
                    // Id is a string, so this default order compares text: "10" comes before "9".
                    queryable = queryable.OrderBy(x => x.Id);
                }

                return queryable;
            }
        }

        public sealed class BLEQueryHandler : IRequestHandler<BLEQuery, BLEModel>
        {
            private readonly IObjRetrieval _objRetrieval;

            public BLEQueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }
            public async Task<BLEModel> Handle(BLEQuery request, CancellationToken cancellationToken)
            {
                long blpID = long.Parse(request.BlpID);
                // Entries are fetched for one publication only, and Search, Sort and the count
                // work on that list.
                var data = _objRetrieval.GetBLEntryList(blpID);

                var list = new List<BLEntryRecords>();
                foreach (var item in data)
                {
                    // The label comes from a localized yes/no text, while IsActive reads the
                    // nullable flag's Value, which throws for a null flag.
                    var isActiveLabel = Localize.YesNo(ConversionUtils.ToBool(item.IsActive));
                    list.Add(new BLEntryRecords
                    {
                        Id = item.BLeID.ToString(),
                        BLpID = item.BLpID.ToString(),
                        DialString = item.DialString,
                        IsActive = item.IsActive.Value,
                        IsActiveLabel = isActiveLabel
                    });
                }

                var model = list.AsQueryable();

                model = Search(model, request);
                model = Sort(model, request);
                // As with publications, Total is counted before paging.
                var response = new BLEModel { Total = model.Count() };

                // Paging again needs both Skip and Take; if either is missing, all matching
                // entries are returned.
                if (request.Take.HasValue)
                {
                    if (request.Skip.HasValue)
                    {
                        model = model.Skip(request.Skip.Value).Take(request.Take.Value);
                    }
                }

                response.BLEntryRecords = model;

                return response;
            }

            /// <summary>
            /// Only DialString is searched, as a case-insensitive substring.
            /// </summary>
            private IQueryable<BLEntryRecords> Search(IQueryable<BLEntryRecords> queryable, BLEQuery request)
            {
                if (!string.IsNullOrEmpty(request.Filter))
                {
                    queryable = queryable.AsQueryable().Where(x => x.DialString.ToLower().Contains(request.Filter.ToLower()));
                }

                return queryable;
            }

            /// <summary>
            /// "isactivelabel" orders by the localized yes/no text, not by the boolean, so the
            /// order depends on the current language's words. With no SortBy or Direction, entries
            /// are ordered by their string Id.
            /// </summary>
            private IQueryable<BLEntryRecords> Sort(IQueryable<BLEntryRecords> queryable, BLEQuery request)
            {
                if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
                {
                    if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
                    {
                        switch (request.SortBy)
                        {
                            case "isactivelabel":
                                queryable = queryable.OrderBy(x => x.IsActiveLabel);
                                break;
                            case "dialstring":
                                queryable = queryable.OrderBy(x => x.DialString);
                                break;
                        }
                    }
                    else
                    {
                        switch (request.SortBy)
                        {
                            case "isactivelabel":
                                queryable = queryable.OrderByDescending(x => x.IsActiveLabel);
                                break;
                            case "dialstring":
                                queryable = queryable.OrderByDescending(x => x.DialString);
                                break;
                        }
                    }
                }
                else
                {
                    queryable = queryable.OrderBy(x => x.Id);
                }

                return queryable;
            }
        }

        /// <summary>
        /// Carries the saved publication id, as text, back to the caller of the save command.
        /// </summary>
        public class ResponseModel : IRequest
        {
            public string BLpID { get; set; }
        }

        /// <summary>
        /// Builds a BlackListPub and its BlackListEntry list from the request and saves both in one
        /// call to the admin manager.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<BLPubRecords, ResponseModel>
        {
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task<ResponseModel> Handle(BLPubRecords model, CancellationToken cancellationToken)
            {
                var blPublication = new BlackListPub();
                blPublication.Name = model.Name;
                // A null description is stored as an empty string.
                blPublication.Desc = model.Desc ?? "";
                blPublication.IsActive = model.IsActive;
                blPublication.MsgTypeID = model.MsgTypeID;

                var blackListEntries = new List<BlackListEntry>();
                // Entries are copied only when the list is present and non-empty; otherwise an
                // empty list is passed to the manager.
                if (model.BlackListEntryList != null && model.BlackListEntryList.Any())
                {
                    model.BlackListEntryList.ToList().ForEach(a => blackListEntries.Add(new BlackListEntry
                    {
                        BLeID = a.Id.ConvertToLong(),
                        BLpID = a.BLpID.ConvertToLong(),
                        DialString = a.DialString,
                        IsActive = a.IsActive
                    }));
                }

                // An empty or null Id becomes 0, and any other Id is parsed as a long, so
                // non-numeric text throws before the save.
                blPublication.BLpID = !string.IsNullOrEmpty(model.Id) ? long.Parse(model.Id) : 0;
                // The manager returns the publication id it saved, which is sent back as text.
                long blPubID = _adminManager.SaveBLPub(blPublication, blackListEntries);
                return new ResponseModel { BLpID = blPubID.ToString() };
            }
        }

        public sealed class DeleteCommandHandler : IRequestHandler<DeleteRecords>
        {
            private readonly IAdminManager _adminManager;

            public DeleteCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            /// <summary>
            /// Every id is parsed before the empty check, so one non-numeric id throws before
            /// anything is deleted. An empty array skips the manager call, and a null Ids throws in
            /// the loop.
            /// </summary>
            public async Task Handle(DeleteRecords model, CancellationToken cancellationToken)
            {
                List<int> deleteEntityIds = new List<int>();
                foreach (var item in model.Ids)
                {
                    deleteEntityIds.Add(int.Parse(item));
                }
                if (model.Ids.Any())
                {
                    _adminManager.DeleteBLPubList(deleteEntityIds);
                }
            }
        }
    }
}
