/*
 * Serves the message history timeline. QueryHandler fetches the history rows for a message id from
 * IGridRetrieval and applies Skip/Take paging. It projects each dictionary row into a Record, with
 * the date formatted in the user's culture and time zone and also in a fixed pattern. Rows sharing
 * a UID are then collapsed into one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;
using FENNOLIN.SL.Context;

namespace FENNOLIN.SL.User.Messages
{
    /// <summary>
    /// View Message History Grid
    /// </summary>
    public class History
    {
        public class Model : Pagination, IRequest
        {
            public Model()
            {
                // Empty by default, so the model can be enumerated even if Records is never
                // assigned.
                Records = Enumerable.Empty<Record>();
            }

            public IEnumerable<Record> Records { get; set; }
        }

        public class Record
        {
            public string UID { get; set; }

            public string PrimaryUser { get; set; }

            public string SecondaryUser { get; set; }

            public string Date { get; set; }

            public string ActionTitle { get; set; }

            public string ExtraInfo { get; set; }

            public string DateUtc { get; set; }

            /// <summary>
            /// Holds "true" or "false" as text, alternating from one projected row to the next.
            /// </summary>
            public string TimelineClass { get; set; }
        }

        public class Query : Pagination, IRequest<Model>
        {
            public string MsgID { get; set; }
        }


        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            public QueryHandler(IAuthUserContext authUserContext, IGridRetrieval gridRetrieval)
            {
                this._authUserContext = authUserContext;
                this._gridRetrieval = gridRetrieval;
            }

            public async Task<Model> Handle(Query request, System.Threading.CancellationToken cancellationToken)
            {
                var records = _gridRetrieval.GetMsgHistory(request.MsgID.ConvertToLong());

                var model = new Model()
                {
                    Skip = request.Skip,
                    Take = request.Take
                };

                // Paging is applied only when both Take and Skip are given; Take alone returns
                // every row, though both values are still echoed on the model.
                if (request.Take.HasValue)
                {
                    if (request.Skip.HasValue)
                    {
                        records = records.Skip(request.Skip.Value).Take(request.Take.Value);
                    }
                }

                var formatDateTime = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];
                // A fixed pattern independent of the user's culture, so DateUtc reads the same for
                // every user and sorts correctly as text.
                var utcFormat = "yyyy-MM-dd HH:mm:ss.fff";
                var timezone = _authUserContext["CULTURE.TIME.ZONE"];
                // Captured by the projection below and advanced once for each projected row.
                var index = 0;
                // After projection, rows sharing a UID keep only their first occurrence; paging
                // runs before this, so a page can hold fewer rows than Take.
                model.Records = records.Select(x =>
                    {
                        var row = (IDictionary<string, object>)x;

                        var xDate = row["xDate"];
                        // The post-increment hands IsOdd 0 for the first row, 1 for the second and
                        // so on, which drives TimelineClass.
                        bool isOdd = index++.IsOdd();
                        return new Record
                        {
                            UID = row["xUID"].ConvertToString(),
                            PrimaryUser = row["xPrimaryUser"].ConvertToString(),
                            SecondaryUser = row["xSecondaryUser"].ConvertToString(),
                            Date = xDate.FormatDateTimeToString(timezone, formatDateTime),
                            ActionTitle = row["xActionTitle"].ConvertToString(),
                            ExtraInfo = row["xExtraInfo"].ConvertToString(),
                            DateUtc = xDate.FormatDateTimeToString(utcFormat),
                            TimelineClass = isOdd ? @"true" : @"false"
                        };
                    })
                    .GroupBy(p => p.UID).Select(grp => grp.FirstOrDefault()).AsEnumerable();
                // Records stays deferred, so the projection and grouping run when the caller
                // enumerates it.
                return model;
            }
        }
    }
}
