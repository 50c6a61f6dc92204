/*
 * Lists the fax numbers that belong to a domain for a paged grid, and saves who each number is
 * assigned to. QueryHandler reads flat rows from grid retrieval and maps each one to a Record. It
 * then merges rows that share a number and domain into one record with joined assignees, and
 * sorts, counts and pages the result. SaveValidator checks the assignee type and requires
 * assignees for group or extension-holder types. CommandHandler compares the requested assignees
 * with the pool's current ones, then assigns the new ones and unassigns the dropped ones.
 */
using FluentValidation;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using G = WelsaRix.Web.Localization.Global;

namespace FENNOLIN.SL.Admin.DomainSettings
{
    public class FaxNumbers
    {
        public class Model : Pagination
        {
            public Model()
            {
                // Starting empty means a query that matches no rows returns an empty list rather
                // than null.
                Records = Enumerable.Empty<Record>();
            }
            public IEnumerable<Record> Records { get; set; }
        }

        public class Record : IRequest
        {
            public int DIDPoolId { get; set; }
            public string DIDNumber { get; set; }
            public string CountryCode { get; set; }
            public long DomainId { get; set; }
            public string DomainName { get; set; }
            public int AssigneeType { get; set; }
            /// <summary>
            /// After aggregation in QueryHandler this holds the assignee ids of all merged rows,
            /// joined with commas.
            /// </summary>
            public string Assignees { get; set; }
            public string AssigneesDesc { get; set; }
        }

        public class Query : Pagination, IRequest<Model>
        {
            public long DomainID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;

            public QueryHandler(IGridRetrieval gridRetrieval)
            {
                _gridRetrieval = gridRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                var model = new Model
                {
                    Skip = request.Skip,
                    Take = request.Take
                };

                // Each row is treated as an expando object: it is cast to a dictionary and read by
                // column name.
                var dtCollection = _gridRetrieval.GetFaxNumbersDt(request.DomainID, request.Filter);

                if(dtCollection.Any())
                {
                    var data = dtCollection.Select(x => {
                        IDictionary<string, object> expando = (IDictionary<string, object>)x;
                        // DIDNumber and CountryCode are read without a null check, so those
                        // columns must be non-null. DomainName and the assignee columns may be
                        // null.
                        return new Record()
                        {
                            DIDPoolId = ((object)expando["xDIDPoolID"]).ConvertToInt(),
                            DIDNumber = expando["xDIDNumber"].ToString(),
                            CountryCode = expando["xCountryCode"].ToString(),
                            DomainId = ((object)expando["xDomainID"]).ConvertToLong(),
                            DomainName = expando["xDomainName"]?.ToString(),
                            AssigneeType = ((object)expando["xAssigneeType"]).ConvertToInt(),
                            Assignees = expando["xAssignee"]?.ToString(),
                            AssigneesDesc = expando["xAssigneeDesc"]?.ToString()
                        };
                    }).AsQueryable();

                    // Rows are merged by pool, number, country and domain. For example, two rows
                    // for one number with assignees 12 and 15 and descriptions A and B give
                    // Assignees "12,15" and AssigneesDesc "A, B". AssigneeType comes from the
                    // first row of the group. A null assignee becomes an empty item in the joined
                    // text.
                    IQueryable<Record> aggreagatedData = data.GroupBy(g => new { g.DIDPoolId, g.DIDNumber, g.CountryCode, g.DomainId, g.DomainName }).Select(x => new Record
                    {
                        DIDPoolId = x.Key.DIDPoolId,
                        DIDNumber = x.Key.DIDNumber,
                        CountryCode = x.Key.CountryCode,
                        DomainId = x.Key.DomainId,
                        DomainName = x.Key.DomainName,
                        AssigneeType = x.Select(i => i.AssigneeType).FirstOrDefault(),
                        Assignees = string.Join(",", x.Select(i => i.Assignees)),
                        AssigneesDesc = string.Join(", ", x.Select(i => i.AssigneesDesc))
                    });

                    aggreagatedData = Sort(aggreagatedData, request);

                    // The total is counted after grouping and before paging, so it counts distinct
                    // numbers, not raw rows.
                    model.Total = aggreagatedData.Count();

                    // Paging is applied only when both Take and Skip are set. Take alone returns
                    // every record.
                    if (request.Take.HasValue)
                    {
                        if (request.Skip.HasValue)
                            aggreagatedData = aggreagatedData.Skip(request.Skip.Value).Take(request.Take.Value);
                    }

                    model.Records = aggreagatedData;
                }
                return model;
            }

