/*
 * Answers a paged MediatR query for printer settings by returning a Model that holds a queryable
 * set of records and a total count. The handler's two overrides give the base grid handler its
 * source rows, taken from the grid retrieval service, and a per-row step that fills in derived
 * fields. Handle calls InitGrid first and then reads the base Query and Total into the response.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;
using static FENNOLIN.SL.Extension.ConversionUtils;

#endregion

namespace FENNOLIN.SL.Admin.GlobalSettings;

public class PrinterSettingGrid
{
    #region Requests & Responses

    public class Model : Pagination, IRequest
    {
        #region Metadata

        public IQueryable<Record> Records { get; set; }

        #endregion
    }

    public class Record : PrinterSetting.Record
    {
        #region Metadata

        #endregion
    }

    public class Query : Pagination, IRequest<Model>
    {
    }

    public sealed class QueryHandler : GridHandler<Record, Query>, IRequestHandler<Query, Model>
    {
        #region Private variables

        private readonly IGridRetrieval _gridRetrieval;

        #endregion

        #region Constructors

        public QueryHandler(IGridRetrieval gridRetrieval)
        {
            _gridRetrieval = gridRetrieval;
        }

        #endregion

        #region Query

        public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
        {
            InitGrid(request, "PrinterID", "x", false);

            return new Model
            {
                Records = Query,
                Total = Total
            };
        }

        #endregion

        #region InitData

        public override IEnumerable<object> InitData(Query request)
        {
            return _gridRetrieval.GetPrinterDt();
        }

        #endregion

        #region CustomRecordCondition

        public override Record CustomRecordCondition(Record record, IDictionary<string, object> item)
        {
            const string nPwd = "NetUserPwdX";

            // The key is checked before it is read, so a row without this column keeps the
            // record's value unchanged.
            if (item.ContainsKey(nPwd))
            {
                var pwd = item[nPwd];
                // The stored value is the EncryptPassword result of the column's string form, not
                // the raw value.
                record.NetUserPwdX = pwd.ConvertToString().EncryptPassword();
            }

            const string v = "xVisibilityID";

            if (item.ContainsKey(v))
            {
                // The numeric visibility ID is turned into a display label through Visibility().
                int i = item[v].ConvertToInt();
                record.VisibilityLabel = i.Visibility();
            }

            return record;
        }

        #endregion
    }

    #endregion
}
