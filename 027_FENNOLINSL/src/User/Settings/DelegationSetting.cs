/*
 * Serves a paged grid of delegation profiles and deletes profiles by ID, through MediatR request
 * handlers. A Query goes to QueryHandler, which initialises its GridHandler base and returns the
 * base's Total and row set as a Model. Its overrides supply the raw rows, convert two flag
 * columns, filter by name and sort. A DeleteRecords request goes to DeleteCommandHandler, which
 * parses the string IDs and passes them to the user manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.User.Settings
{
	public class DelegationSetting
	{
		public class Model: Common.Pagination, IRequest
		{
			public IEnumerable<Record> DelegationSettings { get; set; }
		}

		public class Record
		{
			public string ProfileID { get; set; }
			public string CrDate { get; set; }
			public string Name { get; set; }
			public string Desc { get; set; }

			public bool MoveToTrash { get; set; }
			public bool ForwardToUser { get; set; }
			public bool ForwardToFax { get; set; }
			public bool Print { get; set; }
			public bool Send { get; set; }
			public bool ResendMsg { get; set; }
			public bool RetryFailed { get; set; }
			public bool Assign { get; set; }
			public bool Delete { get; set; }
			public bool Approval { get; set; }
			public bool Tracking { get; set; }

			public bool PersonalFolder { get; set; }
			public int DelegateeCount { get; set; }
		}

		public class DeleteRecords : IRequest
		{
			public string[] Ids { get; set; }
		}

		public class Query : Common.Pagination, IRequest<Model>
		{
		}


		public sealed class QueryHandler : GridHandler<Record, Query>, IRequestHandler<DelegationSetting.Query, DelegationSetting.Model>
		{
			private readonly IGridRetrieval _gridRetrieval;
			private readonly IAuthUserContext _authUserContext;

			public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext)
			{
				_gridRetrieval = gridRetrieval;
				_authUserContext = authUserContext;
			}

			public async Task<DelegationSetting.Model> Handle(Query request, CancellationToken cancellationToken)
			{
				InitGrid(request, "ProfileID", "x", false);
					
				return new DelegationSetting.Model
				{
					Total = Total,
					DelegationSettings = Query.AsEnumerable()
				};
			}


			/// <summary>
			/// Any value other than the exact string "0" counts as true, so "1", "" and "N" all set
			/// the flag. The indexer throws if either column key is missing from the row.
			/// </summary>
			public override Record CustomRecordCondition( Record record, IDictionary<string, object> item) {
				string personalFolder = ConversionUtils.ConvertToString(item["xPersonalFolder"]);
				record.PersonalFolder = personalFolder.Equals("0") ? false : true;

				string sendValue = ConversionUtils.ConvertToString(item["xSend"]);
				record.Send = sendValue.Equals("0") ? false : true;
				
				return record;
			}

			public override IEnumerable<dynamic> InitData(Query request)
			{
				return _gridRetrieval.GetUserDelgProfileDt();
			}

			public override IQueryable<Record> Search(IQueryable<Record> query, Query request)
			{
				if (!string.IsNullOrEmpty(request.Filter))
				{
					// Matches a substring of Name only, ignoring case. For example, the filter
					// "Fax" keeps "Night fax routing".
					query = query.AsQueryable().Where(x => x.Name.ToLower().Contains(request.Filter.ToLower()));
				}

				return query;
			}

			public override IQueryable<Record> Sort(IQueryable<Record> queryable, Query request)
			{
				// A column sort needs both SortBy and Direction. If either is missing, the rows
				// fall back to ProfileID ascending.
				if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
				{
					// Direction is trimmed and compared ignoring case, so " asc " sorts ascending.
					// Every other value, not only DESC, sorts descending.
					if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
					{
						// SortBy is matched case-sensitively against lowercase keys. An unknown
						// key such as "Name" leaves the rows in the order they came in.
						switch (request.SortBy)
						{
							case "name":
								queryable = queryable.OrderBy(x => x.Name);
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
							case "delegateecount":
								queryable = queryable.OrderByDescending(x => x.DelegateeCount);
								break;
						}
					}
				}
				else
				{
					queryable = queryable.OrderBy(x => x.ProfileID);
				}
				return queryable;
			}
		}

		public sealed class DeleteCommandHandler : IRequestHandler<DeleteRecords>
		{
			private readonly IUserManager _userManager;

			public DeleteCommandHandler(IUserManager userManager)
			{
				this._userManager = userManager;
			}

			public async Task Handle(DeleteRecords model, CancellationToken cancellationToken)
			{
				// Each ID goes through Convert.ToInt32, which throws FormatException for text such
				// as "abc" and turns a null entry into 0. The whole list is converted before the
				// delete call. One bad ID therefore stops the request before anything is passed to
				// the user manager.
				List<int> ids = model.Ids.Select(x => Convert.ToInt32(x)).ToList();
				this._userManager.DeleteDelgProfileList(ids);
			}

		}
	}
}
