/*
 * Supplies the paged grid of track dictionaries. QueryHandler builds on GridHandler. InitData
 * fetches dictionary rows for the domain id sent in the request. CustomRecordCondition adds a
 * creation date formatted with the user's culture settings and a localized visibility name, and
 * Search narrows rows by dictionary name. Handle calls InitGrid and returns the base class's Total
 * and Query.
 */
using FENNOLIN.BL;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using MediatR;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.BP.IF.Retr;

using FENNOLIN.SL.Extension;
using System.Collections.Generic;
using FENNOLIN.Entity.Search;
using System.Linq.Expressions;

namespace FENNOLIN.SL.Admin.DomainSettings
{
    public sealed class TrackDictionaryMainGrid
    {

        public class Model : Pagination
        {
            public IQueryable<Record> Records { get; set; }
        }

        /// <summary>
        ///  inherited vars from the model is field unit
        ///  instance vars with get set property are the aliase name from the database
        /// </summary>
        public class Record : IRequest
        {
            public string DictID { get; set; }
            public string DictName { get; set; }
            public string DomainID { get; set; }
            public string DomainName { get; set; }
            public bool IsActive { get; set; }
            public string UserID { get; set; }
            public string VisibilityID { get; set; }
            public string VisibilityName { get; set; }
            public string DictionaryID { get; set; }
            public string CrDate { get; set; }
            /// <summary>
            /// DateTime copy of the creation date, kept next to the formatted CrDate text so the
            /// date can be ordered as a value rather than as text.
            /// </summary>
            public System.DateTime CrDateSort { get; set; }
            public string SaveType { get; set; }
        }


        public class Query : Pagination, IRequest<Model>
        {
            public string UserId { get; set; }
            public string UserName { get; set; }
            public string DomainId { get; set; }
            public string DomainName { get; set; }
            /// <summary>
            /// Only the value "2" makes InitData load rows; UserId, UserName and DomainName are not
            /// read by this handler.
            /// </summary>
            public string InitType { get; set; }
        }

        public class QueryHandler : GridHandler<Record, Query>, IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext)
                : base()
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                InitGrid(request, "", "x", true);

                return new Model
                {
                    Total = Total,
                    Records = Query
                };
            }

            public override IEnumerable<object> InitData(Query request)
            {
                IEnumerable<object> initData = Enumerable.Empty<object>();
                // Any InitType other than "2", including null, yields an empty sequence and leaves
                // the grid without data; with "2" the domain comes from request.DomainId rather
                // than from the user context.
                if ("2".Equals(request.InitType))
                {
                    initData = _gridRetrieval.GetTrackDictionaryDt(request.DomainId.ConvertToLong());
                }

                return initData;
            }

            public override Record CustomRecordCondition(Record record, IDictionary<string, object> item)
            {
                // The date and time patterns are joined with a space, so "dd/MM/yyyy" and "HH:mm"
                // become "dd/MM/yyyy HH:mm", used together with the user's time zone.
                var format = $"{_authUserContext["CULTURE.DATE.FORMAT"]} {_authUserContext["CULTURE.TIME.FORMAT"]}";
                var timeZone = _authUserContext["CULTURE.TIME.ZONE"];

                var keyCrDate = "xCrDate";
                if (item.ContainsKey(keyCrDate))
                {
                    var xCrDate = item[keyCrDate];
                    var _xCrDate = System.Convert.ToDateTime(xCrDate);
                    // The text is formatted from the raw item value with that pattern and time
                    // zone, while CrDateSort keeps the Convert.ToDateTime result; a value that
                    // cannot convert throws before either is set.
                    record.CrDate = xCrDate.FormatDateTimeToString(timeZone, format);
                    record.CrDateSort = _xCrDate;
                }

                var keyVisibilityID = "xVisibilityID";
                if (item.ContainsKey(keyVisibilityID))
                {
                    // The numeric visibility id is turned into its localized name; VisibilityID
                    // itself is not set here.
                    var _xVisibilityID = item[keyVisibilityID].ConvertToInt();
                    var _xVisibilityName = Localize.Visibility(_xVisibilityID);
                    record.VisibilityName = _xVisibilityName;
                }
                return record;
            }


            public override IQueryable<Record> Search(IQueryable<Record> queryable, Query request)
            {
                // A null or empty Filter returns all rows. Otherwise the match is a
                // case-insensitive substring test on DictName: Filter "Col" keeps a dictionary
                // named "Colors".
                if (!string.IsNullOrEmpty(request.Filter))
                {
                    var filter = request.Filter.ToLower();
                    queryable = queryable.AsQueryable().Where(x => x.DictName.ToString().ToLower().Contains(filter));
                }

                return queryable;
            }
        }

    }
}