            private IQueryable<Record> Sort(IQueryable<Record> queryable, Query request)
            {
                // Sorting is applied only when both SortBy and Direction are given. Otherwise the
                // records are ordered by DIDNumber ascending.
                if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
                {
                    // Any Direction other than ASC, after trimming and ignoring case, sorts
                    // descending.
                    if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // SortBy is matched case-sensitively against lowercase keys. An unknown
                        // key leaves the grouped order unchanged.
                        switch (request.SortBy)
                        {
                            case "didnumber":
                                queryable = queryable.OrderBy(x => x.DIDNumber);
                                break;
                            case "domainname":
                                queryable = queryable.OrderBy(x => x.DomainName);
                                break;
                            case "assigneesdesc":
                                queryable = queryable.OrderBy(x => x.AssigneesDesc);
                                break;
                        }
                    }
                    else
                    {
                        switch (request.SortBy)
                        {
                            case "didnumber":
                                queryable = queryable.OrderByDescending(x => x.DIDNumber);
                                break;
                            case "domainname":
                                queryable = queryable.OrderByDescending(x => x.DomainName);
                                break;
                            case "assigneesdesc":
                                queryable = queryable.OrderByDescending(x => x.AssigneesDesc);
                                break;
                        }
                    };
                }
                else
                {
                    queryable = queryable.OrderBy(x => x.DIDNumber);
                }
                return queryable;
            }
        }

        public class SaveQuery : IRequest
        {
            public int DIDPoolID { get; set; }
            public int AssigneeType { get; set; }
            public List<string> Assignees { get; set; } = new List<string>();
        }

        public class SaveValidator : AbstractValidator<SaveQuery>
        {
            public SaveValidator()
            {
                // The value checked is the assignee type, even though the lambda names it list.
                // Failures from both checks can be reported together.
                RuleFor(m => m.AssigneeType).Custom((list, context) =>
                {
                    // The whole SaveQuery is needed because the assignee requirement depends on
                    // the type.
                    var model = (SaveQuery)context.ParentContext.InstanceToValidate;

                    if (new[] { (int)FaxNumberAssignee.Unassigned, (int)FaxNumberAssignee.Group, (int)FaxNumberAssignee.ExtensionHolder }.Contains(list) == false)
                    {
                        context.AddFailure(G.ErrorMessage.InvalidAction);
                    }

                    // Only group and extension-holder types need assignees. An Unassigned save may
                    // send an empty list.
                    if (list == (int)FaxNumberAssignee.Group || list == (int)FaxNumberAssignee.ExtensionHolder)
                    {
                        if (model.Assignees.Any() == false)
                        {
                            context.AddFailure("Assignees", G.ErrorMessage.RequiredField);
                        }
                    }
                });
            }
        }

        public sealed class CommandHandler : IRequestHandler<SaveQuery>
        {
            private readonly IAdminManager _adminManager;
            private readonly IObjRetrieval _objRetrieval;
            public CommandHandler(IAdminManager adminManager, IObjRetrieval objRetrieval)
            {
                _adminManager = adminManager;
                _objRetrieval = objRetrieval;
            }

            public async Task Handle(SaveQuery model, CancellationToken cancellationToken)
            {
                List<long> new_fax_no = new List<long>();
                List<long> unassigendFaxNumber = new List<long>();
                // Each assignee string is parsed as a long, so a non-numeric entry throws a
                // FormatException before anything is saved.
                List<long> assigendFaxNumber = model.Assignees.Select(long.Parse).ToList();
                List<long> exisitingAssigendFaxNumber = _objRetrieval.GetAssigneesByDIDPool(model.DIDPoolID);

                // For example, current {1,2,3} and requested {2,3,4} give assign {4} and unassign
                // {1}. Except also removes duplicate ids here.
                if(exisitingAssigendFaxNumber.Any())
                {
                    new_fax_no = assigendFaxNumber.Except(exisitingAssigendFaxNumber).ToList();
                    unassigendFaxNumber = exisitingAssigendFaxNumber.Except(assigendFaxNumber).ToList();
                }
                else
                {
                    // With no current assignees, every requested id is assigned as sent,
                    // duplicates included. An empty request with current assignees unassigns all
                    // of them.
                    new_fax_no = assigendFaxNumber;
                }

                // Assigning runs before unassigning, and each call is made only when its list is
                // non-empty. Both calls pass the type from the request.
                if (new_fax_no.Any())
                    _adminManager.AssignFaxNumber(model.DIDPoolID, model.AssigneeType, new_fax_no);

                if (unassigendFaxNumber.Any())
                    _adminManager.UnassignFaxNumber(model.DIDPoolID, model.AssigneeType, unassigendFaxNumber);
            }
        }
    }
}
