/*
 * Supplies the paged grid of track field configurations for the current domain. QueryHandler
 * builds on GridHandler. InitData fetches raw rows for the domain id taken from the user context.
 * CustomRecordCondition turns each row's x-prefixed keys into Record fields such as formatted
 * dates and a localized data format label. Sort redirects the formatted date columns to their
 * DateTime fields, and Handle calls InitGrid and then returns the base class's Total and Query.
 */
using MediatR;
using FENNOLIN.BL;
using FENNOLIN.SL.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.BP.IF.Retr;
using System.Collections;
using System.Linq.Expressions;


namespace FENNOLIN.SL.Admin.DomainSettings
{
	public class TrackCfgGrid
	{
        public class Model : Pagination
        {
            public IQueryable<Record> Records { get; set; }
        }

        /// <summary>
        ///  inherited vars from the model is field unit
        ///  instance vars with get set property are the aliase name from the database
        /// </summary>
        public class Record : TrackCfg.TrackCfgModel
        {
            public int TrackSeq { get; set; }
            public string DictName { get; set; }
            /// <summary>
            /// CrDateFormat and EditDateFormat hold display text; the CrDate and EditDate values
            /// from the base entity keep the DateTime used for sorting.
            /// </summary>
            public string CrDateFormat { get; set; }
            public string EditDateFormat { get; set; }
            public string DataFormatLabel { get; set; }

        }


        public class Query : Pagination, IRequest<Model>
        {
        }

        public sealed class QueryHandler : GridHandler<Record, Query>, IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            /// <summary>
            /// Holds the domain id that InitData passes to GetTrackConfigDt; Handle sets it before
            /// calling InitGrid.
            /// </summary>
            private long _domainId;
            public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext)
                : base()
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                _domainId = _authUserContext["DomainConfigID"].ConvertToLong();

                InitGrid(request, "TrackCfgIDX", "x", true);


                return new Model
                {
                    Total = Total,
                    Records = Query
                };
            }

            public override IEnumerable<object> InitData(Query request)
            {
                return _gridRetrieval.GetTrackConfigDt(_domainId);
            }

            public override Record CustomRecordCondition(Record record, IDictionary<string, object> item)
            {
                // Each key is optional, and a missing key leaves that field at its default. Dates
                // go through Convert.ToDateTime, so a value that cannot be read as a date throws.
                var keyExist = "xCrDate";
                if (item.ContainsKey(keyExist))
                {
                    var CrDate = item[keyExist];
                    var _CrDate = Convert.ToDateTime(CrDate);
                    record.CrDate = _CrDate;
                    record.CrDateFormat = _CrDate.FormatDateTimeToString(_authUserContext);
                }
                
                var keyEdit = "xEditDate";
                if (item.ContainsKey(keyEdit))
                {
                    var EditDate = item[keyEdit];
                    var _EditDate = Convert.ToDateTime(EditDate);
                    record.EditDate = _EditDate;
                    record.EditDateFormat = _EditDate.FormatDateTimeToString(_authUserContext);
                }

                // Ids are kept as strings to match TrackCfgModel, which CommandHandler converts
                // back on save.
                var keyTrackCfgID = "xTrackCfgID";
                if (item.ContainsKey(keyTrackCfgID))
                {
                    record.TrackCfgIDX = item[keyTrackCfgID].ConvertToString();
                }

                var keyDomainId = "xDomainID";
                if (item.ContainsKey(keyDomainId))
                {
                    record.DomainIDX = item[keyDomainId].ConvertToString();
                }

                var keyDataFormat = "xDataFormat";
                if (item.ContainsKey(keyDataFormat))
                {
                    // The stored format number is shown as its localized label; the number itself
                    // is not copied onto the record here.
                    var _xDataFormat = item[keyDataFormat].ConvertToInt();
                    var _xDataFormatLabel = Localize.DataFormat(_xDataFormat);
                    record.DataFormatLabel = _xDataFormatLabel;
                }

                return record;
            }

            public override IQueryable<Record> Sort(IQueryable<Record> queryable, Query request)
            {
                // Matching is case-insensitive and the rewritten name is lowercase: a SortBy of
                // "CrDateFormat" becomes "crdate", so ordering uses the DateTime value rather than
                // the formatted text. Any other column reaches the base sort unchanged.
                var SortBy = request.SortBy.ToLower();
                if (SortBy.Equals("CrDateFormat".ToLower()))
                {
                    request.SortBy = "CrDate".ToLower();
                }
                else if (SortBy.Equals("EditDateFormat".ToLower()))
                {
                    request.SortBy = "EditDate".ToLower();
                }

                return base.Sort(queryable, request);
            }

        }
	}
}
