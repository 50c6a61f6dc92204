/*
 * Lists the inbound routes for the signed-in user by mapping each untyped row from grid retrieval
 * into a typed Record. Rows keep the order retrieval returns them in. The full list is returned at
 * once with its count, so there is no paging.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.User.Settings.InboundRouting
{
    /// <summary>
    /// The inbound routes that deliver to the signed-in user or to a group the user belongs to,
    /// highest priority first (read only; the admin's Global InboundRouting edits them).
    /// </summary>
    public class GridQuery : IRequest<GridModel>
    {
    }

    public class GridModel
    {
        public List<Record> Records { get; set; }
        public int Total { get; set; }
    }

    public class Record
    {
        public string IBRouteID { get; set; }
        public bool IsActive { get; set; }
        public int Priority { get; set; }
        public string RouteByStringExpr { get; set; }
        public bool IsRestrict { get; set; }
        public bool AllowLoopBack { get; set; }
    }

    public sealed class GridHandler : IRequestHandler<GridQuery, GridModel>
    {
        private readonly IGridRetrieval _gridRetrieval;

        public GridHandler(IGridRetrieval gridRetrieval)
        {
            _gridRetrieval = gridRetrieval;
        }

        public async Task<GridModel> Handle(GridQuery request, CancellationToken cancellationToken)
        {
            // Each row is read as a dictionary of column names prefixed with x. A missing column
            // throws KeyNotFoundException. Flags go through ToBool, priority through ConvertToInt,
            // and ID and expression through ConvertToString.
            var records = _gridRetrieval.GetUserRouteSetting().Select(x =>
            {
                var d = (IDictionary<string, object>)x;
                return new Record
                {
                    IBRouteID = ConversionUtils.ConvertToString(d["xIBRouteID"]),
                    IsActive = d["xIsActive"].ToBool(),
                    Priority = ConversionUtils.ConvertToInt(d["xPriority"]),
                    RouteByStringExpr = ConversionUtils.ConvertToString(d["xRouteByStringExpr"]),
                    IsRestrict = d["xIsRestrict"].ToBool(),
                    AllowLoopBack = d["xAllowLoopBack"].ToBool()
                };
            }).ToList();

            // Total is simply the number of records returned, so it always equals Records.Count.
            return new GridModel { Records = records, Total = records.Count };
        }
    }
}
