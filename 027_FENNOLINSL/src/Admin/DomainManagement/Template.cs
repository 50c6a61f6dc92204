/*
 * MediatR requests and handlers for managing templates: they list a domain's templates in a
 * searchable grid, load the visibility choices for a user, load one template's details, and move
 * or delete templates by id. Each request class is paired with a handler below it, and each
 * handler passes the request's string ids, converted to numbers, to a retrieval or admin-manager
 * service. The grid handler builds its result through GridHandler hooks, which add per-row date
 * handling and text filtering.
 */
using FENNOLIN.BL.Cfg;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.AD;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Net.Mail;
using System.Web;
using FENNOLIN;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public class Template
    {
        /// <summary>
        /// Returns the Data of the first component in the template's list whose UsageRef equals
        /// configID, using List.Find.
        /// </summary>
        public static string GetComptData(FENNOLIN.Entity.Cfg.Template template, string configID)
        {
            return template.ComponentList
                .Find(c => c.UsageRef.Equals(configID)).Data;
        }

        public class Base
        {
            public IEnumerable<SelectListItem> VisibilitySelectItem { get; set; }
        }

        public class Model : Pagination
        {
            /// <summary>
            /// Starts Records as an empty sequence, so a new Model has no records instead of null.
            /// </summary>
            public Model() => this.Records = Enumerable.Empty<Record>();
            public IEnumerable<Record> Records { get; set; }
        }

        /// <summary>
        /// One grid row; CrDate holds the display text and CrDateSort holds the raw value used for
        /// ordering.
        /// </summary>
        public class Record : IRequest
        {
            public string TemplateID { get; set; }
            public string TemplateName { get; set; }
            public bool IsEditable { get; set; }
            public string VisibilityID { get; set; }
            public string VisibilityLabel { get; set; }
            public string DomainName { get; set; }
            public string CrDate { get; set; }
            public DateTime CrDateSort { get; set; }
        }
        /// <summary>
        /// Carries no members of its own and adds the request marker to DetailRecord, so the detail
        /// data can be used as a request too.
        /// </summary>
        public class Detail : DetailRecord, IRequest
        {
        }
        public class DetailRecord
        {
            public string TemplateID { get; set; }
            public string TemplateName { get; set; }
            public string VisibilityID { get; set; }
            public string DomainID { get; set; }
            public string Desc { get; set; }
        }

        public class RecordIds
        {
            public string[] Ids { get; set; }
        }
        public class DeleteRecords : RecordIds, IRequest
        {
        }
        /// <summary>
        /// DomainId is the destination domain for every id in Ids.
        /// </summary>
        public class MoveRecords : RecordIds, IRequest
        {
            public string DomainId { get; set; }
        }

        public class BaseQuery : IRequest<Base>
        {
            public string UserID { get; set; }
        }

        public class Query : Pagination, IRequest<Model>
        {
            private string _SearchText;
            public string DomainId { get; set; }
            /// <summary>
            /// The text is trimmed when stored and again when read, so handlers see it without
            /// surrounding spaces.
            /// </summary>
            public string SearchText 
            { 
                get => _SearchText.ConvertToString().Trim(); 
                set => _SearchText = value.ConvertToString().Trim();
            }
        }

        public class DetailQuery : IRequest<Detail>
        {
            public string TemplateID { get; set; }
        }

        public sealed class BaseQueryHandler : IRequestHandler<BaseQuery, Base>
        {
            private readonly IXmlRetrieval _xmlRetrieval;

            public BaseQueryHandler
            (
                IXmlRetrieval xmlRetrieval
            )
            {
                _xmlRetrieval = xmlRetrieval;
            }

            /// <summary>
            /// Turns the user id into a number and fetches the user's data sources of the
            /// template-assignment edit type, then converts them into the visibility drop-down
            /// items.
            /// </summary>
            public async Task<Base> Handle(BaseQuery request, System.Threading.CancellationToken cancellationToken)
            {
                IDictionary dataSourcesDictionary = DataRetrieval.GetUserDataSources(request.UserID.ConvertToInt64()
                    , RetrieveTypes.TemplateUserAssigmentEdit);

                return new Base
                {
                    VisibilitySelectItem = dataSourcesDictionary.ConvertDataSourcesToSelectListItem()
                };
            }
        }

        public sealed class QueryHandler : GridHandler<Record, Query>, IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IXmlRetrieval _xmlRetrieval;

            public QueryHandler
            (
                IGridRetrieval gridRetrieval,
                IAuthUserContext authUserContext,
                IXmlRetrieval xmlRetrieval
            )
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _xmlRetrieval = xmlRetrieval;
            }

            /// <summary>
            /// Total and Query come from the GridHandler base, and they are read only after
            /// InitGrid has run with this request.
            /// </summary>
            public async Task<Model> Handle(Query request, System.Threading.CancellationToken cancellationToken)
            {
                base.InitGrid(request, "", "x", false);

                return new Model
                {
                    Total = Total,
                    Records = this.Query
                };
            }


            public override IEnumerable<object> InitData(Query request)
            {
                // The domain id string is converted to an int and then widened to long before the
                // template rows are fetched.
                return this._gridRetrieval.GetTemplateDt((long)request.DomainId.ConvertToInt());
            }

            /// <summary>
            /// Takes one raw row, keyed by column name, and fills the creation-date fields of the
            /// record built from it; rows without the xCrDate key are returned unchanged.
            /// </summary>
            public override Record CustomRecordCondition(Record record, IDictionary<string, object> item)
            {

                string xCrDate = "xCrDate";
                if (item.ContainsKey(xCrDate))
                {
                    DateTime crDate = Convert.ToDateTime(item[xCrDate]);
                    // The shown text is formatted through the signed-in user's context, while the
                    // DateTime itself is kept for sorting, because ordering by the formatted
                    // string would compare text rather than time.
                    record.CrDate = crDate.FormatDateTimeToString(_authUserContext);
                    record.CrDateSort = crDate;
                }

                return record;
            }


            /// <summary>
            /// Does no filtering when SearchText is empty; otherwise it keeps the rows whose
            /// template name or visibility label contains the text, ignoring case.
            /// </summary>
            public override IQueryable<Record> Search(IQueryable<Record> queryable, Query request)
            {
                if (!string.IsNullOrEmpty(request.SearchText))
                {
                    // For example, a search of " Inv " becomes "inv" and matches a template named
                    // "Invoice Layout".
                    var filter = request.SearchText.Trim().ToLower();
                    queryable = queryable.Where(q =>
                    q.TemplateName.ToLower().Contains(filter) ||
                    q.VisibilityLabel.ToLower().Contains(filter)
                    );
                }

                return queryable;
            }
        }


        public sealed class DetailQueryHandler : IRequestHandler<DetailQuery, Detail>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public DetailQueryHandler
            (
                IObjRetrieval objRetrieval,
                IAuthUserContext authUserContext
            )
            {
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Detail> Handle(DetailQuery request, System.Threading.CancellationToken cancellationToken)
            {

                // Fetches the template by its numeric id, parsed from the request string.
                Entity.Cfg.Template data = _objRetrieval.GetTemplate(request.TemplateID.ConvertToInt64());

                return new Detail
                {
                    TemplateID = request.TemplateID.ConvertToString(),
                    TemplateName = data.Name.ConvertToString(),
                    VisibilityID = data.VisibilityID.ConvertToString(),
                    DomainID = data.DomainID.ConvertToString(),
                    Desc = data.Desc
                };
            }
        }

        public sealed class MoveCommandHandler : IRequestHandler<MoveRecords>
        {
            private readonly IAdminManager _adminManager;
            public MoveCommandHandler
            (
                IAdminManager adminManager
            )
            {
                _adminManager = adminManager;
            }

            /// <summary>
            /// Converts the destination domain and each id, then moves all listed templates in one
            /// MoveTemplateList call.
            /// </summary>
            public async Task Handle(MoveRecords model, System.Threading.CancellationToken cancellationToken)
            {
                var destDomainId = model.DomainId.ConvertToLong();
                // Convert.ToInt64 throws FormatException for a non-numeric id, so one bad id stops
                // the move before the manager is called.
                List<long> ids = model.Ids.Select(x => Convert.ToInt64(x)).ToList();
                _adminManager.MoveTemplateList(ids, destDomainId);
            }
        }

        public sealed class DeleteCommandHandler : IRequestHandler<DeleteRecords>
        {
            private readonly IAdminManager _adminManager;
            public DeleteCommandHandler
            (
                IAdminManager adminManager
            )
            {
                _adminManager = adminManager;
            }

            /// <summary>
            /// Converts every id with ConvertToInt64 and then deletes the whole list in one
            /// DeleteTemplateList call.
            /// </summary>
            public async Task Handle(DeleteRecords model, System.Threading.CancellationToken cancellationToken)
            {

                var ids = new List<long>();
                
                foreach (var id in model.Ids)
                {
                    ids.Add(id.ConvertToInt64());
                }

                _adminManager.DeleteTemplateList(ids);
            }
        }
    }
}
